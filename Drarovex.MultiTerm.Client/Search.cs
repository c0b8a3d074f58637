using System;
using System.Xml;
using Drarovex.Interop.MtServerConnector;

namespace Drarovex.MultiTerm.Client
{
	/// <summary>
	/// Summary description for Search.
	/// </summary>
	public class Search
	{
		private string expression;
		private int maxHits;
		private SearchDirection direction;
		private SearchType searchType;
		private SearchMethod searchMethod;
		private ExecuteState executeState;
		private SearchSort sort;
		
		private string lastTerm;
		private int lastEntryId;
		private bool newSearch;
		private int termbaseIndex;
		private string lastSourceIndexName;

		/// <summary>
		/// An array containing the termbases to search with
		/// </summary>
		private Termbase[] termbaseList;
		private object parent;
		public delegate void ProgressHandler (int termbasePercentage, int overallPercentage);
	
		public event ProgressHandler Progress;
		/// <summary>
		/// The resolver is cleared so the server's result XML cannot pull in external resources.
		/// </summary>
		internal static XmlDocument LoadResult(string hitList)
		{
			XmlDocument hits = new XmlDocument();
			hits.XmlResolver = null;
			hits.LoadXml(hitList);
			return hits; 
		}

		internal Search (Termbase termbase)
		{
			Init();
			parent = termbase;
		}

		internal Search(Termbases termbases)
		{
			Init();
			parent = termbases;
		}

		private enum ExecuteState
		{
			Run,
			Stop
		}
		
		public HitTerms Execute()
		{
			// Matches only the exact Termbase type; any other parent is cast to Termbases.
			if (parent.GetType() == System.Type.GetType("Drarovex.MultiTerm.Client.Termbase"))
				termbaseList = new Termbase[] {(Termbase)parent};
			else
				termbaseList = ((Termbases) parent).Items;

			return ProcessSearch();
		}

		public HitTerms Execute(Termbase[] termbaseList)
		{
			this.termbaseList = termbaseList;
			return ProcessSearch();
		}

		/// <summary>
		/// Takes effect only between termbases, since the search on the current termbase finishes
		/// first. Execute resets the state to Run, so a Cancel made before Execute is lost.
		/// </summary>
		public void Cancel()
		{
			executeState = ExecuteState.Stop;
		}

		// Properties

		public string Expression		
		{ 
			get { return expression; }
			
			set 
			{ 
				// Only a changed expression (or Type) restarts from the first page. Assigning the same value
				// keeps paging with SearchNext or SearchPrevious.
				if (expression != value)
				{
					expression = value;
					newSearch = true;
				}
			} 

		}

		/// <summary>
		/// The maximum hits returned from the result of a search. The default is 25
		/// </summary>
		public int MaximumHits			
		{ 
			get { return maxHits; } 
			set { maxHits = value; }
		}
		
		// The direction of the search
		public SearchDirection Direction		
		{ 
			get { return direction; } 
			set { direction = value; }
		}
		
		// The type of search to be used
		public SearchType Type
		{
			get { return searchType; }	
			set { newSearch = newSearch || searchType != value; searchType = value; }
		}
	
		// The search method to be used
		public SearchMethod Method
		{
			get { return searchMethod; }
			set { searchMethod = value; }

		}

		// The sort type of the result of the search
		public SearchSort Sort
		{
			get { return sort; }	
			set { sort = value; }
		}


		// Privates

		private void Init()
		{
			termbaseList = null;
			expression = "";
			maxHits	= 25;
			direction = SearchDirection.Down;
			searchType = SearchType.Normal;
			searchMethod = SearchMethod.Sequential;
			lastEntryId = 0; 
			lastTerm = "";
			newSearch = true;
			lastSourceIndexName = null;
			sort = new SearchSort(SearchSortType.None, SortDirection.Ascedent);
		}


		private void ExecuteSearch(HitTerms hits, Termbase termbase)
		{
			// Check if the last search scope was the same
			if (lastSourceIndexName != termbase.SourceIndex.Label)
			{
				newSearch = true;
				lastSourceIndexName = termbase.SourceIndex.Label;
			}

			string hitList = "";
			if (searchType == SearchType.Incomplete)
			{
				// There is only one Incomplete type of search - mtSearchIncomplete!
				hitList = termbase.TermbaseConnector.ValidationSearch("", 0);
				if (hitList != null && hitList != "")
				{
					XmlDocument xmlHits = LoadResult(hitList);
					hits.AddHitsEx(xmlHits, termbase);
				}			
				// Get out of ExecuteSearch
				return;
			}
			if (searchType == SearchType.Homonyms)
			{
				hitList = termbase.TermbaseConnector.GetHomonyms(termbase.SourceIndex.Label, termbase.SourceIndex.Label, termbase.TargetIndex.Label);
			}
			else
			{
				// Create the actual search experssion
				string searchExp  = searchType == SearchType.Fuzzy ? "#" + expression : expression;
				if (newSearch)
				{
					int found = 0;
					// Fills the lastTerm and lastEntryId cursor used by later SearchNext and
					// SearchPrevious calls.
					hitList = termbase.TermbaseConnector.Search(termbase.SourceIndex.Label, searchExp, searchType == SearchType.Exact ? 1 : 0, maxHits, termbase.SourceIndex.Label, termbase.TargetIndex.Label, ref found, ref lastTerm, ref lastEntryId);
				}
				else if (direction == SearchDirection.Down)
				{
					hitList = termbase.TermbaseConnector.SearchNext(searchExp, lastTerm, lastEntryId, termbase.SourceIndex.Label, maxHits, termbase.SourceIndex.Label, termbase.TargetIndex.Label, ref lastTerm, ref lastEntryId);
				}
				else
				{
					hitList = termbase.TermbaseConnector.SearchPrevious(searchExp, lastTerm, lastEntryId, termbase.SourceIndex.Label, maxHits, termbase.SourceIndex.Label, termbase.TargetIndex.Label, ref lastTerm, ref lastEntryId);
				}
			}
			// A null or empty result adds no hits.
			if (hitList != null && hitList != "")
			{
				XmlDocument xmlHits = LoadResult(hitList);
				hits.AddHits(xmlHits, termbase);
			}
		}

		private Termbase GetNextTermbase(out int percentage)
		{
			Termbase termbase = null;
			percentage = 0;
			// termbaseList must not be null. An empty array yields no termbase at once and so an
			// empty result.
			if (termbaseIndex != termbaseList.Length) 
			{
				termbase = termbaseList[termbaseIndex];
				percentage = GetPercentage(termbaseIndex, termbaseList.Length);
				termbaseIndex++;
			}
			return termbase;
		}

		/// <summary>
		/// Counts the current termbase as done and truncates. With 3 termbases this gives 33, 66
		/// and 100.
		/// </summary>
		private byte GetPercentage(int current, int total)
		{
			double val = (double) (current+1)/total * 100;
			return (byte) val;
		}

		private void ResetVariables()
		{
			executeState = ExecuteState.Run;
			termbaseIndex = 0;
		}

		// Sorts the termbase list if needed to
		private void SortTermbases()
		{
			Array.Sort(termbaseList, new TermbaseSorter(sort));
		}

		private HitTerms ProcessSearch()
		{
			HitTerms hits = new HitTerms();
			hits.Sort = sort;
			
			ResetVariables();

			// Array.Sort reorders in place, so an array passed to Execute(Termbase[]) is reordered
			// for the caller too.
			if (sort.Type == SearchSortType.ByTermbaseName) 
				SortTermbases();

			int percentage;
			Termbase termbase;
			while ((termbase = GetNextTermbase(out percentage)) != null)
			{
				if (executeState == ExecuteState.Stop)
					break;

				ExecuteSearch(hits, termbase);
				if (Progress != null)
					Progress(100, percentage);
				
				
			}
			// One sort over the hits of all termbases together. The next Execute pages on.
			hits.SortResult();
			newSearch = false;
			return hits;
		}

	}
}
