// Stand-in for the terminology server's COM interop (Drarovex.Interop.*), which cannot be had
// here: the entry, search and browse members of a connected termbase (the rest of
// ITermbaseConnector is in Termbase.cs).

using System;

namespace Drarovex.Interop.MtServerConnector
{
	// Entry, search and browse members; see Termbase.cs for the rest.
	public partial interface ITermbaseConnector
	{
		int GetNextConceptID();
		void AddConcept(string entry, bool flag);
		void IncompleteEntry(string entry, bool flag);
		string GetConcept(int id, bool flag1, bool flag2);
		void UpdateConcept(int id, string entry, string lockCookie);
		void DeleteConcept(int id);
		bool IsConceptComplete(int id);
		string LockConcept(int id, bool flag);
		void UnlockConcept(int id, string lockCookie);
		string GetLockInfo(int id);
		bool ConceptFilterMatch(string entry, int filterId, string sourceIndex, string targetIndex);
		string GetConceptIDsEx(int afterId, int maxCount);
		string Search(string index, string expression, int options, int maxHits, string sourceIndex, string targetIndex, ref int found, ref string lastTerm, ref int lastId);
		string SearchNext(string expression, string lastTerm, int lastId, string index, int maxHits, string sourceIndex, string targetIndex, ref string newLastTerm, ref int newLastId);
		string SearchPrevious(string expression, string lastTerm, int lastId, string index, int maxHits, string sourceIndex, string targetIndex, ref string newLastTerm, ref int newLastId);
		string GetHomonyms(string index, string sourceIndex, string targetIndex);
		string ValidationSearch(string expression, int options);
		string Browse(string index, string startTerm, mtBrowseDirection direction, int maxHits);
		string BrowseUnique(string index, string afterTerm, int maxHits);
	}

	internal partial class TermbaseConnectorClass : ITermbaseConnector
	{
		public int GetNextConceptID()
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public void AddConcept(string entry, bool flag)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public void IncompleteEntry(string entry, bool flag)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public string GetConcept(int id, bool flag1, bool flag2)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public void UpdateConcept(int id, string entry, string lockCookie)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public void DeleteConcept(int id)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public bool IsConceptComplete(int id)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public string LockConcept(int id, bool flag)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public void UnlockConcept(int id, string lockCookie)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public string GetLockInfo(int id)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public bool ConceptFilterMatch(string entry, int filterId, string sourceIndex, string targetIndex)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public string GetConceptIDsEx(int afterId, int maxCount)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public string Search(string index, string expression, int options, int maxHits, string sourceIndex, string targetIndex, ref int found, ref string lastTerm, ref int lastId)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public string SearchNext(string expression, string lastTerm, int lastId, string index, int maxHits, string sourceIndex, string targetIndex, ref string newLastTerm, ref int newLastId)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public string SearchPrevious(string expression, string lastTerm, int lastId, string index, int maxHits, string sourceIndex, string targetIndex, ref string newLastTerm, ref int newLastId)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public string GetHomonyms(string index, string sourceIndex, string targetIndex)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public string ValidationSearch(string expression, int options)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public string Browse(string index, string startTerm, mtBrowseDirection direction, int maxHits)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public string BrowseUnique(string index, string afterTerm, int maxHits)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}
	}
}
