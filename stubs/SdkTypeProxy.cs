// Stands in for the CRM 4.0 SDK and server: the CRM web service, keeping each organization's records in memory.
namespace Microsoft.Crm.SdkTypeProxy
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Crm.Sdk;
    using Microsoft.Crm.Sdk.Query;

    public abstract class Request
    {
    }

    public abstract class Response
    {
    }

    public class RetrieveMultipleRequest : Request
    {
        public bool ReturnDynamicEntities { get; set; }

        public QueryByAttribute Query { get; set; }
    }

    public class RetrieveMultipleResponse : Response
    {
        public BusinessEntityCollection BusinessEntityCollection { get; } = new BusinessEntityCollection();
    }

    public class CrmService
    {
        /// <summary>
        /// Records live only in this static, process-wide memory, keyed by organization name, and
        /// are lost when the process ends, unlike CRM, which keeps them on the server.
        /// </summary>
        private static readonly Dictionary<string, List<DynamicEntity>> Stores = new Dictionary<string, List<DynamicEntity>>();

        public CrmAuthenticationToken CrmAuthenticationTokenValue { get; set; }

        /// <summary>Stores the record under a new id, set as its key property "entity name + id"</summary>
        public Guid Create(BusinessEntity entity)
        {
            DynamicEntity record = (DynamicEntity)entity;
            DynamicEntity stored = Copy(record, record.Properties.Items.Keys);
            Guid id = Guid.NewGuid();
            stored.Properties.Add(new KeyProperty(record.Name + "id", new Key(id)));
            lock (Stores)
            {
                Store().Add(stored);
            }

            return id;
        }

        /// <summary>Sets the given properties on the stored record that has the same key</summary>
        public void Update(BusinessEntity entity)
        {
            DynamicEntity changes = (DynamicEntity)entity;
            string key = changes.Name + "id";
            lock (Stores)
            {
                DynamicEntity stored = Store().Single(r => r.Name == changes.Name && ((Key)r.Properties[key]).Value == ((Key)changes.Properties[key]).Value);
                foreach (Property property in changes.Properties.Items.Values)
                {
                    stored.Properties.Add(property);
                }
            }
        }

        /// <summary>Answers a RetrieveMultipleRequest whose QueryByAttribute asks for the records with the given values</summary>
        public Response Execute(Request request)
        {
            QueryByAttribute query = ((RetrieveMultipleRequest)request).Query;
            RetrieveMultipleResponse response = new RetrieveMultipleResponse();
            lock (Stores)
            {
                foreach (DynamicEntity record in Store())
                {
                    if (record.Name == query.EntityName && Enumerable.Range(0, query.Attributes.Length).All(
                        i => record.Properties.Items.ContainsKey(query.Attributes[i]) && Equals(record.Properties[query.Attributes[i]], query.Values[i])))
                    {
                        // ReturnDynamicEntities is ignored: results are always DynamicEntity
                        // copies of the requested columns, whereas CRM returns typed entities when
                        // it is false.
                        response.BusinessEntityCollection.BusinessEntities.Add(Copy(record, query.ColumnSet.Attributes));
                    }
                }
            }

            return response;
        }

        private static DynamicEntity Copy(DynamicEntity record, IEnumerable<string> columns)
        {
            DynamicEntity copy = new DynamicEntity { Name = record.Name };
            foreach (string column in columns.Where(record.Properties.Items.ContainsKey))
            {
                copy.Properties.Add(record.Properties.Items[column]);
            }

            return copy;
        }

        private List<DynamicEntity> Store()
        {
            List<DynamicEntity> store;
            if (!Stores.TryGetValue(CrmAuthenticationTokenValue.OrganizationName, out store))
            {
                store = Stores[CrmAuthenticationTokenValue.OrganizationName] = new List<DynamicEntity>();
            }

            return store;
        }
    }
}
