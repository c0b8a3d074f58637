/*
 * Lists the catalog objects of one type for a termbase and adds or deletes them through the
 * termbase's catalog connectors. The TermbaseObject array is fetched from the catalog for the
 * connected user on first use and cached. Refresh only drops the cache, so the next Count, indexer
 * or enumeration asks the catalog again. Adding goes through AddCatalogObject, which creates the
 * entry, stores its XML and returns a fresh TermbaseObject. CreateTermbaseObject supplies the
 * type's wizard both here and to TermbaseObject.
 */
using System;
using System.Xml;
using System.Runtime;
using System.Collections;
using Drarovex.Interop;
using Drarovex.Interop.MtCatalog;
using Drarovex.Interop.MtServerConnector;
using Drarovex.Interop.MtTermbaseDefinition;
using Drarovex.MultiTerm.Utility;

namespace Drarovex.MultiTerm.Client
{
	public class TermbaseObjects : IEnumerable
	{
		private TermbaseObject[] items;
		private Termbase termbase;
		private TermbaseObjectTypes objectsType;

		/// <summary>
		/// Each object type maps to its own wizard COM class. A type without a case leaves wizard
		/// null, so null is returned.
		/// </summary>
		internal static IMtCommonAccess CreateTermbaseObject(TermbaseObjectTypes objectType)
		{
			object wizard = null;
			switch(objectType) 
			{
				case TermbaseObjectTypes.Export:
					wizard = new Drarovex.Interop.MtExport.MtExportClass();
					break;
				case TermbaseObjectTypes.Import:
					wizard = new Drarovex.Interop.MtImport.MtImportClass();
					break;
				case TermbaseObjectTypes.Filter:
					wizard = new Drarovex.Interop.MtFilter.MtFilterClass();
					break;
				case TermbaseObjectTypes.InputModel:
					wizard = new Drarovex.Interop.MtInputModel.MtInputModelClass();
					break;
				case TermbaseObjectTypes.Layout:
					wizard = new Drarovex.Interop.MtStyleSheet.MtStyleSheetClass();
					break;
				case TermbaseObjectTypes.TermbaseDefinition:
					wizard = new Drarovex.Interop.MtTermbaseDefinition.MtTermBaseDefinitionClass();
					break;
			}
			return (IMtCommonAccess)wizard;
		}

		internal TermbaseObjects(Termbase termbase, TermbaseObjectTypes type)
		{
			this.termbase = termbase;
			this.objectsType = type;
		}

		internal void Refresh()
		{
			items = null;
		}

		/// <summary>
		/// The file must have name, description and Output elements under its root, as SaveToFile
		/// writes them. The name and description arguments overwrite those elements.
		/// </summary>
		public TermbaseObject Add(string name, string description, string fileName) 
		{
			XmlDocument xmlObject = new XmlDocument();
			xmlObject.Load(fileName);
			return Add(name, description, xmlObject);		
		}

		public TermbaseObject Add(string name, string description, XmlDocument xmlDefinition) 
		{
			return AddCatalogObject(objectsType, name, description, xmlDefinition);
		}

		/// <summary>
		/// Unlike EditWithWizard, no initial object is passed in, so the wizard starts empty and
		/// its result is added as a new catalog object.
		/// </summary>
		public TermbaseObject AddWithWizard() 
		{
			IMtCommonAccess wizard = CreateTermbaseObject(objectsType);
			wizard.Init(termbase.TermbaseConnector, et_Processing.etpOpen);
			wizard.ShowWizard();

			string name = wizard.GetDefinitionName();
			string xmlText = wizard.GetObject();
			string description = wizard.GetDescription();

			XmlDocument xmlObject = new XmlDocument();
			xmlObject.LoadXml(xmlText);

			return AddCatalogObject(objectsType, name, description, xmlObject);
		}

		/// <summary>
		/// item must be catalog-backed, because definition-backed objects have no CatalogObject.
		/// The cache is dropped so the deleted object no longer appears.
		/// </summary>
		public void Delete(TermbaseObject item) 
		{
			CatalogServerConnector.RemoveObj(TermbaseConnector.ConnectedUser, item.CatalogObject.ID);
			Refresh();
		}

		public IEnumerator GetEnumerator()
		{
			TermbaseObject[] items = GetItems();
			return items.GetEnumerator();
		}

		#region Public properties
		public int Count 
		{
			get {
				TermbaseObject[] items = GetItems();
				return (items == null) ? 0 : items.Length;
			}
		}

		public TermbaseObject this[int index] 
		{
			get {
				TermbaseObject[] items = GetItems();
				return items[index];
			}
		}

		/// <summary>
		/// Returns the first match by exact name, or null. The first call after a Refresh queries
		/// the catalog.
		/// </summary>
		public TermbaseObject this[string name] 
		{
			get {
				TermbaseObject[] items = GetItems();
				for (int i = 0; i < items.Length; i++) 
				{
					if(items[i].Name == name)
					{
						return items[i];
					}
				}
				return null;
			}
		}
		#endregion Public properties

		#region Internal properties
		internal ITermbaseConnector TermbaseConnector 
		{
			get {
				return termbase.TermbaseConnector;
			}
		}

		internal ICatalog CatalogConnector 
		{
			get {
				return termbase.CatalogConnector;
			}
		}

		internal ICatalogServerConnector CatalogServerConnector 
		{
			get {
				return termbase.CatalogServerConnector;
			}
		}
		#endregion Internal properties

		#region Private methods
		/// <summary>
		/// items stays null until needed, and InitItems throws when the type has no catalog list.
		/// So this either returns an array or throws.
		/// </summary>
		private TermbaseObject[] GetItems() 
		{
			if(items == null) 
			{
				ICatalogObjects catalogObjects = GetCatalogObjects(objectsType);
				InitItems(catalogObjects);
			}
			return items;
		}

		/// <summary>
		/// A type without objects gives an empty collection; one that the catalog does not list
		/// (GetCatalogObjects gives null) cannot be read.
		/// </summary>
		private void InitItems(ICatalogObjects catalogObjects) 
		{
			if(catalogObjects == null) 
			{
				throw new Exception(Drarovex.MultiTerm.Utility.General.GetStringFromResource(Application.sErrorResourceId, "ErrorTermbaseObjectsInitItems"));
			}
			items = new TermbaseObject[catalogObjects.Count];
			for (int i = 0; i < catalogObjects.Count; i++) 
			{
				items[i] = new TermbaseObject(catalogObjects.GetAt(i), this, objectsType);
			}
		}
		
		/// <summary>
		/// The document element must have name and description children, which are overwritten with
		/// the arguments before the catalog entry is created. A COM failure while creating the
		/// entry is wrapped in a TermbaseObjectException, but a failure while storing the XML is
		/// not. Only the Output element is stored. The returned object is looked up again by name
		/// from a freshly fetched catalog list, and the cache is dropped so later reads include it.
		/// </summary>
		private TermbaseObject AddCatalogObject(TermbaseObjectTypes objectType, string name, string description, XmlDocument xmlObject)
		{
			int user = TermbaseConnector.ConnectedUser;
			xmlObject.DocumentElement["name"].InnerText = name;
			xmlObject.DocumentElement["description"].InnerText = description;

			// Add object to catalog.
			int objectId;
			try 
			{
				objectId = CatalogServerConnector.AddObjForUser(user, user, name, (int)objectType, description);
			}
			catch (System.Runtime.InteropServices.COMException e) 
			{
				throw new TermbaseObjectException(e, name, description, xmlObject);
			}
			
			CatalogServerConnector.PutObjectXMLRepresentation(user, objectId, xmlObject.DocumentElement["Output"].OuterXml);

			ICatalogObjects termbaseObjects = GetCatalogObjects(objectType);
			Refresh();
			return new TermbaseObject(termbaseObjects.GetByName(name), this, objectType);
		}

		/// <summary>
		/// Queries the catalog list for the connected user. TermbaseDefinition and any other type
		/// without a case give null.
		/// </summary>
		private ICatalogObjects GetCatalogObjects(TermbaseObjectTypes objectType) 
		{
			
			ICatalogObjects catalogObjects = null;
			switch(objectType) 
			{
				case TermbaseObjectTypes.Export :
					catalogObjects = CatalogConnector.GetExportDefinitions(TermbaseConnector.ConnectedUser);
					break;
				case TermbaseObjectTypes.Import :
					catalogObjects = CatalogConnector.GetImportDefinitions(TermbaseConnector.ConnectedUser);
					break;
				case TermbaseObjectTypes.Layout :
					catalogObjects = CatalogConnector.GetStyleSheets(TermbaseConnector.ConnectedUser);
					break;
				case TermbaseObjectTypes.Filter :
					catalogObjects = CatalogConnector.GetFilters(TermbaseConnector.ConnectedUser);
					break;
				case TermbaseObjectTypes.InputModel :
					catalogObjects = CatalogConnector.GetInputModels(TermbaseConnector.ConnectedUser);
					break;
			}
			return catalogObjects;
		}
		#endregion
	}
}
