// Stands in for the CRM 4.0 SDK and server: records, properties and labels.
namespace Microsoft.Crm.Sdk
{
    using System;
    using System.Collections.Generic;

    public class CrmAuthenticationToken
    {
        public string OrganizationName { get; set; }
    }

    public class Key
    {
        public Key(Guid value)
        {
            Value = value;
        }

        public Guid Value { get; }
    }

    public abstract class Property
    {
        protected Property(string name, object value)
        {
            Name = name;
            Item = value;
        }

        public string Name { get; }

        /// <summary>
        /// In this stub the value can be read only through the PropertyCollection indexer, while
        /// the SDK's StringProperty and KeyProperty expose it as a public Value.
        /// </summary>
        internal object Item { get; }
    }

    public class StringProperty : Property
    {
        public StringProperty(string name, string value) : base(name, value)
        {
        }
    }

    public class KeyProperty : Property
    {
        public KeyProperty(string name, Key value) : base(name, value)
        {
        }
    }

    public class PropertyCollection
    {
        internal readonly Dictionary<string, Property> Items = new Dictionary<string, Property>();

        public object this[string name]
        {
            get { return Items[name].Item; }
        }

        public void Add(Property property)
        {
            Items[property.Name] = property;
        }
    }

    public abstract class BusinessEntity
    {
    }

    public class DynamicEntity : BusinessEntity
    {
        public string Name { get; set; }

        public PropertyCollection Properties { get; } = new PropertyCollection();
    }

    public class BusinessEntityCollection
    {
        public List<BusinessEntity> BusinessEntities { get; } = new List<BusinessEntity>();
    }

    public class LocLabel
    {
        public string Label { get; set; }
    }

    public class CrmLabel
    {
        public LocLabel UserLocLabel { get; set; }
    }
}

namespace Microsoft.Crm.Sdk.Query
{
    using System.Collections.Generic;

    public class ColumnSet
    {
        public List<string> Attributes { get; } = new List<string>();

        public void AddColumns(params string[] columns)
        {
            Attributes.AddRange(columns);
        }
    }

    public class QueryByAttribute
    {
        public string EntityName { get; set; }

        public string[] Attributes { get; set; }

        public object[] Values { get; set; }

        public ColumnSet ColumnSet { get; set; }
    }
}
