/*
 * Checks the client's search and browse objects against small sample termbases. Sample adds one
 * English concept per term, and Terms flattens hits to a space-separated string. Each test changes
 * search properties between Execute calls to see paging, direction, exact, fuzzy, homonym,
 * incomplete, all-termbase and browse results.
 */
using System;
using System.Collections;
using Drarovex.MultiTerm.Client;
using Xunit;

namespace Drarovex.MultiTerm.Tests
{
	public class SearchTests : ClientTest
	{
		private Termbase Sample(string name, params string[] englishTerms)
		{
			// Reuses the first connection when it is already logged in, so a second call in the
			// same test adds another termbase on that session.
			Termbase termbase = CreateSample(app.Connections[0].IsConnected ? app.Connections[0] : Login("super", "super"), name);
			foreach (string term in englishTerms)
				termbase.Entries.Add(EntriesTests.Concept("English", term));
			return termbase;
		}

		private static string Terms(HitTerms hits)
		{
			ArrayList terms = new ArrayList();
			foreach (HitTerm hit in hits)
				terms.Add(hit.Term + (hit.Score != 0 ? "=" + hit.Score : ""));
			return String.Join(" ", (string[])terms.ToArray(typeof(string)));
		}

		[Fact]
		public void NormalSearchPagesAndExactFindsTheWholeTerm()
		{
			Search search = Sample("Sample", "cart", "car", "bus", "carpet").Search;
			search.Expression = "car";
			search.MaximumHits = 2;
			// With MaximumHits 2, each Execute gives the next page: first car and carpet, then the
			// remaining cart. Switching Direction to Up returns the earlier page.
			Assert.Equal("car carpet", Terms(search.Execute()));
			Assert.Equal("cart", Terms(search.Execute()));
			search.Direction = SearchDirection.Up;
			Assert.Equal("car carpet", Terms(search.Execute()));

			search.Type = SearchType.Exact;
			HitTerms exact = search.Execute();
			Assert.Equal("car", Terms(exact));
			// Entry ids follow insertion order: car was the second term added, so its entry has id
			// 2.
			Assert.Equal(2, exact[0].Entry.Id);
		}

		[Fact]
		public void FuzzySearchScoresAndSorts()
		{
			Search search = Sample("Sample", "cart", "car", "bus", "carpet").Search;
			search.Type = SearchType.Fuzzy;
			search.Expression = "kar";
			Assert.Equal("car=66 cart=50", Terms(search.Execute()));

			search.Expression = "cart";
			search.Sort.Type = SearchSortType.ByTerm;
			search.Sort.Direction = SortDirection.Descedent;
			Assert.Equal("cart=100 carpet=66 car=75", Terms(search.Execute()));
		}

		[Fact]
		public void HomonymsIncompleteEntriesAndAllTermbases()
		{
			Termbase one = Sample("One", "bank", "river", "bank", "");
			Sample("Two", "bank");
			one.Search.Type = SearchType.Homonyms;
			Assert.Equal("bank bank", Terms(one.Search.Execute()));
			one.Search.Type = SearchType.Incomplete;
			HitTerms incomplete = one.Search.Execute();
			Assert.Equal(1, incomplete.Count);
			// The fourth entry has an empty English term, and it is the only hit the Incomplete
			// search is expected to report.
			Assert.Equal(4, incomplete[0].Entry.Id);

			Search all = app.Termbases.Search;
			all.Expression = "bank";
			all.Sort.Type = SearchSortType.ByTermbaseName;
			HitTerms hits = all.Execute();
			Assert.Equal("bank bank bank", Terms(hits));
			int inTwo = 0;
			foreach (HitTerm hit in hits)
				inTwo += hit.Termbase.Information.Name == "Two" ? 1 : 0;
			Assert.Equal(1, inTwo);
		}

		[Fact]
		public void BrowseDownUpAndAroundTheStartTerm()
		{
			Browse browse = Sample("Sample", "egg", "car", "apple", "dog", "bus").Browse;
			browse.StartTerm = "car";
			browse.MaximumHits = 2;
			Assert.Equal("car dog", Terms(browse.Execute()));
			browse.StartTermPosition = TermPosition.End;
			Assert.Equal("apple bus", Terms(browse.Execute()));
			browse.StartTermPosition = TermPosition.Middle;
			browse.MaximumHits = 4;
			Assert.Equal("apple bus car dog", Terms(browse.Execute()));
		}
	}
}
