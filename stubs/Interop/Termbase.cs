// Stand-in for the terminology server's COM interop (Drarovex.Interop.*), which cannot be had
// here: one connected termbase, its termbase-level members (information, definition,
// languages, entry classes). Its entry, search and browse members are in Entries.cs. The data
// is the termbase document that Store.cs keeps.

using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

namespace Drarovex.Interop.MtServerConnector
{
	/// <summary>
	/// One connected termbase (returned by IServerConnector.Create and Connect).
	/// </summary>
	public partial interface ITermbaseConnector
	{
		int ConnectedUser { get; }
		string Name { get; }
		bool IsReadOnly();
		void Reorganize();
		ICatalogServerConnector GetCatalog();
		string Statistics { get; }
		int GetEntryCount();
		int GetTermCount(string index);
		string Definition { get; }
		void ChangeNameAndDefinition(string name, string description);
		void UpdateDefinition(string schema);
		bool CanDeleteEntry();
		bool CanChangeEntryClass();
		int GetConceptRead();
		int GetConceptWrite();
		string GetLanguages();
		string LanguagesRead { get; }
		string LanguagesWrite { get; }
		string GetEntryClassesUnknown();
		string GetTermbaseEntryClasses();
		string GetDefaultEntryClass(ref int id);
	}

	internal partial class TermbaseConnectorClass : ITermbaseConnector
	{
		private XmlDocument data;
		private string name;
		private DateTime loaded;
		/// <summary>The connected user's id and name.</summary>
		internal int User;
		internal string UserName;
		internal mtPriviledge Priviledge;

		internal TermbaseConnectorClass(string name, int user, string userName, mtPriviledge priviledge)
		{
			this.name = name;
			User = user;
			UserName = userName;
			Priviledge = priviledge;
		}

		/// <summary>
		/// The loaded termbase document (see Store.cs); read again when another connector has
		/// stored it since.
		/// </summary>
		internal XmlDocument Data
		{
			get
			{
				DateTime written = File.GetLastWriteTimeUtc(TermbaseStore.FileOf(name));
				if (data == null || written != loaded)
				{
					data = TermbaseStore.Load(name);
					if (data == null)
						throw new COMException("There is no termbase named '" + name + "'.");
					loaded = written;
				}
				return data;
			}
		}

		/// <summary>Stores Data.</summary>
		internal void Save()
		{
			CheckWritable();
			Store();
		}

		private void Store()
		{
			TermbaseStore.Save(data);
			loaded = File.GetLastWriteTimeUtc(TermbaseStore.FileOf(name));
		}

		private void CheckWritable()
		{
			if (IsReadOnly())
				throw new COMException("The termbase is read-only.");
		}

		/// <summary>
		/// The termbase definition (the .xdt's Output element): the catalog's definition once it is
		/// put there, else the schema the termbase was created with when that is a whole definition.
		/// </summary>
		internal XmlElement DefinitionObject()
		{
			XmlElement definition = (XmlElement)Data.DocumentElement["definition"].SelectSingleNode("*[Object]");
			if (definition != null)
				return definition;
			XmlDocument schema = new XmlDocument();
			schema.LoadXml(Definition);
			return schema.DocumentElement["Object"] != null ? schema.DocumentElement : null;
		}

		public int ConnectedUser
		{
			get { return User; }
		}

		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// A termbase whose file may not be written is read-only.
		/// </summary>
		public bool IsReadOnly()
		{
			return (File.GetAttributes(TermbaseStore.FileOf(Name)) & FileAttributes.ReadOnly) != 0;
		}

		/// <summary>
		/// Compacts the stored file: the document is written again without its whitespace.
		/// </summary>
		public void Reorganize()
		{
			Data.LoadXml(Data.OuterXml);
			Save();
		}

		public ICatalogServerConnector GetCatalog()
		{
			return new CatalogServerConnectorClass(this);
		}

		public string Statistics
		{
			get
			{
				XmlDocument statistics = new XmlDocument();
				statistics.LoadXml("<statistics><description/><termbaseSize/><creationDate/></statistics>");
				statistics.DocumentElement["description"].InnerText = Data.DocumentElement.GetAttribute("description");
				long size = new FileInfo(TermbaseStore.FileOf(Name)).Length;
				statistics.DocumentElement["termbaseSize"].InnerText = ((size + 1023) / 1024).ToString() + " KB";
				statistics.DocumentElement["creationDate"].InnerText = Data.DocumentElement.GetAttribute("created");
				return statistics.OuterXml;
			}
		}

		public int GetEntryCount()
		{
			return Data.DocumentElement.SelectNodes("entries/entry").Count;
		}

		/// <summary>
		/// The terms of the index (languageGrp/language/@type) in all entries.
		/// </summary>
		public int GetTermCount(string index)
		{
			int count = 0;
			foreach (XmlElement language in Data.DocumentElement.SelectNodes("entries/entry/conceptGrp/languageGrp/language"))
			{
				if (language.GetAttribute("type") == index)
					count += language.ParentNode.SelectNodes("termGrp/term").Count;
			}
			return count;
		}

		/// <summary>
		/// The schema the termbase was created with.
		/// </summary>
		public string Definition
		{
			get { return Data.DocumentElement["schema"].InnerText; }
		}

		/// <summary>
		/// Renames the termbase (when the name is another termbase's, that fails) and sets its
		/// description.
		/// </summary>
		public void ChangeNameAndDefinition(string name, string description)
		{
			CheckWritable();
			if (description != null)
				Data.DocumentElement.SetAttribute("description", description);
			string oldName = this.name;
			if (name != null && name != "" && name != oldName)
			{
				if (TermbaseStore.Load(name) != null)
					throw new COMException("A termbase named '" + name + "' already exists.");
				Data.DocumentElement.SetAttribute("name", name);
				this.name = name;
			}
			Store();
			if (this.name != oldName)
				TermbaseStore.Delete(oldName);
		}

		public void UpdateDefinition(string schema)
		{
			Data.DocumentElement["schema"].InnerText = schema;
			Save();
		}

		public bool CanDeleteEntry()
		{
			return !IsReadOnly();
		}

		public bool CanChangeEntryClass()
		{
			return Priviledge == mtPriviledge.mtSuper;
		}

		public int GetConceptRead()
		{
			return 1;
		}

		public int GetConceptWrite()
		{
			return IsReadOnly() ? 0 : 1;
		}

		/// <summary>
		/// The definition's indexes (its Languages: ItemLocale, ItemText pairs) as
		/// root/ListValue[@locale]/TextChild.
		/// </summary>
		public string GetLanguages()
		{
			XmlDocument languages = new XmlDocument();
			languages.LoadXml("<languages/>");
			foreach (XmlElement text in IndexNodes())
			{
				XmlElement value = languages.CreateElement("ListValue");
				value.SetAttribute("locale", MtCommon.MtCommonClass.LocaleOf(text));
				value.AppendChild(languages.CreateElement("TextChild")).InnerText = text.InnerText;
				languages.DocumentElement.AppendChild(value);
			}
			return languages.OuterXml;
		}

		/// <summary>
		/// Every index may be read.
		/// </summary>
		public string LanguagesRead
		{
			get { return IndexList(true); }
		}

		/// <summary>
		/// Every index may be written unless the termbase is read-only.
		/// </summary>
		public string LanguagesWrite
		{
			get { return IndexList(!IsReadOnly()); }
		}

		/// <summary>
		/// root/entryClass[@id] with name, read and write; normal users may read them, super users
		/// write them too.
		/// </summary>
		public string GetEntryClassesUnknown()
		{
			XmlDocument classes = new XmlDocument();
			classes.LoadXml("<entryClasses/>");
			foreach (XmlElement stored in Data.DocumentElement.SelectNodes("entryClasses/entryClass"))
			{
				XmlElement entryClass = classes.CreateElement("entryClass");
				entryClass.SetAttribute("id", stored.GetAttribute("id"));
				entryClass.AppendChild(classes.CreateElement("name")).InnerText = stored.GetAttribute("name");
				entryClass.AppendChild(classes.CreateElement("read")).InnerText = "1";
				entryClass.AppendChild(classes.CreateElement("write")).InnerText = GetConceptWrite() == 1 && Priviledge == mtPriviledge.mtSuper ? "1" : "0";
				classes.DocumentElement.AppendChild(entryClass);
			}
			return classes.OuterXml;
		}

		/// <summary>
		/// root/ec with name and id.
		/// </summary>
		public string GetTermbaseEntryClasses()
		{
			XmlDocument classes = new XmlDocument();
			classes.LoadXml("<entryClasses/>");
			foreach (XmlElement stored in Data.DocumentElement.SelectNodes("entryClasses/entryClass"))
			{
				XmlElement ec = classes.CreateElement("ec");
				ec.AppendChild(classes.CreateElement("name")).InnerText = stored.GetAttribute("name");
				ec.AppendChild(classes.CreateElement("id")).InnerText = stored.GetAttribute("id");
				classes.DocumentElement.AppendChild(ec);
			}
			return classes.OuterXml;
		}

		/// <summary>
		/// The default entry class's name ("" when there is none) and id.
		/// </summary>
		public string GetDefaultEntryClass(ref int id)
		{
			XmlElement classes = Data.DocumentElement["entryClasses"];
			XmlElement entryClass = classes == null ? null : (XmlElement)classes.SelectSingleNode("entryClass[@id = '" + classes.GetAttribute("default") + "']");
			if (entryClass == null)
				return "";
			id = int.Parse(entryClass.GetAttribute("id"));
			return entryClass.GetAttribute("name");
		}

		/// <summary>
		/// The ItemText elements of the definition's Languages.
		/// </summary>
		private XmlNodeList IndexNodes()
		{
			XmlElement definition = DefinitionObject();
			return definition == null ? new XmlDocument().ChildNodes : definition.SelectNodes("Object/Languages/ItemText");
		}

		private string IndexList(bool granted)
		{
			XmlDocument list = new XmlDocument();
			list.LoadXml("<indexes/>");
			if (granted)
			{
				foreach (XmlElement text in IndexNodes())
					list.DocumentElement.AppendChild(list.CreateElement("index")).AppendChild(list.CreateElement("name")).InnerText = text.InnerText;
			}
			return list.OuterXml;
		}
	}
}
