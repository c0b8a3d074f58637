/*
 * Entries of a sample termbase are added, read, changed, locked, merged, iterated and run through
 * layout, export and filter objects, with Concept building each entry as MtiX XML. Every test logs
 * in as super on its own server folder from ClientTest and creates the termbase Sample, so the
 * first entry added gets id 1. Failures are checked by exception type, or by comparing the message
 * with the client's resource string.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using Drarovex.MultiTerm.Client;
using Xunit;

namespace Drarovex.MultiTerm.Tests
{
	public class EntriesTests : ClientTest
	{
		/// <summary>
		/// An MtiX conceptGrp as the conversion wizard writes it: pairs of index and term (an
		/// empty term leaves the termGrp out), with an entry-level Note.
		/// </summary>
		internal static XmlDocument Concept(params string[] indexAndTerm)
		{
			// Arguments are read in pairs, so an odd count fails on indexAndTerm[i + 1]. Values go
			// into the XML unescaped, so they must not contain markup characters. For example,
			// Concept("English", "") gives a languageGrp holding only its language element.
			string xml = "<conceptGrp><descripGrp><descrip type=\"Note\">a note</descrip></descripGrp>";
			for (int i = 0; i < indexAndTerm.Length; i += 2)
				xml += "<languageGrp><language type=\"" + indexAndTerm[i] + "\" lang=\"\"/>" + (indexAndTerm[i + 1] == "" ? "" : "<termGrp><term>" + indexAndTerm[i + 1] + "</term></termGrp>") + "</languageGrp>";
			XmlDocument concept = new XmlDocument();
			concept.LoadXml(xml + "</conceptGrp>");
			return concept;
		}

		[Fact]
		public void AddGetUpdateDelete()
		{
			Termbase termbase = CreateSample(Login("super", "super"), "Sample");
			termbase.Entries.Add(Concept("English", "car", "German", "Auto"));
			Entry entry = termbase.Entries.GetEntry(1);
			Assert.True(entry.IsComplete);
			// The entry comes back with a transacGrp naming the logged-in user, although Concept
			// wrote none.
			Assert.Equal("super", entry.Content.SelectSingleNode("conceptGrp/transacGrp/transac").InnerText);
			Assert.Equal("Default", termbase.DefaultEntryClass.Name);

			entry.Content.SelectSingleNode("//language[@type = 'German']/../termGrp/term").InnerText = "Wagen";
			entry.Update();
			Assert.Equal("Wagen", termbase.Entries.GetEntry(1).Content.SelectSingleNode("//language[@type = 'German']/../termGrp/term").InnerText);
			// The count is still 1 after Update: the change replaced entry 1 instead of adding
			// another entry.
			Assert.Equal(1, termbase.Information.EntryCount);

			Assert.True(entry.Delete());
			Assert.Throws<COMException>(() => termbase.Entries.GetEntry(1));
		}

		[Fact]
		public void ValidationAcceptsIncompleteAndThrowsOnErrors()
		{
			Termbase termbase = CreateSample(Login("super", "super"), "Sample");
			termbase.Entries.Add(Concept("English", ""));
			// An index with no term is stored, but it marks the entry incomplete.
			Assert.False(termbase.Entries.GetEntry(1).IsComplete);
			Assert.Contains("French", Assert.Throws<Exception>(() => termbase.Entries.Add(Concept("French", "voiture"))).Message);
			XmlDocument notAnEntry = new XmlDocument();
			notAnEntry.LoadXml("<entry/>");
			Assert.Throws<Exception>(() => termbase.Entries.Add(notAnEntry));
			// Only the incomplete entry counts: the French entry and the element that is not a
			// conceptGrp added nothing.
			Assert.Equal(1, termbase.Information.EntryCount);
		}

		[Fact]
		public void LockUnlockAndLockInfo()
		{
			Termbase termbase = CreateSample(Login("super", "super"), "Sample");
			termbase.Entries.Add(Concept("English", "car"));
			Entry entry = termbase.Entries.GetEntry(1);
			Assert.False(entry.LockInfo.IsLocked);
			// LockedBy throws while the entry is unlocked, instead of returning an empty name.
			Assert.Equal(Message("ErrorLockInfo"), Assert.Throws<Exception>(() => entry.LockInfo.LockedBy).Message);

			entry.Lock();
			Assert.True(entry.LockInfo.IsLocked);
			Assert.Equal("super", entry.LockInfo.LockedBy);
			// TimeLocked is compared with UtcNow, so it is kept in UTC. The two-minute window
			// allows for a slow run.
			Assert.InRange(entry.LockInfo.TimeLocked, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
			// Another Entry object of the same entry has no cookie, so it may not update it.
			Assert.Throws<COMException>(() => termbase.Entries.GetEntry(1).Update());
			entry.Update();
			entry.Unlock();
			Assert.False(entry.LockInfo.IsLocked);
		}

		[Fact]
		public void MergeAddsWhatOnlyTheNewEntryHas()
		{
			Termbase termbase = CreateSample(Login("super", "super"), "Sample");
			termbase.Entries.Add(Concept("English", "car", "German", "Auto"));
			Entry entry = termbase.Entries.GetEntry(1);
			entry.Merge(Concept("German", "Wagen", "English", "car"));
			XmlDocument merged = termbase.Entries.GetEntry(1).Content;
			// Merging German Wagen next to Auto keeps both terms. English car is already there, so
			// it is not added twice, and the identical Note stays one descripGrp.
			Assert.Equal(2, merged.SelectNodes("//language[@type = 'German']/../termGrp").Count);
			Assert.Equal(1, merged.SelectNodes("//language[@type = 'English']/../termGrp").Count);
			Assert.Equal(1, merged.SelectNodes("conceptGrp/descripGrp").Count);
			Assert.True(entry.LockInfo.IsLocked);
		}

		[Fact]
		public void IndexLookupPassesOverLanguageGroupsWithoutAnIndex()
		{
			Termbase termbase = CreateSample(Login("super", "super"), "Sample");
			termbase.Entries.Add(Concept("English", "car", "German", "Auto"));
			// The definition loses its English index: its wizard, cancelled, keeps the one it was given.
			XmlDocument definition = new XmlDocument();
			definition.Load(DefinitionFile());
			XmlNode english = definition.SelectSingleNode("//Languages/ItemText[. = 'English']");
			// Removes the English ItemText and the node just before it, leaving German as the only
			// index.
			english.ParentNode.RemoveChild(english.PreviousSibling);
			english.ParentNode.RemoveChild(english);
			definition.Save(Path.Combine(folder, "German.xdt"));
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			// Every 100 ms any open form is told Cancel, which closes the modal wizard so that
			// EditWithWizard returns.
			timer.Tick += delegate
			{
				if (System.Windows.Forms.Application.OpenForms.Count > 0)
					System.Windows.Forms.Application.OpenForms[0].DialogResult = System.Windows.Forms.DialogResult.Cancel;
			};
			timer.Start();
			termbase.Definition.EditWithWizard(Path.Combine(folder, "German.xdt"));
			timer.Dispose();

			// A second Application logs in on the same server folder and reads the termbase under
			// the edited definition. The stored entry still has its English languageGrp.
			Application nextRun = new Application();
			nextRun.Connections[0].UserName = "super";
			nextRun.Connections[0].Password = "super";
			nextRun.Connections[0].Login();
			Entry entry = nextRun.Termbases[0].Entries.GetEntry(1);
			// The English group matches no index, yet looking German up by name still finds the
			// second group.
			Assert.Null(entry.Indexes[0].TermbaseIndex);
			Assert.Same(entry.Indexes[1], entry.Indexes["German"]);
		}

		[Fact]
		public void IteratorVisitsEachEntryOnceByIdAndByTerm()
		{
			Termbase termbase = CreateSample(Login("super", "super"), "Sample");
			foreach (string term in new string[] { "cart", "bus", "car" })
				termbase.Entries.Add(Concept("English", term));
			Assert.Equal(new int[] { 1, 2, 3 }, Visit(termbase.Entries.Iterator));

			termbase.Entries.Iterator.Sort = EntrySortType.ByTerm;
			// By term the ids follow bus (2), car (3), cart (1); by id they follow the order of
			// adding.
			Assert.Equal(new int[] { 2, 3, 1 }, Visit(termbase.Entries.Iterator));
		}

		private static int[] Visit(EntriesIterator iterator)
		{
			ArrayList ids = new ArrayList();
			// The cap of ten stops the loop if MoveNext never returns false, so the assertion
			// fails instead of hanging.
			while (iterator.MoveNext() && ids.Count < 10)
				ids.Add(iterator.CurrentEntry.Id);
			return (int[])ids.ToArray(typeof(int));
		}

		[Fact]
		public void ApplyLayoutExportAndFilter()
		{
			Termbase termbase = CreateSample(Login("super", "super"), "Sample");
			termbase.Entries.Add(Concept("English", "car", "German", "Auto"));
			Entry entry = termbase.Entries.GetEntry(1);
			TermbaseObject layout = termbase.LayoutDefinitions.Add("Plain", "", TermbaseObjectsTests.Object("<Indexes>source</Indexes>"));
			TermbaseObject export = termbase.ExportDefinitions.Add("Target", "", TermbaseObjectsTests.Object("<Indexes>target</Indexes><Fields>false</Fields>"));
			TermbaseObject filter = termbase.FilterDefinitions.Add("Au", "", TermbaseObjectsTests.Object("<Indexes>target</Indexes><Term>au</Term>"));
			TermbaseObject noMatch = termbase.FilterDefinitions.Add("Car", "", TermbaseObjectsTests.Object("<Indexes>target</Indexes><Term>car</Term>"));

			// With source, only English appears, the first of the sample's indexes, after the
			// entry's Note.
			Assert.Equal("Entry 1\n  Note: a note\nEnglish: car\n", entry.ApplyLayout(layout));
			XmlDocument exported = new XmlDocument();
			exported.LoadXml(entry.ApplyExport(export));
			Assert.Equal("German", ((XmlElement)exported.SelectSingleNode("conceptGrp/languageGrp/language")).GetAttribute("type"));
			Assert.Equal(1, exported.SelectNodes("//languageGrp").Count);
			Assert.Null(exported.SelectSingleNode("//descripGrp"));
			Assert.True(entry.ApplyFilter(filter));
			// "au" matches the German Auto regardless of case, while "car" matches nothing in
			// German although the English term is car.
			Assert.False(entry.ApplyFilter(noMatch));
			// Passing a filter object where a layout is expected throws ErrorEntryApplyObject.
			Assert.Equal(Message("ErrorEntryApplyObject"), Assert.Throws<Exception>(() => entry.ApplyLayout(filter)).Message);
		}
	}
}
