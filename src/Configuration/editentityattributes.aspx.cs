namespace eServiceAccelerator.Web.Configuration
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using System.Web;
    using Microsoft.Crm.Sdk;
    using Microsoft.Crm.Sdk.Metadata;
    using Microsoft.Crm.Sdk.Query;
    using Microsoft.Crm.SdkTypeProxy;
    using Microsoft.Crm.SdkTypeProxy.Metadata;
    using System.Xml;

    /// <summary>
    /// Shows entity metadata, allow user to configure which attributes for an entity should be shown on the eService forms
    /// </summary>
    public class EditEntityAttributes : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlImage SaveBtnImg;
        protected System.Web.UI.HtmlControls.HtmlGenericControl SaveButton;
        protected System.Web.UI.HtmlControls.HtmlImage SaveCloseBtnImg;
        protected System.Web.UI.HtmlControls.HtmlGenericControl SaveAndCloseButton;
        protected System.Web.UI.HtmlControls.HtmlImage CloseBtnImg;
        protected System.Web.UI.HtmlControls.HtmlGenericControl CloseButton;
        protected System.Web.UI.WebControls.CheckBox CloseWindow;
        protected System.Web.UI.WebControls.HiddenField ConfigEntityName;
        protected System.Web.UI.WebControls.HiddenField CurrentXml;
        protected System.Web.UI.WebControls.HiddenField FormSubmitXml;
        protected System.Web.UI.HtmlControls.HtmlGenericControl GeneralTab;
        protected System.Web.UI.HtmlControls.HtmlTableCell SelectFieldsToShowTitle;
        protected System.Web.UI.HtmlControls.HtmlTableCell SelectFieldsToShowDescription;
        protected System.Web.UI.HtmlControls.HtmlGenericControl AvailableAttributesText;
        protected System.Web.UI.HtmlControls.HtmlGenericControl SelectedAttributesText;
        protected System.Web.UI.HtmlControls.HtmlGenericControl objList;
        protected System.Web.UI.HtmlControls.HtmlButton AddButton;
        protected System.Web.UI.HtmlControls.HtmlButton RemoveButton;
        protected System.Web.UI.HtmlControls.HtmlGenericControl rtnObjList;
        protected System.Web.UI.HtmlControls.HtmlButton MoveUpButton;
        protected System.Web.UI.HtmlControls.HtmlButton MoveDownButton;
        protected System.Web.UI.HtmlControls.HtmlButton EditLabelButton;
        protected System.Web.UI.HtmlControls.HtmlGenericControl CurrentLabelLabel;
        protected System.Web.UI.HtmlControls.HtmlGenericControl IsDisabledLabel;
        protected System.Web.UI.HtmlControls.HtmlGenericControl IsRequiredLabel;
        protected System.Web.UI.HtmlControls.HtmlGenericControl ViewInGridLabel;
        protected System.Web.UI.HtmlControls.HtmlGenericControl DefaultValueLabel;
        protected System.Web.UI.HtmlControls.HtmlForm crmForm;

        /// <summary>
        /// List of attributes which can be shown on configuration UI
        /// </summary>
        private ArrayList _attributeFields;

        /// <summary>
        /// List of attribues currently shown on the eService form for the given entity
        /// </summary>
        private ArrayList _selectedFields;

        /// <summary>
        /// Xml document containing configuration for all eService entities
        /// </summary>
        private XmlDocument _xmlDoc;

        /// <summary>
        /// Logical name of the entity
        /// </summary>
        private string _entityName;

        /// <summary>
        /// Unique name of CRM organization to which user is connected
        /// </summary>
        private string _orgName;
        
        /// <summary>
        /// ID of configuration record in MSA_eServiceConfiguration entity
        /// </summary>
        private Guid _configurationId;

        /// <summary>
        /// Crm user profile
        /// </summary>
        protected System.Web.Profile.DefaultProfile Profile
        {
            get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
        }

        /// <summary>
        /// Crm application instance.
        /// </summary>
        protected System.Web.HttpApplication ApplicationInstance
        {
            get { return this.Context.ApplicationInstance; }
        }
        
        /// <summary>
        /// Event handler for the load event of the page. Loads xml configuration from CRM, Collects metadata about all entities from CRM
        /// </summary>
        /// <param name="sender">object sent the event</param>
        /// <param name="e">arguments passed in the event</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The organization name comes from the query string on every request, including
            // postbacks, so each later CRM call goes to the organization named in the current URL.
            _orgName = Request.QueryString["orgName"];
            // This runs before any save because it sets _configurationId, which
            // SaveEntityConfiguration uses to choose between creating and updating the record. It
            // also loads the full document that the save merges into.
            _xmlDoc = this.RetrieveConfiguration();
            
            // The hidden field is empty only on the first request. After that it carries the
            // entity name across postbacks, so later requests read it from the form rather than
            // the query string.
            if (this.ConfigEntityName.Value == null || this.ConfigEntityName.Value.Length == 0)
            {
                _entityName = Request.QueryString["sEntityName"];
                this.ConfigEntityName.Value = _entityName;    
            }
            else
            {
                _entityName = this.ConfigEntityName.Value;
            }                       
            
            if (_entityName == null || _entityName.Length == 0)
            {
                // Both a null and an empty name stop the page here, before any metadata or XPath
                // work runs on the name.
                throw new ArgumentNullException(_entityName, "Entity name is a required parameter.");
            }

            // Set display name for General Tab
            GeneralTab.InnerText = Utils.GetDisplayName(_entityName, _orgName);

            // Saving runs before the lists are built, so GetAttributeFields reads the just-saved
            // _xmlDoc and the redisplayed page shows the new selection.
            if (IsPostBack)
            {
                SaveEntityConfiguration();
            }

            // When the user chose to close, Render replaces the whole page with a close script, so
            // the metadata request and list building are skipped.
            if (!CloseWindow.Checked)
            {
                // Get attribute metadata from CRM
                GetAttributeFields();

                // Render UI
                RenderAttributeFieldLists();
            }
        }

        /// <summary>
        /// Render this control intot he given text writer
        /// </summary>
        /// <param name="writer">The HtmlTextWriter object that receives the rendered content.</param>
        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            // ideally this way of closing the window was using the correct CRMWindow.Close api, but the window is opened using window.open
            if (IsPostBack && CloseWindow.Checked)
            {
                // Any output already buffered is discarded, so the response holds nothing but the
                // close script.
                Response.Clear();        
                Response.Write("<script language=\"javascript\">window.close();</script>");
                // Response.End stops the request here, so base.Render is never reached on this
                // path.
                Response.End();
            }
            else
            {
                base.Render(writer);
            }
        }

        /// <summary>
        /// Save entity-specific configuration into the configuration xml, save the confiuration xml into CRM
        /// </summary>
        private void SaveEntityConfiguration()
        {
            // ------------------------------
            // Merge the new configuration into the master configuration.   
            // ------------------------------

            // Select the master entity node for the entity being updated
            XmlNode oEntityConfig = _xmlDoc.DocumentElement.SelectSingleNode(string.Format("Entity[@name={0}]", ToXPathLiteral(_entityName)));

            // Check if the master configuration document has an entry for our entity, if not add an entry.
            if (oEntityConfig == null)
            {
                // This is the first save for this entity: a new Entity element is added under the
                // root, keyed by the same name attribute the XPath lookups match on.
                XmlElement entity = _xmlDoc.CreateElement("Entity");
                XmlAttribute name = _xmlDoc.CreateAttribute("name");
                name.Value = _entityName;
                entity.Attributes.Append(name);

                oEntityConfig = _xmlDoc.DocumentElement.AppendChild(entity);
            }

            // Parse the submited xml document
            XmlDocument submitXmlDoc = Utils.ConfigLoadXml(FormSubmitXml.Value);

            // Delete the existing Field elements
            XmlNode oEntityFields = oEntityConfig.SelectSingleNode("Fields");
            if (oEntityFields != null)
            {
                // The submitted list fully replaces the stored one, so a field left out of the
                // submission is dropped from the configuration. An empty submission leaves an
                // empty Fields element.
                oEntityConfig.RemoveChild(oEntityFields);
            }

            oEntityFields = _xmlDoc.CreateElement("Fields");
            oEntityConfig.AppendChild(oEntityFields);

            // Select all the submitted fields
            XmlNodeList fields = submitXmlDoc.DocumentElement.SelectNodes("Fields/Field");

            // Fields are appended in submission order, and that order is what the selected list
            // shows the next time the page loads.
            foreach (XmlNode submittedField in fields)
            {
                // Create a new xml element for the submitted field
                XmlElement field = _xmlDoc.CreateElement("Field");
                // name and label are required on every submitted Field. If either is missing,
                // Attributes[...] returns null and the save fails before anything is written to
                // CRM.
                field.SetAttribute("name", submittedField.Attributes["name"].Value);
                field.SetAttribute("label", submittedField.Attributes["label"].Value);

                // The optional flags fall back to the same defaults the loader assumes when an
                // attribute is absent: "0", "0", empty and "0".
                CopyAttribute(submittedField, field, "IsDisabled", "0");
                CopyAttribute(submittedField, field, "includeInGrid", "0");
                CopyAttribute(submittedField, field, "default", string.Empty);
                CopyAttribute(submittedField, field, "required", "0");

                oEntityFields.AppendChild(field);
            }

            // Save the configuration

            // Instantiate an entity object to hold the name and configuration. 
            // The entity type is used only for persistence and has nothing to do with the configuration 
            // for which name and configuration are being saved.
            DynamicEntity configurationEntity = new DynamicEntity();
            // The logical names used here must match the entity and attribute names queried in
            // RetrieveConfiguration.
            configurationEntity.Name = "msa_eserviceconfiguration";

            // Set the properties of the DynamicEntity object.
            configurationEntity.Properties.Add(new StringProperty("msa_configurationxml", _xmlDoc.InnerXml));

            // Guid.Empty means RetrieveConfiguration found no record. A new one is created under
            // the same msa_name the query looks for, so the next request finds it and updates it
            // instead.
            if (_configurationId == System.Guid.Empty)
            {
                // If there was no master configuration, add a configuration record.
                configurationEntity.Properties.Add(new StringProperty("msa_name", "eServiceConfig_V1"));

                // This is the name that is also used when retrieving the configuration 
                CrmServiceManager.GetCrmService(_orgName).Create(configurationEntity);
            }
            else
            {
                // Otherwise, update the record in CRM.
                configurationEntity.Properties.Add(new KeyProperty("msa_eserviceconfigurationid", new Key(_configurationId)));
                // The update writes the whole document back, including the configuration of every
                // other entity, not only the fields of this one.
                CrmServiceManager.GetCrmService(_orgName).Update(configurationEntity);
            }

        }

        /// <summary>
        /// Retrieve configuration document for eService entities from CRM
        /// </summary>
        /// <returns>Configuration document for all eService entities</returns>
        private XmlDocument RetrieveConfiguration()
        {
            // Retrieves configuration data from the CRM entity
            CrmService service = CrmServiceManager.GetCrmService(_orgName);

            ColumnSet columns = new ColumnSet();
            // Only the XML and the record id are needed: the XML to edit and the id to update the
            // same record later.
            columns.AddColumns(new string[] { "msa_configurationxml", "msa_eserviceconfigurationid" });

            QueryByAttribute query = new QueryByAttribute();
            query.EntityName = "msa_eserviceconfiguration";
            query.Attributes = new string[] { "msa_name" };
            // Records are matched by this fixed name, and the save path creates records under the
            // same value.
            query.Values = new string[] { "eServiceConfig_V1" };
            query.ColumnSet = columns;

            RetrieveMultipleRequest request = new RetrieveMultipleRequest();
            request.ReturnDynamicEntities = true;
            request.Query = query;

            RetrieveMultipleResponse response = (RetrieveMultipleResponse)service.Execute(request);

            if (response.BusinessEntityCollection.BusinessEntities.Count > 0)
            {
                // Only the first matching record is used. The loop returns on its first pass, and
                // any other records with the same name are ignored.
                foreach (DynamicEntity oDynamicEntity in response.BusinessEntityCollection.BusinessEntities)
                {
                    // Use the configuration of the first record returned
                    String retrievedConfig = (string)oDynamicEntity.Properties["msa_configurationxml"];
                    
                    // Loads the XML being retrieved into a document object
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, LoadXml does not fetch external DTDs or entities named in
                    // the stored XML.
                    doc.XmlResolver = null;
                    doc.LoadXml(retrievedConfig);

                    // The full configuration XML is written to the ASP.NET trace whenever tracing
                    // is enabled.
                    System.Web.HttpContext.Current.Trace.Write(retrievedConfig);

                    // The id is stored for SaveEntityConfiguration, which updates this exact
                    // record.
                    _configurationId = ((Key)oDynamicEntity.Properties["msa_eserviceconfigurationid"]).Value;                    
                    return doc;
                }
            }
            
            // If there is no config that was retrieved, return an empty XML doc to work with.
            _configurationId = System.Guid.Empty;
            // A blank document with an empty id makes a later save create the record instead of
            // updating one.
            return BuildBlankConfigDoc();
        }

        /// <summary>
        /// Instantiates and returns a new, unused, configuration Xml document
        /// </summary>
        /// <returns>XmlDocument containing default configuration</returns>
        private static XmlDocument BuildBlankConfigDoc()
        {
            XmlDocument blankDoc = new XmlDocument();
            blankDoc.XmlResolver = null;            
            // The root element is required because every lookup runs relative to DocumentElement
            // with paths that start at Entity.
            blankDoc.AppendChild(blankDoc.CreateElement("Entities"));
            return blankDoc;
        }

        /// <summary>
        /// Collect metadata about all top and second level attributes for the given entity
        /// </summary>
        private void GetAttributeFields()
        {
            // Retrieve all attributes for the this entity from CRM
            MetadataService metadataService = CrmServiceManager.GetMetadataService(_orgName);
            RetrieveEntityRequest request = new RetrieveEntityRequest();
            request.LogicalName = _entityName; 
            request.EntityItems = EntityItems.IncludeAttributes;
            // Only attribute metadata is requested. Relationships and privileges are not needed to
            // build the lists.
            RetrieveEntityResponse response = (RetrieveEntityResponse)metadataService.Execute(request);                       
            EntityMetadata eMetadata = response.EntityMetadata;

            _attributeFields = new ArrayList();
            _selectedFields = new ArrayList();

            Dictionary<string, string> allFieldsMap = new Dictionary<string, string>();

            // Process the attributes in the response
            for (int i = 0; i < eMetadata.Attributes.Length; ++i)
            {
                // Only show readable attributes with a valid display name
                if (!(Utils.CheckBit(eMetadata.Attributes[i].DisplayMask.Value, DisplayMasks.ValidForForm)
                    && eMetadata.Attributes[i].DisplayName.UserLocLabel != null
                    && eMetadata.Attributes[i].DisplayName.UserLocLabel.Label.Length != 0
                    &&
                    // Don't show lookup fields
                    eMetadata.Attributes[i].AttributeType.Value != AttributeType.Lookup
                    &&
                    // Don't show the Owner field
                    eMetadata.Attributes[i].AttributeType.Value != AttributeType.Owner
                    &&
                    // Don't show customer fields
                    eMetadata.Attributes[i].AttributeType.Value != AttributeType.Customer
                    &&
                    // Don't show the status field
                    eMetadata.Attributes[i].AttributeType.Value != AttributeType.Status))
                {
                    // The filter keeps only attributes that are valid for forms, have a non-empty
                    // localized display name, and are not lookup, owner, customer or status types.
                    continue;
                }

                // Extract attribute information from the attribute metadata
                XmlNode fieldXml = _xmlDoc.DocumentElement.SelectSingleNode(string.Format("Entity[@name={0}]/Fields/Field[@name={1}]", ToXPathLiteral(_entityName), ToXPathLiteral(eMetadata.Attributes[i].LogicalName)));
                
                // Don't show the state field
                if (eMetadata.Attributes[i].AttributeType.Value == AttributeType.State)
                {
                    // State attributes are skipped before they can reach allFieldsMap. A State
                    // field saved in the configuration therefore never appears in the selected
                    // list.
                    continue;
                }

                // Each attribute lands in exactly one of the two lists. If it is in the
                // configuration, it is shown as selected. Otherwise it is offered as available,
                // with metadata defaults.
                if (fieldXml == null)
                {
                    // This attribute does not exist in the configuration file, add it to the list of possible attributes
                    Field field = new Field();
                    field.SchemaName = eMetadata.Attributes[i].LogicalName;
                    field.DisplayName = eMetadata.Attributes[i].DisplayName.UserLocLabel.Label;
                    field.LabelName = eMetadata.Attributes[i].DisplayName.UserLocLabel.Label;
                    // Available fields take their required level from metadata. Selected fields
                    // instead take it from the stored "required" value, which defaults to None.
                    field.RequiredLevel = eMetadata.Attributes[i].RequiredLevel.Value;
                    field.DefaultValue = string.Empty;
                    field.Disabled = 0;
                    field.IncludeInGrid = 0;

                    _attributeFields.Add(field);
                }
                else
                {
                    // This attribute exists in the configuration file
                    allFieldsMap.Add(eMetadata.Attributes[i].LogicalName, eMetadata.Attributes[i].DisplayName.UserLocLabel.Label);                    
                }                
            }

            // Select the Fields elements contained in the xml document           
            XmlNodeList fields = _xmlDoc.DocumentElement.SelectNodes(string.Format("Entity[@name={0}]/Fields/Field", ToXPathLiteral(_entityName)));           

            // Parse all the fields represented in the xml document and add them to the display list
            foreach (XmlNode field in fields)
            {
                // Skip fields that are no longer shown attributes of the entity
                if (!allFieldsMap.ContainsKey(field.Attributes["name"].Value))
                {
                    // Configured fields that are no longer in the metadata, or that the filter
                    // above now excludes, are dropped from the display. The next save then removes
                    // them from the stored XML.
                    continue;
                }

                Field displayField = new Field();
                displayField.SchemaName = field.Attributes["name"].Value;
                displayField.DisplayName = allFieldsMap[displayField.SchemaName];
                displayField.LabelName = displayField.DisplayName;
                displayField.RequiredLevel = AttributeRequiredLevel.None;
                displayField.DefaultValue = string.Empty;
                displayField.Disabled = 0;
                displayField.IncludeInGrid = 0;

                // TryParse sets its out value to 0 on failure, but each assignment below is
                // guarded by the result. A non-numeric value therefore keeps the default already
                // set on displayField.
                int iIsDisabled = 0, iIncludeInGrid = 0, iRequiredLevel = 0;

                // If the attribute does not contain a label, display the display name
                XmlAttribute labelAttribute = field.Attributes["label"];

                // IsDisabled is an optional attribute
                if (field.Attributes["IsDisabled"] != null && int.TryParse(field.Attributes["IsDisabled"].Value, out iIsDisabled))
                    {displayField.Disabled = iIsDisabled;}

                // Attribute default is optional in the configuration file, CRM will use its own default if it is not supplied.
                if (field.Attributes["default"] != null)
                    {displayField.DefaultValue = field.Attributes["default"].Value;}

                // includeInGrid is an optional attribute
                if (field.Attributes["includeInGrid"] != null && int.TryParse(field.Attributes["includeInGrid"].Value, out iIncludeInGrid))
                    {displayField.IncludeInGrid = iIncludeInGrid;}

                // Required level is an optional attribute
                if (field.Attributes["required"] != null && int.TryParse(field.Attributes["required"].Value, out iRequiredLevel))
                    {displayField.RequiredLevel = (AttributeRequiredLevel)iRequiredLevel;}

                if (labelAttribute != null)
                {                    
                    // A stored label overrides the display name, even when it is an empty string.
                    displayField.LabelName = labelAttribute.Value;
                }                
                                
                // The selected list keeps the order of the configuration file. Only the available
                // list is sorted below.
                _selectedFields.Add(displayField);
            }

            // Sort the attributes in human readable order
            _attributeFields.Sort(new FieldComparer());
        }

        /// <summary>
        /// Build an xml representation of the attributes to show on the configuration UI
        /// </summary>
        /// <param name="fieldList">List of attributes</param>
        /// <returns>string containing xml serialization of the attribute list</returns>
        private static string BuildFieldTable(IList fieldList)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<table cellSpacing=\"0\" cellPadding=\"2\" width=\"100%\">");
            for (int i = 0; i < fieldList.Count; i++)
            {
                Field field = (Field)fieldList[i];
                string req = "0";

                // Recommended and None both render as req="0". Only the two mandatory levels set
                // req="1".
                if (field.RequiredLevel == AttributeRequiredLevel.Required
                    || field.RequiredLevel == AttributeRequiredLevel.SystemRequired)
                {
                    req = "1";
                }

                // Text values are HTML-encoded because they come from metadata or user-edited
                // configuration. Disabled and IncludeInGrid are integers and are written as they
                // are. Every row starts with selected="0".
                sb.AppendFormat("<tr name=\"{0}\" label=\"{1}\" req=\"{2}\" IsDisabled=\"{3}\" defaultValue=\"{4}\" includeInGrid=\"{5}\" selected=\"0\" onclick=\"selectRow(true);\" ondblclick=\"MoveToOtherList();\" onkeydown=\"HandleKeyDown()\">",
                    HttpUtility.HtmlEncode(field.SchemaName), HttpUtility.HtmlEncode(field.LabelName), req, field.Disabled, HttpUtility.HtmlEncode(field.DefaultValue), field.IncludeInGrid);

                sb.AppendFormat("<td class=\"sel\" noWrap>{0}</td>", HttpUtility.HtmlEncode(field.DisplayName));
                sb.Append("</tr>");
            }

            sb.Append("</table>");

            return sb.ToString();
        }

        /// <summary>
        /// Render the available attributes and configured attributes lists
        /// </summary>
        private void RenderAttributeFieldLists()
        {
            objList.InnerHtml = BuildFieldTable(_attributeFields);
            // Both lists use the same row format, so moving a row between them keeps its name,
            // label and flag attributes.
            rtnObjList.InnerHtml = BuildFieldTable(_selectedFields);
        }

        /// <summary>
        /// Quote a value as an XPath string literal, whatever quotes it holds
        /// </summary>
        /// <param name="value">value to quote</param>
        /// <returns>XPath expression that evaluates to the value</returns>
        private static string ToXPathLiteral(string value)
        {
            // The value is wrapped in whichever quote character it does not contain. For example,
            // abc becomes 'abc', and O'Brien becomes "O'Brien". An empty value gives '' and a null
            // value throws.
            if (value.IndexOf('\'') < 0)
                return "'" + value + "'";
            if (value.IndexOf('"') < 0)
                return "\"" + value + "\"";
            // When both quote kinds are present, the value is split at each apostrophe and the
            // apostrophe is added back as a double-quoted literal. For example, a'b"c becomes
            // concat('a', "'", 'b"c').
            return "concat('" + value.Replace("'", "', \"'\", '") + "')";
        }

        /// <summary>
        /// Copy the given attribute from one xml node to anoher. If the attribute does not exist in the source node, a default value will be used.
        /// </summary>
        /// <param name="copyFrom">xml node to copy attriburte value from</param>
        /// <param name="copyTo">xml node to copy attribute value to</param>
        /// <param name="attributeName">name of the attribute to copy</param>
        /// <param name="defaultValue">default value to set the destination attribute to if it does not exist in the source node</param>
        private static void CopyAttribute(System.Xml.XmlNode copyFrom, System.Xml.XmlElement copyTo, string attributeName, string defaultValue)
        {
            // A present but empty attribute is copied as an empty string. Only a missing attribute
            // gets the default.
            if (copyFrom.Attributes[attributeName] != null)
                defaultValue = copyFrom.Attributes[attributeName].Value;
        
            copyTo.SetAttribute(attributeName, defaultValue);
        }

        /// <summary>
        /// Resolve text resources based on the user's language and display it on the UI
        /// </summary>
        public void RenderResources()
        {
            // This overwrites GeneralTab.InnerText, which Page_Load set to the entity display
            // name, whenever this method runs later in the request.
            Title = Utils.GetResource("DialogTitle");            

            // These resource values are used by Javascript code in to present status information on the UI
            // Don't move these strings to the .aspx file since it will break whitespace matching logic in the
            // Javascript code
            Response.Write("<script language=\"javascript\">");
            // The resource text is placed between double quotes in a script literal, so the
            // resource strings must not contain an unescaped double quote or a line break.
            Response.Write("var CHANGES_WITHOUT_SAVE_WARNING =\"");
            Response.Write(Utils.GetResource("ChangesWithoutSaveWarning"));
            Response.Write("\"; var REMOVE_REQUIRED_FIELD_WARNING =\"");
            Response.Write(Utils.GetResource("RemoveRequiredFieldWarning"));
            Response.Write("\"; </script>");

            SaveButton.Attributes.Add("title", Utils.GetResource("SaveButtonToolTip"));
            SaveAndCloseButton.Attributes.Add("title", Utils.GetResource("SaveAndCloseButtonToolTip"));
            CloseButton.Attributes.Add("title", Utils.GetResource("CloseButtonToolTip"));
            GeneralTab.InnerText = Utils.GetResource("GeneralTabText");
            SelectFieldsToShowTitle.InnerText = Utils.GetResource("SelectFieldsToShowTitle");
            SelectFieldsToShowDescription.InnerText = Utils.GetResource("SelectFieldsToShowDescription");
            AvailableAttributesText.InnerText = Utils.GetResource("AvailableAttributesText");
            SelectedAttributesText.InnerText = Utils.GetResource("SelectedAttributesText");
            AddButton.InnerText = Utils.GetResource("AddButtonText");
            RemoveButton.InnerText = Utils.GetResource("RemoveButtonText");
            MoveUpButton.InnerText = Utils.GetResource("MoveUpButtonText");
            MoveDownButton.InnerText = Utils.GetResource("MoveDownButtonText");
            EditLabelButton.InnerText = Utils.GetResource("EditLabelButtonText");
            CurrentLabelLabel.InnerText = Utils.GetResource("CurrentLabelLabel");
            IsDisabledLabel.InnerText = Utils.GetResource("IsDisabledLabel");
            IsRequiredLabel.InnerText = Utils.GetResource("IsRequiredLabel");
            DefaultValueLabel.InnerText = Utils.GetResource("DefaultValueLabel");
            ViewInGridLabel.InnerText = Utils.GetResource("ViewInGridLabel");
        }
    }
}
