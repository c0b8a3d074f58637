// Stand-in for the terminology server's COM interop (Drarovex.Interop.*), which cannot be had
// here: the entry, search and browse members of a connected termbase (the rest of
// ITermbaseConnector is in Termbase.cs).

using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml;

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

	/// <summary>
	/// Entries are kept in the termbase document as <entries next="n"><entry id="" complete=""
	/// [lockCookie="" lockUser="" lockTime=""]>conceptGrp</entry></entries>. Terms sort by their
	/// text with case ignored, then by their exact text, then by entry id; searches and browsing
	/// list (term, entry) pairs of one index in that order, fuzzy hits by score first.
	/// </summary>
	internal partial class TermbaseConnectorClass : ITermbaseConnector
	{
		/// <summary>The options of the last Search, which SearchNext and SearchPrevious go on with.</summary>
		private int searchOptions;

		/// <summary>Reserves the id.</summary>
		public int GetNextConceptID()
		{
			XmlElement entries = Data.DocumentElement["entries"];
			int id = int.Parse(entries.GetAttribute("next"));
			entries.SetAttribute("next", (id + 1).ToString());
			Save();
			return id;
		}

		public void AddConcept(string entry, bool flag)
		{
			Store(MtCommon.MtCommonClass.Load(entry), true);
		}

		public void IncompleteEntry(string entry, bool flag)
		{
			Store(MtCommon.MtCommonClass.Load(entry), false);
		}

		public string GetConcept(int id, bool flag1, bool flag2)
		{
			return EntryOf(id)["conceptGrp"].OuterXml;
		}

		/// <summary>
		/// A locked entry is updated only with its lock cookie; completeness is checked again.
		/// </summary>
		public void UpdateConcept(int id, string entry, string lockCookie)
		{
			XmlElement stored = EntryOf(id);
			if (stored.HasAttribute("lockCookie") && stored.GetAttribute("lockCookie") != lockCookie)
				throw new COMException("The entry is locked by " + stored.GetAttribute("lockUser") + ".");
			XmlElement concept = (XmlElement)Data.ImportNode(MtCommon.MtCommonClass.Load(entry), true);
			int code = Validate(concept);
			Fill(concept, id, true);
			stored.ReplaceChild(concept, stored["conceptGrp"]);
			stored.SetAttribute("complete", code == 0 ? "true" : "false");
			Save();
		}

		public void DeleteConcept(int id)
		{
			XmlElement stored = EntryOf(id);
			if (stored.HasAttribute("lockUser") && stored.GetAttribute("lockUser") != UserName)
				throw new COMException("The entry is locked by " + stored.GetAttribute("lockUser") + ".");
			stored.ParentNode.RemoveChild(stored);
			Save();
		}

		public bool IsConceptComplete(int id)
		{
			return EntryOf(id).GetAttribute("complete") != "false";
		}

		/// <summary>
		/// The cookie that unlocks and updates the entry; the user who holds the lock gets his
		/// cookie again, any other user fails.
		/// </summary>
		public string LockConcept(int id, bool flag)
		{
			XmlElement stored = EntryOf(id);
			if (stored.HasAttribute("lockUser"))
			{
				if (stored.GetAttribute("lockUser") != UserName)
					throw new COMException("The entry is locked by " + stored.GetAttribute("lockUser") + ".");
				return stored.GetAttribute("lockCookie");
			}
			stored.SetAttribute("lockCookie", Guid.NewGuid().ToString());
			stored.SetAttribute("lockUser", UserName);
			stored.SetAttribute("lockTime", DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'"));
			Save();
			return stored.GetAttribute("lockCookie");
		}

		public void UnlockConcept(int id, string lockCookie)
		{
			XmlElement stored = EntryOf(id);
			if (!stored.HasAttribute("lockCookie"))
				return;
			if (stored.GetAttribute("lockCookie") != lockCookie)
				throw new COMException("The entry is locked by " + stored.GetAttribute("lockUser") + ".");
			stored.RemoveAttribute("lockCookie");
			stored.RemoveAttribute("lockUser");
			stored.RemoveAttribute("lockTime");
			Save();
		}

		public string GetLockInfo(int id)
		{
			XmlElement stored = EntryOf(id);
			if (!stored.HasAttribute("lockUser"))
				return null;
			XmlDocument info = new XmlDocument();
			info.LoadXml("<lockInfo><who/><when/></lockInfo>");
			info.DocumentElement["who"].InnerText = stored.GetAttribute("lockUser");
			info.DocumentElement["when"].InnerText = stored.GetAttribute("lockTime");
			return info.OuterXml;
		}

		public bool ConceptFilterMatch(string entry, int filterId, string sourceIndex, string targetIndex)
		{
			XmlElement filter = CatalogServerConnectorClass.ObjectOf(Data, filterId);
			if (filter.GetAttribute("type") != "1")
				throw new COMException("Object " + filterId + " is not a filter.");
			return MtCommon.MtCommonClass.FilterMatch(MtCommon.MtCommonClass.Load(entry), filter.InnerText, sourceIndex, targetIndex);
		}

		public string GetConceptIDsEx(int afterId, int maxCount)
		{
			ArrayList ids = new ArrayList();
			foreach (XmlElement stored in Data.DocumentElement.SelectNodes("entries/entry"))
				if (int.Parse(stored.GetAttribute("id")) > afterId)
					ids.Add(int.Parse(stored.GetAttribute("id")));
			ids.Sort();
			XmlDocument result = new XmlDocument();
			result.LoadXml("<cids/>");
			for (int i = 0; i < ids.Count && i < maxCount; i++)
				result.DocumentElement.AppendChild(result.CreateElement("cid")).InnerText = ids[i].ToString();
			return result.OuterXml;
		}

		/// <summary>
		/// expression matches the start of a term ('*' and '?' are wildcards); options 1 asks for
		/// the whole term (exact), and a leading '#' for a fuzzy search (hits scoring 50 or more
		/// of 100). found is the number of hits; lastTerm and lastId are the last hit returned.
		/// </summary>
		public string Search(string index, string expression, int options, int maxHits, string sourceIndex, string targetIndex, ref int found, ref string lastTerm, ref int lastId)
		{
			searchOptions = options;
			ArrayList hits = Matches(index, expression);
			found = hits.Count;
			lastTerm = "";
			lastId = 0;
			return Page(hits, 0, maxHits, ref lastTerm, ref lastId, expression.StartsWith("#"));
		}

		/// <summary>
		/// The hits after the cursor.
		/// </summary>
		public string SearchNext(string expression, string lastTerm, int lastId, string index, int maxHits, string sourceIndex, string targetIndex, ref string newLastTerm, ref int newLastId)
		{
			ArrayList hits = Matches(index, expression);
			newLastTerm = lastTerm;
			newLastId = lastId;
			return Page(hits, Position(hits, expression, lastTerm, lastId), maxHits, ref newLastTerm, ref newLastId, expression.StartsWith("#"));
		}

		/// <summary>
		/// The page (of maxHits hits, counted from the first hit) before the one that holds the
		/// cursor; none when the cursor is on the first page.
		/// </summary>
		public string SearchPrevious(string expression, string lastTerm, int lastId, string index, int maxHits, string sourceIndex, string targetIndex, ref string newLastTerm, ref int newLastId)
		{
			ArrayList hits = Matches(index, expression);
			int page = (Position(hits, expression, lastTerm, lastId) - 1) / Max(maxHits);
			newLastTerm = lastTerm;
			newLastId = lastId;
			if (page == 0)
				return HitList(new ArrayList(), false);
			return Page(hits, (page - 1) * Max(maxHits), maxHits, ref newLastTerm, ref newLastId, expression.StartsWith("#"));
		}

		/// <summary>
		/// The terms of the index that are in more than one entry.
		/// </summary>
		public string GetHomonyms(string index, string sourceIndex, string targetIndex)
		{
			ArrayList terms = Terms(index);
			ArrayList hits = new ArrayList();
			foreach (Hit hit in terms)
			{
				foreach (Hit other in terms)
				{
					if (other.Id != hit.Id && String.Compare(other.Term, hit.Term, StringComparison.InvariantCultureIgnoreCase) == 0)
					{
						hits.Add(hit);
						break;
					}
				}
			}
			return HitList(hits, false);
		}

		/// <summary>
		/// The incomplete entries.
		/// </summary>
		public string ValidationSearch(string expression, int options)
		{
			XmlDocument result = new XmlDocument();
			result.LoadXml("<hitlist><hits/></hitlist>");
			foreach (XmlElement stored in Data.DocumentElement.SelectNodes("entries/entry[@complete = 'false']"))
				result.DocumentElement["hits"].AppendChild(result.CreateElement("cid")).InnerText = stored.GetAttribute("id");
			return result.OuterXml;
		}

		/// <summary>
		/// Down: the terms from startTerm on; up: the terms before it, in their order. maxHits 0
		/// or less lists them all.
		/// </summary>
		public string Browse(string index, string startTerm, mtBrowseDirection direction, int maxHits)
		{
			ArrayList hits = new ArrayList();
			foreach (Hit hit in Terms(index))
				if ((CompareTerms(hit.Term, startTerm) >= 0) == (direction == mtBrowseDirection.mtBrowseDown))
					hits.Add(hit);
			if (direction == mtBrowseDirection.mtBrowseUp && hits.Count > Max(maxHits))
				hits.RemoveRange(0, hits.Count - Max(maxHits));
			else if (hits.Count > Max(maxHits))
				hits.RemoveRange(Max(maxHits), hits.Count - Max(maxHits));
			return HitList(hits, false);
		}

		/// <summary>
		/// The terms strictly after afterTerm: maxHits of them, and the other entries of the last
		/// term, so that the next call from that term misses none.
		/// </summary>
		public string BrowseUnique(string index, string afterTerm, int maxHits)
		{
			ArrayList hits = new ArrayList();
			foreach (Hit hit in Terms(index))
				if (CompareTerms(hit.Term, afterTerm) > 0 && (hits.Count < Max(maxHits) || ((Hit)hits[hits.Count - 1]).Term == hit.Term))
					hits.Add(hit);
			return HitList(hits, false);
		}

		/// <summary>
		/// Adds an entry with the next id, as an import does (Store moves the next id on).
		/// </summary>
		internal void Import(XmlElement concept)
		{
			int code = Validate(concept);
			XmlElement id = concept["concept"];
			if (id == null)
				id = (XmlElement)concept.InsertBefore(concept.OwnerDocument.CreateElement("concept"), concept.FirstChild);
			id.InnerText = Data.DocumentElement["entries"].GetAttribute("next");
			Store(concept, code == 0);
		}

		/// <summary>
		/// The validation's error code; errors other than 2 (incomplete) fail.
		/// </summary>
		private int Validate(XmlElement concept)
		{
			string description;
			int code = MtCommon.MtCommonClass.Check(concept, Indexes(), out description);
			if (code != 0 && code != 2)
				throw new COMException(description);
			return code;
		}

		/// <summary>
		/// The stored entries, by id.
		/// </summary>
		internal ArrayList Concepts()
		{
			ArrayList concepts = new ArrayList();
			XmlDocument ids = new XmlDocument();
			ids.LoadXml(GetConceptIDsEx(0, int.MaxValue));
			foreach (XmlElement cid in ids.DocumentElement.SelectNodes("cid"))
				concepts.Add(EntryOf(int.Parse(cid.InnerText))["conceptGrp"]);
			return concepts;
		}

		private void Store(XmlElement concept, bool complete)
		{
			XmlElement entries = Data.DocumentElement["entries"];
			if (concept["concept"] == null)
				throw new COMException("The entry has no concept id.");
			int id = int.Parse(concept["concept"].InnerText);
			if (entries.SelectSingleNode("entry[@id = '" + id + "']") != null)
				throw new COMException("There is already an entry " + id + ".");
			XmlElement stored = Data.CreateElement("entry");
			stored.SetAttribute("id", id.ToString());
			stored.SetAttribute("complete", complete ? "true" : "false");
			XmlElement copy = (XmlElement)stored.AppendChild(Data.ImportNode(concept, true));
			Fill(copy, id, false);
			entries.AppendChild(stored);
			if (id >= int.Parse(entries.GetAttribute("next")))
				entries.SetAttribute("next", (id + 1).ToString());
			Save();
		}

		/// <summary>
		/// Sets the id and fills in the history the client leaves to the server (__USER__,
		/// __DATE__); an update also stamps the entry's modification.
		/// </summary>
		private void Fill(XmlElement concept, int id, bool update)
		{
			if (concept["concept"] == null)
				concept.InsertBefore(concept.OwnerDocument.CreateElement("concept"), concept.FirstChild);
			concept["concept"].InnerText = id.ToString();
			string now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
			foreach (XmlElement transacGrp in concept.SelectNodes(".//transacGrp"))
			{
				bool stamp = update && transacGrp.ParentNode == concept && transacGrp.SelectSingleNode("transac[@type = 'modification']") != null;
				foreach (XmlElement transac in transacGrp.SelectNodes("transac"))
					if (stamp || transac.InnerText == "__USER__")
						transac.InnerText = UserName;
				foreach (XmlElement date in transacGrp.SelectNodes("date"))
					if (stamp || date.InnerText == "__DATE__")
						date.InnerText = now;
			}
		}

		private XmlElement EntryOf(int id)
		{
			XmlElement stored = (XmlElement)Data.DocumentElement.SelectSingleNode("entries/entry[@id = '" + id + "']");
			if (stored == null)
				throw new COMException("There is no entry " + id + ".");
			return stored;
		}

		internal ArrayList Indexes()
		{
			ArrayList indexes = new ArrayList();
			foreach (XmlElement text in IndexNodes())
				indexes.Add(text.InnerText);
			return indexes;
		}

		private class Hit : IComparable
		{
			internal string Term;
			internal int Id;
			internal int Score;

			internal Hit(string term, int id, int score)
			{
				Term = term;
				Id = id;
				Score = score;
			}

			public int CompareTo(object other)
			{
				Hit hit = (Hit)other;
				int order = hit.Score.CompareTo(Score);
				if (order == 0)
					order = CompareTerms(Term, hit.Term);
				return order != 0 ? order : Id.CompareTo(hit.Id);
			}
		}

		private static int CompareTerms(string term1, string term2)
		{
			int order = String.Compare(term1, term2, StringComparison.InvariantCultureIgnoreCase);
			return order != 0 ? order : String.CompareOrdinal(term1, term2);
		}

		private static int Max(int maxHits)
		{
			return maxHits > 0 ? maxHits : int.MaxValue;
		}

		/// <summary>
		/// The (term, entry) pairs of the index, in order.
		/// </summary>
		private ArrayList Terms(string index)
		{
			ArrayList terms = new ArrayList();
			foreach (XmlElement language in Data.DocumentElement.SelectNodes("entries/entry/conceptGrp/languageGrp/language"))
			{
				if (language.GetAttribute("type") != index)
					continue;
				int id = int.Parse(language.SelectSingleNode("../../concept").InnerText);
				foreach (XmlElement term in language.SelectNodes("../termGrp/term[normalize-space() != '']"))
				{
					Hit hit = new Hit(term.InnerText, id, 0);
					int position = terms.BinarySearch(hit);
					if (position < 0)
						terms.Insert(~position, hit);
				}
			}
			return terms;
		}

		private ArrayList Matches(string index, string expression)
		{
			bool fuzzy = expression.StartsWith("#");
			string text = fuzzy ? expression.Substring(1) : expression;
			Regex pattern = new Regex("^" + Regex.Escape(text).Replace(@"\*", ".*").Replace(@"\?", ".") + (searchOptions == 1 ? "$" : ""), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
			ArrayList hits = new ArrayList();
			foreach (Hit hit in Terms(index))
			{
				hit.Score = fuzzy ? Score(text, hit.Term) : 0;
				if (fuzzy ? hit.Score >= 50 : pattern.IsMatch(hit.Term))
					hits.Add(hit);
			}
			hits.Sort();
			return hits;
		}

		/// <summary>
		/// 100 less the edit distance in percent of the longer text, case ignored.
		/// </summary>
		private static int Score(string text, string term)
		{
			string a = text.ToLowerInvariant(), b = term.ToLowerInvariant();
			int[,] distance = new int[a.Length + 1, b.Length + 1];
			for (int i = 0; i <= a.Length; i++)
				for (int j = 0; j <= b.Length; j++)
					distance[i, j] = i == 0 || j == 0 ? i + j : Math.Min(Math.Min(distance[i - 1, j] + 1, distance[i, j - 1] + 1), distance[i - 1, j - 1] + (a[i - 1] == b[j - 1] ? 0 : 1));
			int longer = Math.Max(a.Length, b.Length);
			return longer == 0 ? 100 : 100 * (longer - distance[a.Length, b.Length]) / longer;
		}

		/// <summary>
		/// How many hits come up to the cursor, the cursor's hit included.
		/// </summary>
		private static int Position(ArrayList hits, string expression, string lastTerm, int lastId)
		{
			Hit cursor = new Hit(lastTerm, lastId, expression.StartsWith("#") ? Score(expression.Substring(1), lastTerm) : 0);
			int position = 0;
			while (position < hits.Count && ((Hit)hits[position]).CompareTo(cursor) <= 0)
				position++;
			return position;
		}

		/// <summary>
		/// maxHits hits from start on, moving the cursor to the last of them.
		/// </summary>
		private static string Page(ArrayList hits, int start, int maxHits, ref string lastTerm, ref int lastId, bool score)
		{
			ArrayList page = hits.GetRange(Math.Min(start, hits.Count), Math.Min(Math.Max(hits.Count - start, 0), Max(maxHits)));
			if (page.Count > 0)
			{
				lastTerm = ((Hit)page[page.Count - 1]).Term;
				lastId = ((Hit)page[page.Count - 1]).Id;
			}
			return HitList(page, score);
		}

		private static string HitList(ArrayList hits, bool score)
		{
			XmlDocument result = new XmlDocument();
			result.LoadXml("<hitlist><hits/></hitlist>");
			foreach (Hit hit in hits)
			{
				XmlElement element = result.CreateElement("hit");
				element.AppendChild(result.CreateElement("concept")).InnerText = hit.Id.ToString();
				element.AppendChild(result.CreateElement("term")).InnerText = hit.Term;
				if (score)
					element.AppendChild(result.CreateElement("score")).InnerText = hit.Score.ToString();
				result.DocumentElement["hits"].AppendChild(element);
			}
			return result.OuterXml;
		}
	}
}
