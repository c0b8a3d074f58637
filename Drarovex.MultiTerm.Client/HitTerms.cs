/*
 * Collects HitTerm objects parsed from server result XML and serves them by index or by
 * enumeration. Several AddHits calls append, so hits from several termbases end up in one list.
 * The class is also its own comparer. Sort must be set before SortResult, which then orders all
 * collected hits at once.
 */
using System;
using System.Xml;
using System.Collections;

namespace Drarovex.MultiTerm.Client
{
	/// <summary>
	/// Summary description for HitTerms.
	/// </summary>
	public class HitTerms : System.Collections.IEnumerable, IComparer
	{
		private ArrayList hits;
		private SearchSort sort;

		internal HitTerms()
		{
			hits = new ArrayList();
		}
		
		internal void AddHits(XmlDocument xmlHits, Termbase termbase)
		{
			// Tries "hits/hit" first and falls back to "index/homographs/hit" only when the first
			// path matches nothing.
			XmlNodeList nodeList = xmlHits.DocumentElement.SelectNodes("hits/hit");
			if (nodeList.Count==0)
				nodeList = xmlHits.DocumentElement.SelectNodes("index/homographs/hit");
			
			// Load the Hits
			for (int i=0; i<nodeList.Count; i++)
			{
				XmlElement hit = (XmlElement) nodeList[i];
				XmlElement score = hit["score"];
				// A hit without a score element gets 0. Missing concept or term elements throw
				// NullReferenceException, and non-numeric concept or score text makes Int32.Parse
				// throw FormatException.
				hits.Add(new HitTerm(hit["concept"].InnerText, hit["term"].InnerText, score != null ? System.Int32.Parse(hit["score"].InnerText) : 0, termbase));
			}
		}

		// Used only when doing a validation event
		internal void AddHitsEx(XmlDocument xmlHits, Termbase termbase)
		{
			XmlNodeList nodeList = xmlHits.DocumentElement.SelectNodes("hits/cid");
			// Load the Hits
			for (int i=0; i<nodeList.Count; i++)
			{
				XmlElement hit = (XmlElement) nodeList[i];
				// Each cid element's text becomes both the concept id and the displayed term.
				hits.Add(new HitTerm(hit.InnerText, termbase));
			}
		}

		public IEnumerator GetEnumerator()
		{
			return hits.GetEnumerator();
		}

		public int Compare(object hit1, object hit2)
		{
			string hit1string;
			string hit2string;

			// For example, descending with hit1 = 80 and hit2 = 95 returns 95.CompareTo(80) = 1,
			// so 95 sorts first.
			if (sort.Type == SearchSortType.ByScore)
			{
				int hit1score = ((HitTerm) hit1).Score;
				int hit2score = ((HitTerm) hit2).Score;
				if (sort.Direction == SortDirection.Ascedent)
					return hit1score.CompareTo(hit2score);
				else
					return hit2score.CompareTo(hit1score);
			}
			else
			{
				// Every type other than ByScore, including ByTermbaseName, falls through to a
				// culture-sensitive comparison of the term strings.
				hit1string = ((HitTerm) hit1).Term;
				hit2string = ((HitTerm) hit2).Term;
			}
			if (sort.Direction == SortDirection.Ascedent)
				return hit1string.CompareTo(hit2string);
			else
				return hit2string.CompareTo(hit1string);
		}

		internal void SortResult()
		{
			// With None, hits keep their arrival order. Otherwise ArrayList.Sort is not stable, so
			// equal keys may swap places.
			if (sort.Type != SearchSortType.None)
				hits.Sort(this);
		}

		// Properties

		public int Count		{ get { return hits.Count; } }

		public HitTerm this[int index] { get { return (HitTerm) hits[index]; } }

		internal SearchSort Sort { get { return sort; } set { sort=value; } }
	}
}
