// Stand-in for the terminology server's COM interop (Drarovex.Interop.*), which cannot be had
// here: one connected termbase, its termbase-level members (information, definition,
// languages, entry classes). Its entry, search and browse members are in Entries.cs.

using System;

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
		public int ConnectedUser
		{
			get { throw new NotImplementedException(); } // TODO(issue 6)
		}

		public string Name
		{
			get { throw new NotImplementedException(); } // TODO(issue 6)
		}

		public bool IsReadOnly()
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public void Reorganize()
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public ICatalogServerConnector GetCatalog()
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public string Statistics
		{
			get { throw new NotImplementedException(); } // TODO(issue 6)
		}

		public int GetEntryCount()
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public int GetTermCount(string index)
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public string Definition
		{
			get { throw new NotImplementedException(); } // TODO(issue 6)
		}

		public void ChangeNameAndDefinition(string name, string description)
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public void UpdateDefinition(string schema)
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public bool CanDeleteEntry()
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public bool CanChangeEntryClass()
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public int GetConceptRead()
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public int GetConceptWrite()
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public string GetLanguages()
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public string LanguagesRead
		{
			get { throw new NotImplementedException(); } // TODO(issue 6)
		}

		public string LanguagesWrite
		{
			get { throw new NotImplementedException(); } // TODO(issue 6)
		}

		public string GetEntryClassesUnknown()
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public string GetTermbaseEntryClasses()
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public string GetDefaultEntryClass(ref int id)
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}
	}
}
