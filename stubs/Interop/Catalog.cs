// Stand-in for the terminology server's COM interop (Drarovex.Interop.*), which cannot be had
// here: a termbase's catalog of stored objects (filters, layouts, input models, import and export
// definitions). The termbase definition's part of the catalog is in CatalogDefinition.cs.

using System;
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
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public void AddSystemObject(string name, string xml, int type)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public int AddObjForUser(int user, int owner, string name, int type, string description)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public void UpdateForUser(int user, int objectId, int owner, string name, string description)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public void RemoveObj(int user, int objectId)
		{
			throw new NotImplementedException(); // TODO(issue 7)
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
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public ICatalogObjects GetStyleSheets(int user)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public ICatalogObjects GetInputModels(int user)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public ICatalogObjects GetExportDefinitions(int user)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public ICatalogObjects GetImportDefinitions(int user)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}
	}

	internal class CatalogObjectsClass : ICatalogObjects
	{
		public int Count
		{
			get { throw new NotImplementedException(); } // TODO(issue 7)
		}

		public ICatalogObject GetAt(int index)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public ICatalogObject GetByName(string name)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}
	}

	internal class CatalogObjectClass : ICatalogObject
	{
		public int ID
		{
			get { throw new NotImplementedException(); } // TODO(issue 7)
		}

		public string Name
		{
			get { throw new NotImplementedException(); } // TODO(issue 7)
		}

		public string Description
		{
			get { throw new NotImplementedException(); } // TODO(issue 7)
		}

		public int ReadWrite
		{
			get { throw new NotImplementedException(); } // TODO(issue 7)
		}

		public string XMLDescription
		{
			get { throw new NotImplementedException(); } // TODO(issue 7)
			set { throw new NotImplementedException(); } // TODO(issue 7)
		}
	}
}
