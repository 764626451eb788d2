namespace eServiceAccelerator.Web
{
    using Microsoft.Crm.Sdk;
    using Microsoft.Crm.SdkTypeProxy;
    using Microsoft.Crm.SdkTypeProxy.Metadata;

    /// <summary>
    /// Creates CRM web services that act on one organization
    /// </summary>
    public static class CrmServiceManager
    {
        /// <summary>
        /// Get the CRM service of an organization
        /// </summary>
        /// <param name="orgName">unique name of the CRM organization</param>
        /// <returns>CRM service for the organization</returns>
        public static CrmService GetCrmService(string orgName)
        {
            // A new service object is built on every call; nothing is cached or shared between
            // callers.
            CrmService service = new CrmService();
            // The token is what ties the service to one organization.
            service.CrmAuthenticationTokenValue = GetToken(orgName);
            return service;
        }

        /// <summary>
        /// Get the metadata service of an organization
        /// </summary>
        /// <param name="orgName">unique name of the CRM organization</param>
        /// <returns>metadata service for the organization</returns>
        public static MetadataService GetMetadataService(string orgName)
        {
            MetadataService service = new MetadataService();
            service.CrmAuthenticationTokenValue = GetToken(orgName);
            return service;
        }

        private static CrmAuthenticationToken GetToken(string orgName)
        {
            // The token carries only the organization name; no caller or credentials are set on
            // it.
            CrmAuthenticationToken token = new CrmAuthenticationToken();
            token.OrganizationName = orgName;
            return token;
        }
    }
}
