// Stands in for the CRM 4.0 SDK and server: entity metadata, read from the XML file that CRM_METADATA names.
namespace Microsoft.Crm.Sdk.Metadata
{
    using System;

    public enum AttributeType
    {
        Boolean, Customer, DateTime, Lookup, Memo, Owner, Picklist, PrimaryKey, State, Status, String
    }

    public enum AttributeRequiredLevel
    {
        None = 0,
        SystemRequired = 1,
        Required = 2,
        Recommended = 3
    }

    [Flags]
    public enum DisplayMasks
    {
        None = 0,
        ValidForForm = 8
    }

    public enum EntityItems
    {
        EntityOnly,
        IncludeAttributes
    }

    public class CrmEnum<T>
    {
        public T Value { get; set; }
    }

    public class AttributeMetadata
    {
        public string LogicalName { get; set; }

        public CrmLabel DisplayName { get; set; }

        public CrmEnum<AttributeType> AttributeType { get; set; }

        public CrmEnum<AttributeRequiredLevel> RequiredLevel { get; set; }

        public CrmEnum<DisplayMasks> DisplayMask { get; set; }
    }

    public class EntityMetadata
    {
        public CrmLabel DisplayName { get; set; }

        public AttributeMetadata[] Attributes { get; set; }
    }
}

namespace Microsoft.Crm.SdkTypeProxy.Metadata
{
    using System;
    using System.Linq;
    using System.Xml;
    using Microsoft.Crm.Sdk;
    using Microsoft.Crm.Sdk.Metadata;

    public abstract class MetadataServiceRequest
    {
    }

    public abstract class MetadataServiceResponse
    {
    }

    public class RetrieveEntityRequest : MetadataServiceRequest
    {
        public string LogicalName { get; set; }

        public EntityItems EntityItems { get; set; }
    }

    public class RetrieveEntityResponse : MetadataServiceResponse
    {
        public EntityMetadata EntityMetadata { get; set; }
    }

    public class MetadataService
    {
        public CrmAuthenticationToken CrmAuthenticationTokenValue { get; set; }

        /// <summary>Answers a RetrieveEntityRequest from the metadata file; an unknown entity is an error</summary>
        public MetadataServiceResponse Execute(MetadataServiceRequest request)
        {
            RetrieveEntityRequest retrieve = (RetrieveEntityRequest)request;
            XmlDocument doc = new XmlDocument();
            // Every call rereads the file that CRM_METADATA names, and the token's organization is
            // ignored, so all organizations share one set of metadata, unlike CRM, which serves
            // each organization its own.
            doc.Load(Environment.GetEnvironmentVariable("CRM_METADATA"));
            XmlElement entity = doc.DocumentElement.SelectNodes("Entity").Cast<XmlElement>().FirstOrDefault(e => e.GetAttribute("name") == retrieve.LogicalName);
            if (entity == null)
            {
                // An unknown entity gives an ArgumentException in this stub, whereas the CRM web
                // service reports errors as a SoapException.
                throw new ArgumentException("Could not find an entity named " + retrieve.LogicalName);
            }

            EntityMetadata metadata = new EntityMetadata { DisplayName = Label(entity) };
            if (retrieve.EntityItems == EntityItems.IncludeAttributes)
            {
                metadata.Attributes = entity.SelectNodes("Attribute").Cast<XmlElement>().Select(a => new AttributeMetadata
                {
                    LogicalName = a.GetAttribute("name"),
                    DisplayName = Label(a),
                    AttributeType = Parse<AttributeType>(a, "type"),
                    RequiredLevel = Parse<AttributeRequiredLevel>(a, "requiredLevel"),
                    DisplayMask = Parse<DisplayMasks>(a, "displayMask")
                }).ToArray();
            }

            return new RetrieveEntityResponse { EntityMetadata = metadata };
        }

        private static CrmLabel Label(XmlElement element)
        {
            // Without a displayName attribute, UserLocLabel stays null, so Utils.GetDisplayName
            // throws a NullReferenceException for such an entity.
            return new CrmLabel { UserLocLabel = element.HasAttribute("displayName") ? new LocLabel { Label = element.GetAttribute("displayName") } : null };
        }

        private static CrmEnum<T> Parse<T>(XmlElement element, string name)
        {
            return new CrmEnum<T> { Value = (T)Enum.Parse(typeof(T), element.GetAttribute(name)) };
        }
    }
}
