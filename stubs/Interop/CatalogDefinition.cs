// Stand-in for the terminology server's COM interop (Drarovex.Interop.*), which cannot be had
// here: the termbase definition kept in a termbase's catalog (object id -2). The rest of the
// catalog is in Catalog.cs.

using System;

namespace Drarovex.Interop.MtServerConnector
{
	internal partial class CatalogServerConnectorClass
	{
		/// <summary>
		/// PutObjectXMLRepresentation with object id -2: the whole definition document.
		/// </summary>
		private void PutDefinition(int user, string xml)
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}
	}
}

namespace Drarovex.Interop.MtCatalog
{
	public partial class MTCatalogClass
	{
		/// <summary>
		/// The definition document (the .xdt shape: root/Object/Tree and root/Object/TerminologyFields).
		/// </summary>
		public string GetTBDefinition()
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public void SetTBDefinition(string definition)
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}
	}
}
