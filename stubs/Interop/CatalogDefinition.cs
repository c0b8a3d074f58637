// Stand-in for the terminology server's COM interop (Drarovex.Interop.*), which cannot be had
// here: the termbase definition kept in a termbase's catalog (object id -2), stored as the
// <definition> of the termbase document (Store.cs). The rest of the catalog is in Catalog.cs.

using System;
using System.Xml;

namespace Drarovex.Interop.MtServerConnector
{
	internal partial class CatalogServerConnectorClass
	{
		/// <summary>The termbase whose catalog this is.</summary>
		internal TermbaseConnectorClass Termbase;

		internal CatalogServerConnectorClass(TermbaseConnectorClass termbase)
		{
			Termbase = termbase;
		}

		/// <summary>
		/// PutObjectXMLRepresentation with object id -2: the whole definition document.
		/// </summary>
		private void PutDefinition(int user, string xml)
		{
			Drarovex.Interop.MtCatalog.MTCatalogClass.StoreDefinition(Termbase, xml);
		}
	}
}

namespace Drarovex.Interop.MtCatalog
{
	using Drarovex.Interop.MtServerConnector;

	public partial class MTCatalogClass
	{
		/// <summary>
		/// The definition document (the .xdt shape: root/Object/Tree and root/Object/TerminologyFields).
		/// </summary>
		public string GetTBDefinition()
		{
			XmlElement definition = ((TermbaseConnectorClass)termbaseConnector).DefinitionObject();
			return definition == null ? "<Output/>" : definition.OuterXml;
		}

		public void SetTBDefinition(string definition)
		{
			StoreDefinition((TermbaseConnectorClass)termbaseConnector, definition);
		}

		internal static void StoreDefinition(TermbaseConnectorClass termbase, string xml)
		{
			XmlDocument definition = new XmlDocument();
			definition.LoadXml(xml);
			XmlElement stored = termbase.Data.DocumentElement["definition"];
			if (stored == null)
				stored = (XmlElement)termbase.Data.DocumentElement.AppendChild(termbase.Data.CreateElement("definition"));
			stored.RemoveAll();
			stored.AppendChild(termbase.Data.ImportNode(definition.DocumentElement, true));
			termbase.Save();
		}
	}
}
