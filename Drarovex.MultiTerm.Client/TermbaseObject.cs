/*
 * Represents one termbase object in one of two forms. It is either a catalog entry, read through
 * an ICatalogObject and owned by a TermbaseObjects collection, or a termbase definition, with no
 * catalog object and no parent. Content is parsed on first use and cached. Update and
 * UpdateFromFile write XML back to the catalog, SaveToFile writes it to disk, and EditWithWizard
 * runs the matching wizard and stores the result through the catalog or the termbase. Most members
 * branch on whether catalogObject is null.
 */
using System;
using System.Xml;
using Drarovex.Interop;
using Drarovex.Interop.MtCatalog;
using Drarovex.Interop.MtTermbaseDefinition;

namespace Drarovex.MultiTerm.Client
{
	public class TermbaseObject
	{
		/// <summary>
		/// The COM object returned by the MultiTerm Server Connector.
		/// </summary>
		private ICatalogObject catalogObject;

		/// <summary>
		/// The object that owns this TermbaseObject.
		/// </summary>
		private TermbaseObjects parent;

		/// <summary>
		/// The cached Content. It is null until first read and is replaced by UpdateFromFile.
		/// </summary>
		private XmlDocument xmlContent;

		private TermbaseDefinition termbaseDefinition;
		private TermbaseObjectTypes type;

		internal TermbaseObject(ICatalogObject catalogObject, TermbaseObjects parent,
			TermbaseObjectTypes type)
		{
			this.catalogObject = catalogObject;
			this.type = type;
			this.parent = parent;
			termbaseDefinition = null;
			xmlContent = null;
		}

		/// <summary>
		/// In the definition form, parent and catalogObject are null, so name, description and
		/// connector come from termbaseDefinition.Termbase.
		/// </summary>
		internal TermbaseObject(TermbaseDefinition termbaseDefinition)
		{
			this.parent = null;
			this.catalogObject = null;
			this.type = TermbaseObjectTypes.TermbaseDefinition;
			this.termbaseDefinition = termbaseDefinition;
		}

		public void EditWithWizard()
		{
			EditCatalogObject(null);
		}

		/// <summary>
		/// The file's document element goes to the wizard as it is, whereas Add and UpdateFromFile
		/// extract its Output element.
		/// </summary>
		public void EditWithWizard(string fileName)
		{
			XmlDocument xmlData = new XmlDocument();
			xmlData.Load(fileName);
			EditCatalogObject(xmlData);
		}

		/// <summary>
		/// Wraps the Content root in an object element and appends name and description children.
		/// This is the shape that TermbaseObjects.Add and UpdateFromFile read back.
		/// </summary>
		public void SaveToFile(string fileName)
		{
			XmlDocument xmlObject = new XmlDocument();
			xmlObject.LoadXml("<object>" + Content.DocumentElement.OuterXml + "</object>");

			// Write Name & Description.
			XmlElement elementName = xmlObject.CreateElement("name");
			elementName.InnerText = Name;
			XmlElement elementDescription= xmlObject.CreateElement("description");
			elementDescription.InnerText = Description;
			xmlObject.DocumentElement.AppendChild(elementName);
			xmlObject.DocumentElement.AppendChild(elementDescription);

			xmlObject.Save(fileName);
		}

		/// <summary>
		/// Does nothing for a definition-backed object, or when the catalog reports no write
		/// permission. The file must have an Output element under its root.
		/// </summary>
		public void UpdateFromFile(string fileName)
		{
			if(catalogObject != null) 
			{
				if(catalogObject.ReadWrite != 0)
				{
					// As in TermbaseObjects.Add, the file's Output element (SaveToFile writes it beside
					// name and description) is stored, and also replaces the cached Content.
					XmlDocument xmlFile = new XmlDocument();
					xmlFile.Load(fileName);
					xmlContent = new XmlDocument();
					xmlContent.LoadXml(xmlFile.DocumentElement["Output"].OuterXml);

					catalogObject.XMLDescription = xmlContent.InnerXml;
				}
			}
		}

		/// <summary>
		/// Writes the current Content back to the catalog, including any edits made to the cached
		/// XmlDocument. Read-only and definition-backed objects are skipped without an error.
		/// </summary>
		public void Update()
		{
			if(catalogObject != null) 
			{
				if(catalogObject.ReadWrite != 0)
				{
					catalogObject.XMLDescription = Content.InnerXml;
				}
			}
		}

		internal bool CheckObjectType(TermbaseObjectTypes objectType)
		{
			return type == objectType;
		}

		#region Public properties
		public string Name 
		{
			get {
				if(catalogObject != null)
				{
					return catalogObject.Name;
				} 
				else 
				{
					return termbaseDefinition.Termbase.TermbaseConnector.Name;
				}
			}
		}

		public string Description
		{
			get {
				if(catalogObject != null) 
				{
					return catalogObject.Description;
				} 
				else 
				{
					return termbaseDefinition.Termbase.Information.Description;
				}
			}
		}

		/// <summary>
		/// For a definition-backed object, the empty document created first is dropped in favour of
		/// termbaseDefinition.Content.
		/// </summary>
		public XmlDocument Content 
		{
			get {
				if(xmlContent == null) 
				{
					xmlContent = new XmlDocument();

					if(termbaseDefinition != null) 
					{
						xmlContent = termbaseDefinition.Content;
					} 
					else 
					{
						xmlContent.LoadXml(catalogObject.XMLDescription);
					}
				}
				return xmlContent;
				}
		}

		/// <summary>
		/// Definition-backed objects have no catalog permission to check, as in EditWithWizard.
		/// </summary>
		public bool IsReadOnly 
		{ 
			get {
				return catalogObject != null && catalogObject.ReadWrite == 0;
			}
		}
		#endregion Public properties

		#region Internal properties
		internal ICatalogObject CatalogObject 
		{
			get {
				return catalogObject;
			}
		}
		#endregion Internal properties
		#region Private methods
		/// <summary>
		/// Passes the connected user's id for both user arguments and updates the name and
		/// description before the XML. A COM failure from either call becomes a
		/// TermbaseObjectException that carries the attempted values.
		/// </summary>
		private void UpdateCatalogObject(string name, string description, XmlDocument xmlObject)
		{
			int user = parent.TermbaseConnector.ConnectedUser;
			bool isRetry = true;
			while(isRetry)
			{
				isRetry = false;
				try 
				{
					parent.CatalogServerConnector.UpdateForUser(user, catalogObject.ID, user, name, description);
					parent.CatalogServerConnector.PutObjectXMLRepresentation(user, catalogObject.ID, xmlObject.InnerXml);
				} 
				catch (System.Runtime.InteropServices.COMException e) 
				{
					throw new TermbaseObjectException(e, name, description, xmlObject);
				}
			}
		}

		/// <summary>
		/// Read-only catalog objects are refused before any wizard opens. The wizard starts from
		/// the current name, description and either the cached Content or the given XML. After
		/// ShowWizard returns, the wizard's name, description and object XML are written through
		/// the catalog when there is a parent, and through the termbase definition otherwise.
		/// </summary>
		private void EditCatalogObject(XmlDocument xmlData)
		{
			if(catalogObject != null && catalogObject.ReadWrite == 0)
			{
				throw new Exception("You do not have permission to edit this catalog object.");
			}
			IMtCommonAccess wizard = TermbaseObjects.CreateTermbaseObject(type);
			wizard.SetDefinitionName(Name);
			wizard.SetDescription(Description);

			if(parent != null) 
			{
				wizard.Init(parent.TermbaseConnector, et_Processing.etpOpen);
			} 
			else 
			{
				wizard.Init(termbaseDefinition.Termbase.TermbaseConnector, et_Processing.etpOpen);
			}
			wizard.InitObject(xmlData == null ? Content.InnerXml : xmlData.DocumentElement.OuterXml);
			wizard.ShowWizard();

			string name = wizard.GetDefinitionName();
			string xmlText = wizard.GetObject();
			string description = wizard.GetDescription();

			XmlDocument xmlObject = new XmlDocument();
			xmlObject.LoadXml(xmlText);
			
			if(parent != null) 
			{
				UpdateCatalogObject(name, description, xmlObject);
			} 
			else 
			{
				UpdateTermbaseDefinition(name, description, xmlObject);
			}
		}

		private void UpdateTermbaseDefinition(string name, string description, XmlDocument xmlObject)
		{
			termbaseDefinition.Termbase.TermbaseConnector.ChangeNameAndDefinition(name, description);
			// The termbase connector gets the schema as Termbases passes it on creation. The whole
			// wizard XML is stored in the catalog.
			string xmlDefinitionText;
			Termbases.GetDefinitionFromObject(xmlObject, out xmlDefinitionText);
			termbaseDefinition.Termbase.TermbaseConnector.UpdateDefinition(xmlDefinitionText); 

			termbaseDefinition.Termbase.CatalogConnector.SetTBDefinition(xmlObject.InnerXml);
		}
		#endregion Private methods
	}
}
