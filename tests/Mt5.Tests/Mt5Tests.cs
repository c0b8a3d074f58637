/*
 * Runs the Mt5ToMtiX conversion plug-in end to end on small text exports. Start writes the export
 * to a fresh temporary folder, wires the plug-in's pages to a controller and passes the Header
 * page. Process runs the conversion loop and returns the entries with the termbase definition, and
 * Text and Texts read results by XPath. Tests compare mass mode, which keeps fields as read, with
 * manual mode, which uses only the levels built on the Definition page and the labels set on the
 * Rename page.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Drarovex.MultiTerm.Conversion.Api;
using Drarovex.MultiTerm.Conversion.Plugins.Mt5;
using Drarovex.MultiTerm.Wizard;
using Xunit;

namespace Drarovex.MultiTerm.Tests
{
	public class Mt5Tests
	{
		/// <summary>
		/// fontGrp lists the languages and fieldGrp lists the fields with their picklist values.
		/// Each conceptEntry carries two transaction groups, an entry class, an empty Graphic
		/// field, the concept number, entry fields and one group per language. The English term
		/// also holds a Created by history value.
		/// </summary>
		const string Export =
@"<fontGrp>
<font type=""English"">Arial</font>
<font type=""German"">Arial</font>
</fontGrp>
<fieldGrp>
<textField>Definition</textField>
<attrField>Subject</attrField>
<picklist>Law</picklist>
<picklist>Medicine</picklist>
<attrField>Created by</attrField>
<picklist>CrU</picklist>
</fieldGrp>
<conceptEntry>
<transacGrp>
<date>24.12.1999 - 10:30:00</date>
<transac type=""origination"">ALICE</transac>
</transacGrp>
<transacGrp>
<date>05.01.2000 - 08:15:00</date>
<transac type=""modification"">BOB</transac>
</transacGrp>
<system type=""entryClass"">1</system>
<descrip type=""Graphic""></descrip>
<concept>1</concept>
<descrip type=""Definition"">a building</descrip>
<descrip type=""Subject"">Law</descrip>
<language type=""English"">
<term>house</term>
<descrip type=""Created by"">CAROL</descrip>
</languageGrp>
<language type=""German"">
<term>Haus</term>
</languageGrp>
</conceptEntry>
<conceptEntry>
<transacGrp>
<date>01.02.2001 - 09:00:00</date>
<transac type=""origination"">ALICE</transac>
</transacGrp>
<transacGrp>
<date>02.02.2001 - 10:00:00</date>
<transac type=""modification"">ALICE</transac>
</transacGrp>
<system type=""entryClass"">1</system>
<descrip type=""Graphic""></descrip>
<concept>2</concept>
<descrip type=""Definition"">a remedy</descrip>
<descrip type=""Subject"">Medicine</descrip>
<language type=""English"">
<term>drug</term>
</languageGrp>
<language type=""German"">
<term>Arznei</term>
</languageGrp>
</conceptEntry>
";

		/// <summary>
		/// The wizard's steps from the Input page on: the plug-in's pages are added to a controller,
		/// Init reads the export through the converter tool, the Header page picks the locales.
		/// When given, showHeader shows the Header page in place of its plain OnShow.
		/// </summary>
		static Mt5ToMtiX Start(string export, bool manual, string output = "out.xml", Action<Mt5ToMtiX, WizardPage> showHeader = null)
		{
			// A new folder per call keeps runs apart; the input, output and definition paths all
			// point into it.
			string dir = Path.Combine(Path.GetTempPath(), "mt5-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			ConversionDefinition definition = new ConversionDefinition();
			definition.InputFileName = Path.Combine(dir, "export.txt");
			definition.OutputFileName = Path.Combine(dir, output);
			definition.DefinitionFileName = Path.Combine(dir, "out.xdt");
			File.WriteAllText(definition.InputFileName, export);
			Mt5ToMtiX plugin = new Mt5ToMtiX();
			definition.ConversionPlugin = plugin;
			WizardController controller = new WizardController();
			// Each page gets the controller and its own Init before it is added, so
			// controller.Pages can be queried for the Definition page below.
			foreach (WizardPage page in plugin.Pages)
			{
				page.WizardController = controller;
				page.Init();
				controller.Pages.Add(page);
			}
			plugin.Init();
			WizardPage header = plugin.Pages["HeaderPluginPage"];
			// showHeader replaces the plain OnShow, so a test can change settings before the page
			// fills its controls and pick items afterwards.
			if (showHeader != null) showHeader(plugin, header); else header.OnShow();
			((CheckBox)header.Controls.Find("manualCheck", true)[0]).Checked = manual;
			// OnNext must accept the page; the manual box then decides whether the Definition page
			// is enabled.
			Assert.True(header.OnNext());
			Assert.Equal(manual, controller.Pages["DefinitionPluginPage"].Enabled);
			return plugin;
		}

		/// <summary>As Main.Process: PreProcess, Execute until null, PostProcess, definition.</summary>
		static XmlDocument[] Process(Mt5ToMtiX plugin, out XmlDocument termbaseDefinition)
		{
			// PreProcess and PostProcess each repeat while they return true, with the entry loop
			// between them.
			while (plugin.PreProcess()) { }
			System.Collections.ArrayList entries = new System.Collections.ArrayList();
			XmlDocument entry;
			while ((entry = plugin.Execute()) != null) entries.Add(entry);
			while (plugin.PostProcess()) { }
			termbaseDefinition = plugin.CreateTermbaseDefinition();
			plugin.Dispose();
			return (XmlDocument[])entries.ToArray(typeof(XmlDocument));
		}

		static string Text(XmlNode node, string xpath)
		{
			XmlNode found = node.SelectSingleNode(xpath);
			return found == null ? null : found.InnerText;
		}

		static string Texts(XmlNode node, string xpath)
		{
			System.Collections.ArrayList texts = new System.Collections.ArrayList();
			foreach (XmlNode found in node.SelectNodes(xpath)) texts.Add(found.InnerText);
			// Matches are joined with | in document order, e.g. EN|English|DE|German for the
			// Languages element.
			return String.Join("|", (string[])texts.ToArray(typeof(string)));
		}

		[Fact]
		public void MassModeWritesTheEntriesAsRead()
		{
			XmlDocument xdt;
			XmlDocument[] entries = Process(Start(Export, false), out xdt);

			Assert.Equal(2, entries.Length);
			XmlElement entry = entries[0].DocumentElement;
			Assert.Equal("a building", Text(entry, "descripGrp/descrip[@type='Definition']"));
			// A picklist field that follows a text field is nested in that field's descripGrp, so
			// Subject sits under Definition.
			Assert.Equal("Law", Text(entry, "descripGrp[descrip/@type='Definition']/descripGrp/descrip[@type='Subject']"));
			// Each language gets its two-letter locale in lang, EN or DE here, next to the label
			// in type.
			Assert.Equal("house", Text(entry, "languageGrp[language/@type='English' and language/@lang='EN']/termGrp/term"));
			Assert.Equal("Haus", Text(entry, "languageGrp[language/@type='German' and language/@lang='DE']/termGrp/term"));
			Assert.Equal("ALICE", Text(entry, "transacGrp/transac[@type='origination']"));
			Assert.Equal("Medicine", Text(entries[1], "//descrip[@type='Subject']"));
			Assert.Equal("Arznei", Text(entries[1], "//language[@type='German']/../termGrp/term"));

			Assert.Equal("EN|English|DE|German", Texts(xdt, "//Languages/*"));
			// Mass mode puts Definition, Subject and Graphic at both entry and term level, with
			// Subject appearing twice in each group.
			Assert.Equal("Entry level|Definition|Subject|Subject|Graphic|Index level|Term level|Definition|Subject|Subject|Graphic", Texts(xdt, "//Tree//TextChild"));
			// Created by is not among the terminology fields; Definition, Subject and Graphic are,
			// typed Text, Picklist and Multimedia File in that order.
			Assert.Equal("Definition|Subject|Graphic", Texts(xdt, "//TerminologyFields/Node/TextChild"));
			Assert.Equal("Text|Picklist|Multimedia File", Texts(xdt, "//TerminologyFields//Type"));
			Assert.Equal("Law|Medicine", Texts(xdt, "//TerminologyFields//PicklistValue"));
		}

		[Fact]
		public void ManualModeWritesTheDefinedLevelsWithRenamedLabels()
		{
			Mt5ToMtiX plugin = Start(Export, true);
			WizardPage page = plugin.Pages["DefinitionPluginPage"];
			page.OnShow();
			TreeView tree = (TreeView)page.Controls.Find("definitionTree", true)[0];
			ListBox fields = (ListBox)page.Controls.Find("fieldList", true)[0];
			Button add = (Button)page.Controls.Find("addButton", true)[0];
			// Definition at the entry level, Subject under it.
			tree.SelectedNode = tree.Nodes[0];
			// Clearing first leaves a single selected field each time; index 0 goes on the entry
			// node, and index 1 goes on the node just created under it.
			fields.ClearSelected();
			fields.SetSelected(0, true);
			add.PerformClick();
			tree.SelectedNode = tree.Nodes[0].Nodes[0];
			fields.ClearSelected();
			fields.SetSelected(1, true);
			add.PerformClick();
			Assert.True(page.OnNext());
			page = plugin.Pages["RenamePluginPage"];
			page.OnShow();
			foreach (ListViewItem item in ((ListView)page.Controls.Find("listView1", true)[0]).Items)
			{
				// Only items with a second column are matched, by the name in that column; the
				// English index and the Definition field get new labels.
				if (item.SubItems.Count > 1 && item.SubItems[1].Text == "English") item.Text = "EN terms";
				if (item.SubItems.Count > 1 && item.SubItems[1].Text == "Definition") item.Text = "Meaning";
			}
			// OnHide is called as leaving the page would, before the conversion runs.
			page.OnHide();
			XmlDocument xdt;
			XmlDocument[] entries = Process(plugin, out xdt);

			Assert.Equal(2, entries.Length);
			XmlElement entry = entries[0].DocumentElement;
			Assert.Equal("a building", Text(entry, "descripGrp/descrip[@type='Meaning']"));
			Assert.Equal("Law", Text(entry, "descripGrp[descrip/@type='Meaning']/descripGrp/descrip[@type='Subject']"));
			// Graphic was not added on the Definition page, so the entry has no Graphic field,
			// though the field stays among the terminology fields.
			Assert.Null(entry.SelectSingleNode("descripGrp/descrip[@type='Graphic']"));
			Assert.Equal("house", Text(entry, "languageGrp[language/@type='EN terms' and language/@lang='EN']/termGrp/term"));
			// The term's Created by value becomes a transaction in that term's termGrp.
			Assert.Equal("CAROL", Text(entry, "languageGrp/termGrp[term='house']/transacGrp/transac"));
			Assert.Equal("Arznei", Text(entries[1].DocumentElement, "languageGrp[language/@type='German' and language/@lang='DE']/termGrp/term"));

			Assert.Equal("EN|EN terms|DE|German", Texts(xdt, "//Languages/*"));
			// Only the levels built by hand appear: Meaning at the entry with Subject under it,
			// and no fields at index or term level.
			Assert.Equal("Entry level|Meaning|Subject|Index level|Term level", Texts(xdt, "//Tree//TextChild"));
			Assert.Equal("Meaning|Subject|Graphic", Texts(xdt, "//TerminologyFields/Node/TextChild"));
		}

		[Fact]
		public void ReaderNestsPicklistsAndTurnsHistoryFieldsAndDatesIntoTransactions()
		{
			// Dates come as day.month.year with and without a time and in slash form, and Created
			// by and Changed on are history fields on the term.
			const string export =
@"<fontGrp>
<font type=""English"">Arial</font>
</fontGrp>
<fieldGrp>
<textField>Note</textField>
<attrField>Status</attrField>
<picklist>new</picklist>
<attrField>Created by</attrField>
<picklist>CrU</picklist>
<attrField>Changed on</attrField>
<picklist>ChD</picklist>
</fieldGrp>
<conceptEntry>
<transacGrp>
<date>24.12.1999</date>
<transac type=""origination"">ALICE</transac>
</transacGrp>
<transacGrp>
<date>01/05/00 - 08:15:00</date>
<transac type=""modification"">BOB</transac>
</transacGrp>
<system type=""entryClass"">1</system>
<descrip type=""Graphic""></descrip>
<concept>1</concept>
<descrip type=""Status"">new</descrip>
<language type=""English"">
<term>house</term>
<descrip type=""Created by"">CAROL</descrip>
<descrip type=""Changed on"">07.03.2001 - 12:00:00</descrip>
<descrip type=""Note"">old spelling</descrip>
<descrip type=""Status"">new</descrip>
</languageGrp>
</conceptEntry>
</mtf>
";
			XmlDocument xdt;
			XmlDocument[] entries = Process(Start(export, false, "out"), out xdt);
			XmlElement entry = entries[0].DocumentElement;

			// The closing line after the last entry ends the entries.
			Assert.Single(entries);
			// A date without a time becomes midnight in ISO form: 24.12.1999 gives
			// 1999-12-24T00:00:00.
			Assert.Equal("1999-12-24T00:00:00", Text(entry, "transacGrp[transac/@type='origination']/date"));
			// MM/DD/YY
			Assert.Equal("2000-01-05T08:15:00", Text(entry, "transacGrp[transac/@type='modification']/date"));
			// No text field before it: the picklist stays at the entry.
			Assert.Equal("new", Text(entry, "descripGrp/descrip[@type='Status']"));
			XmlNode term = entry.SelectSingleNode("languageGrp/termGrp");
			// In the term, Note is a text field before Status, so Status nests under Note there.
			Assert.Equal("new", Text(term, "descripGrp[descrip/@type='Note']/descripGrp/descrip[@type='Status']"));
			// On the term, Created by gives the origination user and Changed on gives the date of
			// both transactions. The modification user comes from the entry's modification group.
			Assert.Equal("CAROL|2001-03-07T12:00:00", Texts(term, "transacGrp[transac/@type='origination']/*"));
			Assert.Equal("BOB|2001-03-07T12:00:00", Texts(term, "transacGrp[transac/@type='modification']/*"));
			// The history fields no longer appear as descriptive fields anywhere in the entry.
			Assert.Null(entry.SelectSingleNode("//descrip[@type='Created by' or @type='Changed on']"));
		}

		[Fact]
		public void HeaderPageSetsTheSelectedFieldAndKeepsUnknownLocales()
		{
			// Adds Graphic as a declared text field at the top of fieldGrp.
			string export = Export.Replace("<fieldGrp>\n", "<fieldGrp>\n<textField>Graphic</textField>\n");
			Mt5ToMtiX plugin = Start(export, false, showHeader: delegate(Mt5ToMtiX mt5, WizardPage header)
			{
				// A locale code that no listed language has, as a saved session can hold it.
				mt5.DefinitionBuilder.Indexes[1].Locale = "XX";
				header.OnShow();
				((ListBox)header.Controls.Find("fieldList", true)[0]).SelectedItem = "Definition";
				ComboBox locales = (ComboBox)header.Controls.Find("locale1Combo", true)[0];
				// The German item is picked by the display name of the de culture, as the combo
				// lists it. The checks below expect the selected field's locale to become DE while
				// index 1 keeps XX.
				locales.SelectedIndex = locales.FindStringExact(CultureInfo.GetCultureInfo("de").DisplayName);
			});
			Assert.Equal("DE", plugin.DefinitionBuilder.DescriptiveFields["Definition"].Locale);
			Assert.Equal("XX", plugin.DefinitionBuilder.Indexes[1].Locale);
			plugin.Dispose();

			// Picture fields only: the field list stays empty.
			plugin = Start(export.Replace("<textField>Definition</textField>\n", "").Replace("<attrField>Subject</attrField>\n<picklist>Law</picklist>\n<picklist>Medicine</picklist>\n", ""), false);
			Assert.Equal(0, ((ListBox)plugin.Pages["HeaderPluginPage"].Controls.Find("fieldList", true)[0]).Items.Count);
			plugin.Dispose();
		}
	}
}
