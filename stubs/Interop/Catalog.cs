// Stand-in for the terminology server's COM interop (Drarovex.Interop.*), which cannot be had
// here: a termbase's catalog of stored objects (filters, layouts, input models, import and export
// definitions). The termbase definition's part of the catalog is in CatalogDefinition.cs.
// Objects are kept in the termbase document as
//   <objects next="n"><object id="" type="" name="" description="" owner="" readWrite="">xml text</object></objects>
// (owner 0 is a system object, listed for every user); what each type's xml holds is described at
// the top of Common.cs.

using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Xml;
using Drarovex.Interop.MtCatalog;

namespace Drarovex.Interop.MtServerConnector
{
	/// <summary>
	/// Object types: 1 filter, 2 layout, 3 input model, 4 export, 5 import; object id -2 is the
	/// termbase definition.
	/// </summary>
	public interface ICatalogServerConnector
	{
		void PutObjectXMLRepresentation(int user, int objectId, string xml);
		void AddSystemObject(string name, string xml, int type);
		int AddObjForUser(int user, int owner, string name, int type, string description);
		void UpdateForUser(int user, int objectId, int owner, string name, string description);
		void RemoveObj(int user, int objectId);
	}

	internal partial class CatalogServerConnectorClass : ICatalogServerConnector
	{
		public void PutObjectXMLRepresentation(int user, int objectId, string xml)
		{
			// The termbase definition (-2) is stored by CatalogDefinition.cs.
			if (objectId == -2)
			{
				PutDefinition(user, xml);
				return;
			}
			ObjectOf(Termbase.Data, objectId).InnerText = xml;
			Termbase.Save();
		}

		/// <summary>
		/// An input model given as a termbase definition (the .xdt, as Termbases.Create passes it)
		/// is stored as the input model derived from it.
		/// </summary>
		public void AddSystemObject(string name, string xml, int type)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			if (type == 3 && doc.SelectSingleNode("//EmptyEntry") == null)
				xml = MtCommon.MtCommonClass.InputModelOf(doc);
			Add(0, name, type, "", xml);
		}

		public int AddObjForUser(int user, int owner, string name, int type, string description)
		{
			return Add(owner, name, type, description, "");
		}

		public void UpdateForUser(int user, int objectId, int owner, string name, string description)
		{
			XmlElement obj = ObjectOf(Termbase.Data, objectId);
			CheckName(Termbase.Data, obj.GetAttribute("type"), name, obj);
			obj.SetAttribute("name", name);
			obj.SetAttribute("description", description);
			obj.SetAttribute("owner", owner.ToString());
			Termbase.Save();
		}

		public void RemoveObj(int user, int objectId)
		{
			XmlElement obj = ObjectOf(Termbase.Data, objectId);
			obj.ParentNode.RemoveChild(obj);
			Termbase.Save();
		}

		private int Add(int owner, string name, int type, string description, string xml)
		{
			XmlElement objects = (XmlElement)Termbase.Data.DocumentElement.SelectSingleNode("objects");
			CheckName(Termbase.Data, type.ToString(), name, null);
			int id = int.Parse(objects.GetAttribute("next"));
			objects.SetAttribute("next", (id + 1).ToString());
			XmlElement obj = Termbase.Data.CreateElement("object");
			obj.SetAttribute("id", id.ToString());
			obj.SetAttribute("type", type.ToString());
			obj.SetAttribute("name", name);
			obj.SetAttribute("description", description);
			obj.SetAttribute("owner", owner.ToString());
			obj.SetAttribute("readWrite", "1");
			obj.InnerText = xml;
			objects.AppendChild(obj);
			Termbase.Save();
			return id;
		}

		private static void CheckName(XmlDocument data, string type, string name, XmlElement self)
		{
			if (name == null || name == "")
				throw new COMException("An object needs a name.");
			foreach (XmlElement obj in data.DocumentElement.SelectNodes("objects/object[@type = '" + type + "']"))
				if (obj != self && obj.GetAttribute("name") == name)
					throw new COMException("An object named '" + name + "' already exists.");
		}

		internal static XmlElement ObjectOf(XmlDocument data, int id)
		{
			XmlElement obj = (XmlElement)data.DocumentElement.SelectSingleNode("objects/object[@id = '" + id + "']");
			if (obj == null)
				throw new COMException("There is no object with id " + id + ".");
			return obj;
		}
	}
}

namespace Drarovex.Interop.MtCatalog
{
	using Drarovex.Interop.MtServerConnector;

	public interface ICatalog
	{
		void Init(ITermbaseConnector termbaseConnector);
		string GetTBDefinition();
		void SetTBDefinition(string definition);
		ICatalogObjects GetFilters(int user);
		ICatalogObjects GetStyleSheets(int user);
		ICatalogObjects GetInputModels(int user);
		ICatalogObjects GetExportDefinitions(int user);
		ICatalogObjects GetImportDefinitions(int user);
	}

	public interface ICatalogObjects
	{
		int Count { get; }
		ICatalogObject GetAt(int index);
		ICatalogObject GetByName(string name);
	}

	public interface ICatalogObject
	{
		int ID { get; }
		string Name { get; }
		string Description { get; }
		/// <summary>0 means read-only.</summary>
		int ReadWrite { get; }
		/// <summary>Setting it stores the object.</summary>
		string XMLDescription { get; set; }
	}

	public partial class MTCatalogClass : ICatalog
	{
		internal ITermbaseConnector termbaseConnector;

		public void Init(ITermbaseConnector termbaseConnector)
		{
			this.termbaseConnector = termbaseConnector;
		}

		public ICatalogObjects GetFilters(int user)
		{
			return new CatalogObjectsClass((TermbaseConnectorClass)termbaseConnector, 1, user);
		}

		public ICatalogObjects GetStyleSheets(int user)
		{
			return new CatalogObjectsClass((TermbaseConnectorClass)termbaseConnector, 2, user);
		}

		public ICatalogObjects GetInputModels(int user)
		{
			return new CatalogObjectsClass((TermbaseConnectorClass)termbaseConnector, 3, user);
		}

		public ICatalogObjects GetExportDefinitions(int user)
		{
			return new CatalogObjectsClass((TermbaseConnectorClass)termbaseConnector, 4, user);
		}

		public ICatalogObjects GetImportDefinitions(int user)
		{
			return new CatalogObjectsClass((TermbaseConnectorClass)termbaseConnector, 5, user);
		}
	}

	/// <summary>
	/// The objects of one type that the user sees (his own and the system's), as listed when
	/// asked for.
	/// </summary>
	internal class CatalogObjectsClass : ICatalogObjects
	{
		private ArrayList items = new ArrayList();

		internal CatalogObjectsClass(TermbaseConnectorClass termbase, int type, int user)
		{
			foreach (XmlElement obj in termbase.Data.DocumentElement.SelectNodes("objects/object[@type = '" + type + "']"))
				if (obj.GetAttribute("owner") == "0" || obj.GetAttribute("owner") == user.ToString())
					items.Add(new CatalogObjectClass(termbase, int.Parse(obj.GetAttribute("id"))));
		}

		public int Count
		{
			get { return items.Count; }
		}

		public ICatalogObject GetAt(int index)
		{
			return (ICatalogObject)items[index];
		}

		public ICatalogObject GetByName(string name)
		{
			foreach (CatalogObjectClass item in items)
				if (item.Name == name)
					return item;
			return null;
		}
	}

	/// <summary>
	/// Reads the stored object on every get, so it sees changes made through the catalog.
	/// </summary>
	internal class CatalogObjectClass : ICatalogObject
	{
		private TermbaseConnectorClass termbase;
		private int id;

		internal CatalogObjectClass(TermbaseConnectorClass termbase, int id)
		{
			this.termbase = termbase;
			this.id = id;
		}

		private XmlElement Stored
		{
			get { return CatalogServerConnectorClass.ObjectOf(termbase.Data, id); }
		}

		public int ID
		{
			get { return id; }
		}

		public string Name
		{
			get { return Stored.GetAttribute("name"); }
		}

		public string Description
		{
			get { return Stored.GetAttribute("description"); }
		}

		public int ReadWrite
		{
			get { return int.Parse(Stored.GetAttribute("readWrite")); }
		}

		public string XMLDescription
		{
			get { return Stored.InnerText; }
			set
			{
				Stored.InnerText = value;
				termbase.Save();
			}
		}
	}
}
