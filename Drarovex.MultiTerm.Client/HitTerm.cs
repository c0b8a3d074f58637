using System;

namespace Drarovex.MultiTerm.Client
{
	/// <summary>
	/// Summary description for HitTerm.
	/// </summary>
	public class HitTerm
	{
		private int id;
		private string term;
		private int score;
		private Termbase termbase;

		internal HitTerm(string conceptId, string term, int score, Termbase termbase)
		{
			// The concept id must parse as Int32; anything else throws FormatException here.
			this.id = System.Int32.Parse(conceptId);
			this.term = term;
			this.score = score;
			this.termbase = termbase;
		}

		// Used only when doing a validation event
		internal HitTerm(string conceptId, Termbase termbase)
		{
			this.id = System.Int32.Parse(conceptId);
			// For validation hits the concept id doubles as the term text, and the score stays 0.
			this.term = conceptId;
			this.termbase = termbase;
		}

		// The entry of the concept
		public Entry Entry 
		{
			get { return termbase.Entries.GetEntry(id); }
		}

		// The hit term itself
		public string Term
		{
			get { return term; }
		}

		// The score of the hit term
		public int Score
		{
			get { return score; }	
		}

		public Termbase Termbase
		{
			get { return termbase;}
		}

		// Privates
		internal int Id { get { return id; } }

	}
}
