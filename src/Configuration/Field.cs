namespace eServiceAccelerator.Web.Configuration
{
    using Microsoft.Crm.Sdk.Metadata;

    /// <summary>
    /// An entity attribute as listed on the configuration UI
    /// </summary>
    public class Field
    {
        public string SchemaName { get; set; }

        public string DisplayName { get; set; }

        public string LabelName { get; set; }

        /// <summary>
        /// Uses the CRM SDK enum, so values match the required level read from attribute metadata.
        /// </summary>
        public AttributeRequiredLevel RequiredLevel { get; set; }

        public string DefaultValue { get; set; }

        public int Disabled { get; set; }

        public int IncludeInGrid { get; set; }
    }
}
