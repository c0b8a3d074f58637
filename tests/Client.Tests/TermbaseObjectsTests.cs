/*
 * Exercises the termbase object collections: input models, filters, and import and export
 * definitions. Objects are added from an in-memory document or a saved file, changed through
 * Content and Update, reloaded with Refresh, and deleted. Import and export definitions carry
 * their file path inside the Output element that Object builds.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using Drarovex.MultiTerm.Builders.IO;
using Drarovex.MultiTerm.Client;
using Xunit;

namespace Drarovex.MultiTerm.Tests
{
	public class TermbaseObjectsTests : ClientTest
	{
		/// <summary>
		/// A termbase object document as TermbaseObjects.Add takes it (and SaveToFile writes it).
		/// </summary>
		internal static XmlDocument Object(string output)
		{
			XmlDocument xmlObject = new XmlDocument();
			// Output's inner XML holds the object's settings, e.g. <Term>car</Term> for a filter
			// or <File>path</File> for import and export; an empty string gives an empty Output.
			xmlObject.LoadXml("<object><name/><description/><Output>" + output + "</Output></object>");
			return xmlObject;
		}

		[Fact]
		public void DefaultInputModelGivesTheDefaultEntry()
		{
			Termbase termbase = CreateSample(Login("super", "super"), "Sample");
			Assert.Equal(1, termbase.InputModelDefinitions.Count);
			XmlDocument entry = termbase.GetDefaultEntry(termbase.InputModelDefinitions["Default"]);
			Assert.Equal("German", ((XmlElement)entry.SelectSingleNode("conceptGrp/languageGrp[2]/language")).GetAttribute("type"));
			entry.SelectSingleNode("conceptGrp/languageGrp/termGrp/term").InnerText = "car";
			termbase.Entries.Add(entry);
			// Filling only the first term of the default entry is expected to give a complete
			// entry, with id 1 as the first one added.
			Assert.True(termbase.Entries.GetEntry(1).IsComplete);
		}

		[Fact]
		public void AddFromDocumentAndFileUpdateSaveAndDelete()
		{
			Termbase termbase = CreateSample(Login("super", "super"), "Sample");
			Assert.Equal(0, termbase.FilterDefinitions.Count);
			TermbaseObject filter = termbase.FilterDefinitions.Add("Cars", "car terms", Object("<Term>car</Term>"));
			Assert.Equal("car terms", filter.Description);
			// Adding a second object under a name that already exists must be refused with a
			// COMException.
			Assert.ThrowsAny<COMException>(() => termbase.FilterDefinitions.Add("Cars", "", Object("")));

			string file = Path.Combine(folder, "filter.xml");
			filter.SaveToFile(file);
			TermbaseObject copy = termbase.FilterDefinitions.Add("Copy", "from file", file);
			Assert.Equal("car", copy.Content.DocumentElement["Term"].InnerText);
			Assert.Equal(2, termbase.FilterDefinitions.Count);

			copy.Content.DocumentElement["Term"].InnerText = "bus";
			copy.Update();
			Assert.Equal("bus", termbase.FilterDefinitions["Copy"].Content.DocumentElement["Term"].InnerText);
			copy.UpdateFromFile(file);
			// After UpdateFromFile writes back the saved car filter, the termbase is refreshed
			// before the collection is read again.
			termbase.Refresh();
			Assert.Equal("car", termbase.FilterDefinitions["Copy"].Content.DocumentElement["Term"].InnerText);

			termbase.FilterDefinitions.Delete(copy);
			Assert.Equal(1, termbase.FilterDefinitions.Count);
			Assert.Null(termbase.FilterDefinitions["Copy"]);
		}

		[Fact]
		public void ImportAndExportMoveEntriesBetweenMtiXFileAndTermbase()
		{
			Termbase termbase = CreateSample(Login("super", "super"), "Sample");
			string input = Path.Combine(folder, "input.mtf.xml"), output = Path.Combine(folder, "output.mtf.xml");
			MtiXWriter writer = new MtiXWriter(input);
			writer.Write(EntriesTests.Concept("English", "car", "German", "Auto"));
			writer.Write(EntriesTests.Concept("English", "bus"));
			writer.Write(EntriesTests.Concept("German", ""));
			writer.Close();

			// Three concepts are written, and the German one has an empty term, so entry 3 is
			// expected to be incomplete after import.
			termbase.Import(termbase.ImportDefinitions.Add("In", "", Object("<File>" + input + "</File>")));
			Assert.Equal(3, termbase.Information.EntryCount);
			Assert.False(termbase.Entries.GetEntry(3).IsComplete);
			termbase.Export(termbase.ExportDefinitions.Add("Out", "", Object("<File>" + output + "</File>")));
			XmlDocument exported = new XmlDocument();
			exported.Load(output);
			Assert.Equal(new string[] { "car", "bus" }, new string[] { exported.SelectSingleNode("mtf/conceptGrp[1]//term").InnerText, exported.SelectSingleNode("mtf/conceptGrp[2]//term").InnerText });
			Assert.Equal(0xFF, File.ReadAllBytes(output)[0]);

			// Passing an export definition to Import must fail with the ErrorEntryApplyObject
			// message.
			Assert.Equal(Message("ErrorEntryApplyObject"), Assert.Throws<Exception>(() => termbase.Import(termbase.ExportDefinitions["Out"])).Message);
		}
	}
}
