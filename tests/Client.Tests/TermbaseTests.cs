/*
 * Checks what one sample termbase reports through Information and Definition. It covers
 * description, size and creation date, entry and per-index term counts after one concept is added,
 * read-only state and reorganising. It also covers the index, field and entry-class settings that
 * the definition file gives.
 */
using System;
using Drarovex.MultiTerm.Client;
using Xunit;

namespace Drarovex.MultiTerm.Tests
{
	public class TermbaseTests : ClientTest
	{
		[Fact]
		public void InformationReadOnlyAndReorganise()
		{
			CreateSample(Login("super", "super"), "Sample");
			Termbase termbase = app.Termbases[0];
			Assert.Equal("A sample", termbase.Information.Description);
			Assert.EndsWith(" KB", termbase.Information.Size);
			// The creation date is compared only by its date part, in yyyy-MM-dd form.
			Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"), termbase.Information.CreationDate);
			System.Xml.XmlDocument entry = new System.Xml.XmlDocument();
			entry.LoadXml("<conceptGrp><languageGrp><language type=\"English\" lang=\"EN-US\"/><termGrp><term>house</term></termGrp></languageGrp>"
				+ "<languageGrp><language type=\"German\" lang=\"DE-DE\"/><termGrp><term>Haus</term></termGrp><termGrp><term>Heim</term></termGrp></languageGrp></conceptGrp>");
			termbase.Entries.Add(entry);
			Assert.Equal(1, termbase.Information.EntryCount);
			// Two German terms, Haus and Heim, in one entry give a count of 2 for the German index
			// while the entry count stays 1.
			Assert.Equal(2, termbase.Information.GetTermCountPerIndex(termbase.Definition.Indexes["German"]));
			Assert.False(termbase.IsReadOnly);
			termbase.Reorganise();
			Assert.NotNull(termbase.Definition.Content.DocumentElement["Object"]["TerminologyFields"]);
		}

		[Fact]
		public void DefinitionHasTheDefinitionFilesIndexesFieldsAndEntryClass()
		{
			CreateSample(Login("super", "super"), "Sample");
			TermbaseDefinition definition = app.Termbases[0].Definition;
			Assert.Equal("English", definition.Indexes[0].Label);
			Assert.Equal("DE-DE", definition.Indexes["German"].Locale);
			Assert.Equal(PermissionTypes.ReadWrite, definition.Indexes[1].Permission);
			// The same Note and Subject settings are checked at entry, index and term level;
			// PicklistValues[1] is the second picklist value.
			foreach (DescriptiveFields fields in new DescriptiveFields[] { definition.EntryFields, definition.IndexFields, definition.TermFields })
			{
				Assert.Equal(FieldTypes.Text, fields["Note"].Type);
				Assert.False(fields["Note"].IsMandatory);
				Assert.True(fields["Note"].IsMultiple);
				Assert.Equal(FieldTypes.Picklist, fields["Subject"].Type);
				Assert.Equal("Medicine", fields["Subject"].PicklistValues[1]);
			}
			Assert.Equal("Default", app.Termbases[0].DefaultEntryClass.Name);
			Assert.Equal("Output", definition.Content.DocumentElement.Name);
		}
	}
}
