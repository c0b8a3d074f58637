/*
 * Walks all entries of a termbase in pages of up to 100 concept ids, ordered either by id or by
 * the unique terms of an index. MoveNext advances within the current page and fetches the next
 * page when it is used up. CurrentEntry then loads the full entry for the current id. Paging
 * resumes from lastConceptId or lastTerm, and Reset returns these to their starting values.
 */
using System;
using System.Xml;

namespace Drarovex.MultiTerm.Client
{
	/// <summary>
	/// Summary description for EntriesIterator.
	/// </summary>
	public class EntriesIterator
	{
		private EntrySortType sort;
		private Entries entries;
		private TermbaseIndex index;

		private int[] conceptIds;
		private int currentPos;
		
		int startingConceptId;
		string startingTerm;
        int lastConceptId;
		string lastTerm;

		internal EntriesIterator(Entries entries)
		{
			this.sort = EntrySortType.ByEntryId;
			this.entries = entries;
			this.startingConceptId = 0;
			this.startingTerm = "";
			this.Reset();
		}

		/// <summary>
		/// Also clears the page, so the next MoveNext fetches from the start; setting Sort or Index
		/// does not reset the position by itself.
		/// </summary>
		public void Reset()
		{
			this.conceptIds = null;
			this.lastConceptId = startingConceptId;
			this.lastTerm = startingTerm;
			this.currentPos = -1;
		}

		/// <summary>
		/// Starting from -1, the first call moves to 0 and fetches a page. Reaching Length fetches
		/// again, and GetNextScope then sets the position back to 0.
		/// </summary>
		public bool MoveNext()
		{
			this.currentPos++;

			//if conceptIds is empty or I reached the end of conceptIds array then get the next scope
			if ((this.conceptIds == null) || (this.currentPos == this.conceptIds.Length))
			{
				if (!this.GetNextScope())
					return false;
			}

			return true;
		}

		/// <summary>
		/// Fetches the entry from the server on every read; it is valid only after MoveNext has
		/// returned true.
		/// </summary>
		public Entry CurrentEntry
		{
			get { return this.entries.GetEntry(this.conceptIds[this.currentPos]); }
		}

		public EntrySortType Sort
		{
			get { return this.sort; }
			set { this.sort = value; }
		}

		public TermbaseIndex Index
		{
			get { return this.index; }
			set { this.index = value; }
		}

		/// <summary>
		/// An empty page, or a Sort value matching neither branch, leaves conceptIds null and
		/// returns false, and the resume point falls back to its start.
		/// </summary>
		private bool GetNextScope()
		{
			this.conceptIds = null;

			//clean memory
			System.GC.Collect();

			if (this.sort == EntrySortType.ByEntryId)
			{
                //conceptIds have to bee get record by record
				string xmlCids = this.entries.Termbase.TermbaseConnector.GetConceptIDsEx(this.lastConceptId, 100);

				XmlDocument xmlResults = new XmlDocument();
				xmlResults.LoadXml(xmlCids);
				XmlNodeList cids = xmlResults.DocumentElement.SelectNodes("cid");

				if (cids.Count != 0)
				{
					this.conceptIds = new int[cids.Count];

					for (int i=0; i < cids.Count; i++)
						this.conceptIds[i] = int.Parse(cids[i].InnerText);
				}

                this.lastConceptId = (this.conceptIds != null) ? this.conceptIds[this.conceptIds.Length - 1] : this.startingConceptId;
			}

			if (this.sort == EntrySortType.ByTerm)
			{
				// With no index chosen, the termbase source index is stored here and kept for all
				// later pages.
				if (this.index == null)
					this.index = this.entries.Termbase.SourceIndex;

				// get 100 browse terms
				string xmlBrowseTerms = this.entries.Termbase.TermbaseConnector.BrowseUnique(this.index.Label, this.lastTerm, 100);

				XmlDocument xmlResults = new XmlDocument();
				xmlResults.LoadXml(xmlBrowseTerms);

				HitTerms hitTerms = new HitTerms();
				hitTerms.AddHits(xmlResults, this.entries.Termbase);

				// get array of conceptIds 
				if (hitTerms.Count != 0)
				{
					this.conceptIds = new int[hitTerms.Count];
					for (int i=0; i < hitTerms.Count; i++)
						this.conceptIds[i] = hitTerms[i].Id;
				}

				this.lastTerm = (this.conceptIds != null) ? hitTerms[hitTerms.Count - 1].Term : this.startingTerm;
			}

			this.currentPos = 0;

			return (this.conceptIds != null) ? true : false;
		}
	}
}
