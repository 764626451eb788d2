namespace eServiceAccelerator.Web
{
    using System.Globalization;
    using System.Resources;
    using System.Xml;
    using Microsoft.Crm.Sdk.Metadata;
    using Microsoft.Crm.SdkTypeProxy.Metadata;

    /// <summary>
    /// Helpers shared by the eService configuration pages
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// UI texts of the web project, Resources.resx
        /// </summary>
        private static readonly ResourceManager Resources = new ResourceManager("eServiceAccelerator.Web.Resources", typeof(Utils).Assembly);

        /// <summary>
        /// Get the display name of an entity from CRM metadata
        /// </summary>
        /// <param name="entityName">logical name of the entity</param>
        /// <param name="orgName">unique name of the CRM organization</param>
        /// <returns>the entity's display name in the user's language</returns>
        public static string GetDisplayName(string entityName, string orgName)
        {
            RetrieveEntityRequest request = new RetrieveEntityRequest();
            request.LogicalName = entityName;
            // EntityOnly skips the attribute list, since only the entity's display name is read.
            request.EntityItems = EntityItems.EntityOnly;
            RetrieveEntityResponse response = (RetrieveEntityResponse)CrmServiceManager.GetMetadataService(orgName).Execute(request);
            // Throws NullReferenceException when the metadata carries no label in the user's
            // language, because UserLocLabel is then null.
            return response.EntityMetadata.DisplayName.UserLocLabel.Label;
        }

        /// <summary>
        /// Parse configuration xml without resolving external resources
        /// </summary>
        /// <param name="xml">configuration xml</param>
        /// <returns>the parsed document</returns>
        public static XmlDocument ConfigLoadXml(string xml)
        {
            XmlDocument doc = new XmlDocument();
            // A null resolver keeps DTDs and external entities from being fetched while the xml is
            // parsed.
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            return doc;
        }

        /// <summary>
        /// Check whether a flag is set in a display mask
        /// </summary>
        /// <param name="value">display mask</param>
        /// <param name="bit">flag to check</param>
        /// <returns>true when the flag is set</returns>
        public static bool CheckBit(DisplayMasks value, DisplayMasks bit)
        {
            // True only when every flag in bit is set, so bit None always gives true; mask 8
            // checked for ValidForForm (8) gives true.
            return (value & bit) == bit;
        }

        /// <summary>
        /// Get a UI text in the user's language
        /// </summary>
        /// <param name="name">name of the text resource</param>
        /// <returns>the text</returns>
        public static string GetResource(string name)
        {
            // Gives null when no resource has this name; missing culture texts fall back to the
            // neutral resources.
            return Resources.GetString(name, CultureInfo.CurrentUICulture);
        }
    }
}
