using System.Xml;
using Drarovex.Interop.MtServerConnector;

namespace Drarovex.MultiTerm.Client
{
	/// <summary>
	/// Summary description for Browse.
	/// </summary>
	public class Browse
	{

		private string startTerm;
		private int maxHits;
		private TermPosition termPosition;
		private Termbase termbase;

		internal Browse(Termbase termbase)
		{
			startTerm = "";
			maxHits = 0;
			termPosition = TermPosition.Start;
			this.termbase = termbase;
		}

		public HitTerms Execute()
		{
			HitTerms terms = new HitTerms();
			if (termPosition == TermPosition.Middle)
			{
				// Middle splits the hit budget in half for each direction, so 25 gives 12 up plus
				// 12 down. The up hits are added before the down hits.
				ExecuteBrowse(terms, mtBrowseDirection.mtBrowseUp, maxHits/2);
				ExecuteBrowse(terms, mtBrowseDirection.mtBrowseDown, maxHits/2);
			}
			else
				ExecuteBrowse(terms, termPosition==TermPosition.Start?mtBrowseDirection.mtBrowseDown:mtBrowseDirection.mtBrowseUp);
			return terms;
		}

		/// <summary>
		/// The term to start from when browsing the indeces
		/// </summary>
		public string StartTerm
		{
			get	{ return startTerm; }
			set	{ startTerm = value; }
		}

		/// <summary>
		/// The maximum hits to be returned from a query
		/// </summary>
		public int MaximumHits
		{
			get { return maxHits; }
			set	{ maxHits = value; }
		}

		/// <summary>
		/// The position of the term to start from
		/// </summary>
		public TermPosition StartTermPosition
		{
			get { return termPosition; }
			set	{ termPosition = value; }
		}

		private void ExecuteBrowse(HitTerms hits, mtBrowseDirection direction)
		{
			ExecuteBrowse(hits, direction, maxHits);
		}

		private void ExecuteBrowse(HitTerms hits, mtBrowseDirection direction, int maxHits)
		{
			// Always browses the source index from StartTerm. Reading SourceIndex or
			// TermbaseConnector activates the termbase first.
			string hitList =  termbase.TermbaseConnector.Browse(termbase.SourceIndex.Label, startTerm, direction, maxHits);
			XmlDocument xmlHits = Search.LoadResult( hitList);
			hits.AddHits(xmlHits, termbase);
		}

	}
}
