/*
 * Runs the CSV and Excel spreadsheet plug-ins through their wizard pages and conversion loop, then
 * checks the terminology XML and termbase definition files they write. Each test builds its input
 * in a fresh temporary folder and calls Start first, so the plug-in and its pages are initialised
 * before any page is shown or clicked. MakeIndex and AddFieldsToEntryLevel set page controls as a
 * user would, and Convert runs the processing calls in order and reloads both output files.
 * Further tests cover session save and load, the CSV reader's column splitting, event removal on
 * the language controls, and numbering of duplicate labels.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Drarovex.MultiTerm.Builders.IO;
using Drarovex.MultiTerm.Builders.TermbaseDefinition;
using Drarovex.MultiTerm.Conversion.Api;
using Drarovex.MultiTerm.Conversion.Plugins.SpreadSheet;
using Drarovex.MultiTerm.Utility;
using Drarovex.MultiTerm.Wizard;
using Xunit;

namespace Drarovex.MultiTerm.Tests
{
	/// <summary>
	/// Drives the spreadsheet plug-ins as the wizard does: Init after the Input page, each plug-in
	/// page's Init, OnShow and OnNext (PreCreate on the Header page, Create on the Definition page),
	/// then Main.Process' calls: PreProcess, Execute until null, CreateTermbaseDefinition.
	/// </summary>
	public class SpreadsheetTests
	{
		[Fact]
		public void CsvFileConvertsToMtiXAndDefinition()
		{
			string input = Path.Combine(TempFolder(), "terms.csv");
			// Two columns are both named Note, a blank line sits between the data rows, and the
			// car row leaves its first Note cell empty.
			File.WriteAllText(input, "English,German,Note,Note\nhouse,Haus,building,dwelling\n\ncar,Auto,,vehicle\n", Encoding.UTF8);
			CsvToMtiX plugin = new CsvToMtiX();
			ConversionDefinition definition = Start(plugin, input);

			WizardPage delimiter = plugin.Pages["DelimiterPluginPage"];
			delimiter.OnShow();
			// Comma replaces tab as the only separator, and four columns match the header row.
			Find<CheckBox>(delimiter, "tabCheck").Checked = false;
			Find<CheckBox>(delimiter, "commaCheck").Checked = true;
			Find<NumericUpDown>(delimiter, "columnCountUpDown").Value = 4;
			Assert.True(delimiter.OnNext());

			WizardPage header = plugin.Pages["HeaderPluginPage"];
			header.OnShow();
			// Four columns give three names here, because both Note columns are listed once.
			Assert.Equal(new[] { "English", "German", "Note" }, Find<ListBox>(header, "headerFieldsList").Items.Cast<string>());
			MakeIndex(plugin, header, 0, "EN-US");
			MakeIndex(plugin, header, 1, "DE");
			Assert.True(header.OnNext());
			AddFieldsToEntryLevel(plugin.Pages["DefinitionPluginPage"], 2);

			XmlDocument mtix, xdt;
			// Only the two data rows count; the blank line must not add a third written entry.
			Assert.Equal(2, Convert(plugin, definition, out mtix, out xdt));

			XmlNodeList entries = mtix.SelectNodes("/mtf/conceptGrp");
			// Both Note columns feed one field, so the first entry holds two descrip elements in
			// column order.
			Assert.Equal(new[] { "building", "dwelling" }, Texts(entries[0], "descripGrp/descrip[@type='Note']"));
			// Each languageGrp carries the column name as its type and the chosen locale as its
			// lang.
			Assert.Equal(new[] { "house" }, Texts(entries[0], "languageGrp[language/@type='English' and language/@lang='EN-US']/termGrp/term"));
			Assert.Equal(new[] { "Haus" }, Texts(entries[0], "languageGrp[language/@type='German' and language/@lang='DE']/termGrp/term"));
			// The empty Note cell adds no descrip, which leaves only the second column's value.
			Assert.Equal(new[] { "vehicle" }, Texts(entries[1], "descripGrp/descrip"));
			Assert.Equal(new[] { "car", "Auto" }, Texts(entries[1], "languageGrp/termGrp/term"));
			// Each index adds its locale code and then its column name, in column order.
			Assert.Equal(new[] { "EN-US", "English", "DE", "German" }, Texts(xdt, "/Output/Object/Languages/*"));
			Assert.Equal(new[] { "Note" }, Texts(xdt, "/Output/Object/TerminologyFields/Node/TextChild"));
			Assert.Equal(new[] { "Note" }, Texts(xdt, "/Output/Object/Tree/Node/Node[NodeType='1']/TextChild"));
		}

		[Fact]
		public void ExcelFileConvertsWithPicklistValuesInTheDefinition()
		{
			string input = Path.Combine(TempFolder(), "terms.xlsx");
			WriteXlsx(input, new[] {
				new[] { "English", "German", "Subject" },
				new[] { "house", "Haus", "building" },
				new[] { "tree", "Baum", "plant" },
				new[] { "hut", "Hütte", "building" } });
			ExcelToMtiX plugin = new ExcelToMtiX();
			new CsvToMtiX();	// registers the plug-ins' string table, as PluginManager's scan does
			ConversionDefinition definition = Start(plugin, input);

			WizardPage header = plugin.Pages["HeaderPluginPage"];
			header.OnShow();
			MakeIndex(plugin, header, 0, "EN-US");
			MakeIndex(plugin, header, 1, "DE");
			Find<ListBox>(header, "headerFieldsList").SelectedIndex = 2;
			// The combo's item order is taken to match the FieldTypes values, so the enum value
			// serves as the index.
			Find<ComboBox>(header, "fieldTypeCombo").SelectedIndex = (int)FieldTypes.Picklist;
			Assert.True(header.OnNext());
			AddFieldsToEntryLevel(plugin.Pages["DefinitionPluginPage"], 1);

			XmlDocument mtix, xdt;
			Assert.Equal(3, Convert(plugin, definition, out mtix, out xdt));

			Assert.Equal(new[] { "house", "Haus", "tree", "Baum", "hut", "Hütte" }, Texts(mtix, "/mtf/conceptGrp/languageGrp/termGrp/term"));
			// One Subject descrip per row, in row order.
			Assert.Equal(new[] { "building", "plant", "building" }, Texts(mtix, "/mtf/conceptGrp/descripGrp/descrip[@type='Subject']"));
			XmlNode subject = xdt.SelectSingleNode("/Output/Object/TerminologyFields/Node[TextChild='Subject']/Structure");
			Assert.Equal("Picklist", subject["Type"].InnerText);
			// building appears in two rows but is listed once among the picklist values.
			Assert.Equal(new[] { "building", "plant" }, Texts(subject, "PicklistValue"));
		}

		[Fact]
		public void HeaderPageKeepsTheWizardThereWithoutAnIndex()
		{
			string input = Path.Combine(TempFolder(), "terms.csv");
			// The file is tab-separated and the delimiter settings are left as the page shows
			// them.
			File.WriteAllText(input, "English\tNote\nhouse\tbuilding\n", Encoding.UTF8);
			CsvToMtiX plugin = new CsvToMtiX();
			Start(plugin, input);
			plugin.Pages["DelimiterPluginPage"].OnShow();
			plugin.Pages["DelimiterPluginPage"].OnNext();
			// No column is made an index before the definition is checked.
			plugin.Pages["HeaderPluginPage"].OnShow();

			// HeaderPluginPage.OnNext shows oneIndexError and returns false when PreCreate fails.
			Assert.False(plugin.Definition.PreCreate());
			// The message the page would show must exist in the plug-in string table.
			Assert.False(string.IsNullOrEmpty(Localization.GetString("oneIndexError")));
		}

		[Fact]
		public void CsvSessionLoadsWithTheSameSettings()
		{
			string input = Path.Combine(TempFolder(), "terms.csv");
			File.WriteAllText(input, "English;Note\nhouse;building\n", Encoding.UTF8);
			CsvToMtiX plugin = new CsvToMtiX();
			Start(plugin, input);
			WizardPage delimiter = plugin.Pages["DelimiterPluginPage"];
			delimiter.OnShow();
			// Tab stays checked, so the saved separators are expected to hold tab and then
			// semicolon.
			Find<CheckBox>(delimiter, "semicolonCheck").Checked = true;
			Find<CheckBox>(delimiter, "consecutiveCheck").Checked = true;
			Find<NumericUpDown>(delimiter, "columnCountUpDown").Value = 2;
			delimiter.OnNext();
			WizardPage header = plugin.Pages["HeaderPluginPage"];
			header.OnShow();
			MakeIndex(plugin, header, 0, "EN-US");
			header.OnNext();
			AddFieldsToEntryLevel(plugin.Pages["DefinitionPluginPage"], 1);

			string session = Path.Combine(Path.GetDirectoryName(input), "session.xml");
			DataHelper saved = new DataHelper();
			// The settings go through a file on disk and a new XmlDocument before a fresh plug-in
			// loads them, so only what is written to XML survives.
			plugin.Save(saved);
			saved.Content.Save(session);
			XmlDocument document = new XmlDocument();
			document.Load(session);
			DataHelper loaded = new DataHelper();
			loaded.Content = document;
			CsvToMtiX again = new CsvToMtiX();
			again.Load(loaded);

			CsvDefinition settings = (CsvDefinition)again.Definition;
			Assert.Equal("\t;", new string(settings.Separators));
			Assert.Equal(2, settings.ColumnCount);
			Assert.True(settings.ConsecutiveAsOne);
			// The index locale must come back equal to the one chosen on the Header page.
			Assert.Equal(((Index)plugin.Definition.Fields[0]).Locale, Assert.IsType<Index>(settings.Fields[0]).Locale);
			Assert.IsType<DescriptiveField>(settings.Fields[1]);
			DataHelper fields, field = null;
			string label = null;
			settings.DefinitionTree.GetProperty("fields", out fields);
			// The loop keeps the last field entry; with one field added to the entry level, that
			// is the field checked below.
			foreach (string key in fields)
				fields.GetProperty(key, out field);
			field.GetProperty("label", out label);
			Assert.Equal("Note", label);
		}

		[Fact]
		public void CsvReaderCountsConsecutiveSeparatorsAsOneBeforeTheColumnLimit()
		{
			string input = Path.Combine(TempFolder(), "terms.csv");
			File.WriteAllText(input, "house,,Haus,,a building,old\n");
			CsvReader reader = new CsvReader(input);
			reader.Separator = new[] { ',' };
			reader.ColumnCount = 3;
			reader.ConsecutiveAsOne = true;
			// With consecutive separators counted as one, each ",," splits once; at the third
			// column the reader stops splitting, so the third value keeps "a building,old" with
			// its comma.
			Assert.Equal(new[] { "house", "Haus", "a building,old" }, reader.GetNextLine());
			reader.Close();
		}

		[Fact]
		public void LanguageControlEventsRemoveNothingBeforeAnAdd()
		{
			Assembly controls = typeof(TControlsLib.LcidConverterClass).Assembly;
			// The event providers are built with a null argument, and the test only needs each
			// remove call to return without an exception.
			object combo = Activator.CreateInstance(controls.GetType("TControlsLib._ILangComboEvents_EventProvider"), new object[] { null });
			combo.GetType().GetMethod("remove_OnSelectionChanged").Invoke(combo, new object[] { new TControlsLib._ILangComboEvents_OnSelectionChangedEventHandler(delegate { }) });
			object list = Activator.CreateInstance(controls.GetType("TControlsLib._IHtmlListEvents_EventProvider"), new object[] { null });
			list.GetType().GetMethod("remove_OnDblClick").Invoke(list, new object[] { new TControlsLib._IHtmlListEvents_OnDblClickEventHandler(delegate { }) });
		}

		[Fact]
		public void DuplicateLabelsAreNumberedInColumnOrder()
		{
			string[] labels = { "Note", "English", "Note", "Note", "German" };
			// Labels are changed in place: only repeated labels get " #n", numbered by appearance
			// from left to right, and RemoveDuplicateMarks strips the suffix again.
			Builder.MakeDuplicateMarks(labels);
			Assert.Equal(new[] { "Note #1", "English", "Note #2", "Note #3", "German" }, labels);
			Assert.Equal("Note", Builder.RemoveDuplicateMarks(labels[3]));
		}

		private static string TempFolder()
		{
			// A new GUID per call keeps each test's files apart; the N format gives 32 hex digits
			// without hyphens.
			string folder = Path.Combine(Path.GetTempPath(), "spreadsheet-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		/// <summary>
		/// What the Input page leaves: the file names, the plug-in's Init, and its pages initialised
		/// under a wizard.
		/// </summary>
		private static ConversionDefinition Start(SpreadSheetToMtiX plugin, string input)
		{
			ConversionDefinition definition = new ConversionDefinition();
			definition.InputFileName = input;
			// ChangeExtension replaces only the last extension, so terms.csv becomes terms.mtf.xml
			// and terms.xdt.
			definition.OutputFileName = Path.ChangeExtension(input, ".mtf.xml");
			definition.DefinitionFileName = Path.ChangeExtension(input, ".xdt");
			definition.ConversionPlugin = plugin;
			// The plug-in is initialised before its pages, and every page shares one
			// WizardController before its own Init runs.
			plugin.Init();
			WizardController wizard = new WizardController();
			foreach (WizardPage page in ((IWizardPagesHost)plugin).Pages)
			{
				page.WizardController = wizard;
				page.Init();
			}
			return definition;
		}

		private static void MakeIndex(SpreadSheetToMtiX plugin, WizardPage header, int row, string locale)
		{
			// Finds the display name whose Locales value is the given code; First throws if no
			// language has that code.
			string language = plugin.Definition.Locales.Keys.Cast<string>().First(name => (string)plugin.Definition.Locales[name] == locale);
			Find<ListBox>(header, "headerFieldsList").SelectedIndex = row;
			Find<RadioButton>(header, "indexRadio").Checked = true;
			ComboBox locales = Find<ComboBox>(header, "localeCombo");
			// The locale combo is matched by exact display name, not by locale code.
			locales.SelectedIndex = locales.FindStringExact(language);
		}

		/// <summary>
		/// Selects the first count available fields on the Definition page and adds them to the entry
		/// level, as the Add button does.
		/// </summary>
		private static void AddFieldsToEntryLevel(WizardPage page, int count)
		{
			Form form = new Form();
			form.Controls.Add(page);
			page.Visible = true;
			// PerformClick raises Click only when the button can be selected, which needs it and
			// its parents visible, so the page is hosted on a shown form.
			form.Show();
			page.OnShow();
			ListBox fields = Find<ListBox>(page, "fieldsList");
			// Clearing first leaves exactly the first count items selected; SetSelected throws if
			// count exceeds the list.
			fields.ClearSelected();
			for (int i = 0; i < count; i++)
				fields.SetSelected(i, true);
			Find<Button>(page, "addButton").PerformClick();
			Assert.True(page.OnNext());
			form.Close();
		}

		private static int Convert(SpreadSheetToMtiX plugin, ConversionDefinition definition, out XmlDocument mtix, out XmlDocument xdt)
		{
			// PreProcess and PostProcess are repeated until they return false, and Execute until
			// it returns null.
			while (plugin.PreProcess()) { }
			MtiXWriter writer = new MtiXWriter(definition.OutputFileName);
			int count = 0;
			XmlDocument entry;
			while ((entry = plugin.Execute()) != null)
			{
				// Entries whose root element has no children are neither written nor counted.
				if (entry.DocumentElement.FirstChild != null)
				{
					writer.Write(entry);
					count++;
				}
			}
			// The writer is closed before the output file is reloaded below.
			writer.Close();
			while (plugin.PostProcess()) { }
			// The definition file holds the returned document's InnerXml, so it has no XML
			// declaration of its own.
			File.WriteAllText(definition.DefinitionFileName, plugin.CreateTermbaseDefinition().InnerXml);
			plugin.Dispose();

			mtix = new XmlDocument();
			mtix.Load(definition.OutputFileName);
			xdt = new XmlDocument();
			xdt.Load(definition.DefinitionFileName);
			return count;
		}

		private static T Find<T>(Control page, string name) where T : Control
		{
			// The search includes nested controls; indexing throws if the name is missing and the
			// cast throws if the type differs.
			return (T)page.Controls.Find(name, true)[0];
		}

		private static string[] Texts(XmlNode node, string xpath)
		{
			// Returns the inner texts of the matches in document order, or an empty array when
			// nothing matches.
			return node.SelectNodes(xpath).Cast<XmlNode>().Select(n => n.InnerText).ToArray();
		}

		/// <summary>
		/// A one-sheet workbook with inline strings: the few parts of the Office Open XML package a
		/// reader needs.
		/// </summary>
		private static void WriteXlsx(string file, string[][] rows)
		{
			const string main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
			const string rels = "http://schemas.openxmlformats.org/package/2006/relationships";
			const string officeRels = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
			// Cells hold inline strings, so the package needs no shared strings part; text is
			// inserted unescaped, so values must not contain markup characters.
			StringBuilder sheet = new StringBuilder("<worksheet xmlns=\"" + main + "\"><sheetData>");
			for (int r = 0; r < rows.Length; r++)
			{
				sheet.Append("<row r=\"" + (r + 1) + "\">");
				for (int c = 0; c < rows[r].Length; c++)
					sheet.Append("<c r=\"" + (char)('A' + c) + (r + 1) + "\" t=\"inlineStr\"><is><t>" + rows[r][c] + "</t></is></c>");
				sheet.Append("</row>");
			}
			sheet.Append("</sheetData></worksheet>");
			using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
			{
				// The content types map the rels and xml extensions and name the workbook and
				// sheet parts.
				Add(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
					+ "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
					+ "<Default Extension=\"xml\" ContentType=\"application/xml\"/>"
					+ "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>"
					+ "<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
				// The package relationship points to the workbook, the workbook names one sheet by
				// rId1, and the workbook relationships resolve rId1 to the sheet part.
				Add(zip, "_rels/.rels", "<Relationships xmlns=\"" + rels + "\"><Relationship Id=\"rId1\" Type=\"" + officeRels + "/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
				Add(zip, "xl/workbook.xml", "<workbook xmlns=\"" + main + "\" xmlns:r=\"" + officeRels + "\"><sheets><sheet name=\"Terms\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
				Add(zip, "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"" + rels + "\"><Relationship Id=\"rId1\" Type=\"" + officeRels + "/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
				Add(zip, "xl/worksheets/sheet1.xml", sheet.ToString());
			}
		}

		private static void Add(ZipArchive zip, string name, string text)
		{
			// The UTF-8 encoding writes no byte-order mark, and disposing the writer closes the
			// entry stream before the next entry is created.
			using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
				writer.Write(text);
		}
	}
}
