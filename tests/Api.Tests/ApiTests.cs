using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Drarovex.MultiTerm.Builders.TermbaseDefinition;
using Drarovex.MultiTerm.Conversion.Api;
using Drarovex.MultiTerm.Conversion.Wizard;
using Drarovex.MultiTerm.Conversion.Plugins.SpreadSheet;
using Drarovex.MultiTerm.Plugins;
using Drarovex.MultiTerm.Utility;
using Drarovex.MultiTerm.Wizard;
using Xunit;

namespace Drarovex.MultiTerm.Tests
{
	/// <summary>
	/// Api.Main as a hosting program calls it, on a CSV session saved as the wizard saves it
	/// (ConversionDefinition.Content), with the spreadsheet plug-in found by PluginManager.
	/// </summary>
	public class ApiTests
	{
		[Fact]
		public void CreateAndProcessConvertSavedSessionWithoutWizard()
		{
			Main api = new Main(Plugins());
			ConversionDefinition definition = api.Create(Session());

			RunWizard(delegate { api.Process(definition); }, null);

			Assert.Equal(2, definition.EntryCount);
			XmlDocument mtix = Load(definition.OutputFileName);
			Assert.Equal("a building", mtix.SelectSingleNode("/mtf/conceptGrp[1]/descripGrp/descrip[@type='Note']").InnerText);
			Assert.Equal("Auto", mtix.SelectSingleNode("/mtf/conceptGrp[2]/languageGrp[language/@type='German' and language/@lang='DE']/termGrp/term").InnerText);
			Assert.Equal("EN-US", Load(definition.DefinitionFileName).SelectSingleNode("/Output/Object/Languages/ItemLocale").InnerText);
		}

		[Fact]
		public void EditWithWizardKeepsEditOnFinishAndRestoresOnCancel()
		{
			Main api = new Main(Plugins());
			ConversionDefinition definition = api.Create(Session());
			string saved = definition.Content.OuterXml;

			RunWizard(delegate { api.EditWithWizard(definition, ProcessStyles.NoProcess); }, "finishButton");
			string edited = definition.Content.OuterXml;
			Assert.Equal(saved.Replace("consecutiveAsOne\">False", "consecutiveAsOne\">True"), edited);
			Assert.False(File.Exists(definition.OutputFileName));

			RunWizard(delegate { api.EditWithWizard(definition, ProcessStyles.NoProcess); }, "cancelButton");
			Assert.Equal(edited, definition.Content.OuterXml);
		}

		[Fact]
		public void ProcessWithWizardConvertsSavedDefinition()
		{
			Main api = new Main(Plugins());
			ConversionDefinition definition = api.Create(Session());

			// The Process page's controls are changed from the wizard's thread only.
			Control.CheckForIllegalCrossThreadCalls = true;
			string[] shown = RunWizard(delegate { api.ProcessWithWizard(definition); }, "finishButton");
			Control.CheckForIllegalCrossThreadCalls = false;

			Assert.Equal(new[] { "IntroPage", "OptionPage", "SummaryPage", "ProcessPage", "FinishPage" }, shown);
			Assert.Equal(ProcessStyles.PerformProcessOnly, api.ProcessStyle);
			Assert.Equal(2, Load(definition.OutputFileName).SelectNodes("/mtf/conceptGrp").Count);
			Assert.True(File.Exists(definition.DefinitionFileName));
			Assert.Equal("2", Load(definition.LogFileName).SelectSingleNode("/log/item[@type='EntryCount']").InnerText);
		}

		[Fact]
		public void SystemMenuAboutItemOpensAboutDialog()
		{
			ConversionWizard wizard = new ConversionWizard();
			wizard.Definition = new ConversionDefinition();
			wizard.Definition.ConversionPlugins = Plugins();
			wizard.Init();
			// WM_SYSCOMMAND with the About item's id, as the system menu sends it.
			object[] message = { Message.Create(wizard.Handle, 0x0112, (IntPtr)111, IntPtr.Zero) };
			MethodInfo wndProc = typeof(ConversionWizard).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

			string[] shown = RunWizard(delegate { wndProc.Invoke(wizard, message); }, null);

			Assert.Equal(new[] { "About MultiTerm Convert" }, shown);
			wizard.Dispose();
		}

		[Fact]
		public void OptionAndInputPagesStayOnMissingFiles()
		{
			Main api = new Main(Plugins());
			string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");

			string[] shown = RunWizard(delegate { api.CreateWithWizard(ProcessStyles.PerformProcess); }, null,
				delegate(WizardPage page, int messages)
				{
					// A session to load that does not exist, then after its message a new session.
					if (page.Key == "OptionPage")
					{
						((RadioButton)page.Controls.Find(messages == 0 ? "editRadio" : "newRadio", true)[0]).Checked = true;
						page.Controls.Find("existingSettingsText", true)[0].Text = missing;
					}
					if (page.Key != "InputPage")
						return "nextButton";
					page.Controls.Find("inputText", true)[0].Text = missing;
					return messages == 1 ? "nextButton" : "cancelButton";
				});

			// Each page shown again after its message: the wizard stayed on it.
			Assert.Equal(new[] { "IntroPage", "OptionPage", Localization.GetString("sessionNotExists"), "OptionPage", "PluginsPage",
				"InputPage", Localization.GetString("inputFileNotExists"), "InputPage", Localization.GetString("onCancel") }, shown);
		}

		/// <summary>
		/// The spreadsheet plug-ins, found as the program finds them in its Plugins folder.
		/// </summary>
		private static PluginCollection Plugins()
		{
			PluginManager manager = new PluginManager();
			manager.FilterInterfaceNames = new string[] { "Drarovex.MultiTerm.Plugins.IPlugin" };
			manager.PluginsFolder = Path.GetDirectoryName(typeof(CsvToMtiX).Assembly.Location);
			manager.PluginsExtension = Path.GetFileName(typeof(CsvToMtiX).Assembly.Location);
			return manager["Drarovex.MultiTerm.Conversion.Api.IConversionPlugin"];
		}

		/// <summary>
		/// A session file of a CSV conversion: the settings set as the Delimiter, Header and
		/// Definition pages set them (two indexes, a Note field at the entry level), saved and
		/// loaded as the Option page does.
		/// </summary>
		private static XmlDocument Session()
		{
			string folder = Path.Combine(Path.GetTempPath(), "api-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "terms.csv"), "English,German,Note\nhouse,Haus,a building\ncar,Auto,a vehicle\n");

			CsvToMtiX plugin = (CsvToMtiX)Plugins()[typeof(CsvToMtiX).GUID];
			CsvDefinition settings = (CsvDefinition)plugin.Definition;
			settings.Separators = new char[] { ',' };
			settings.ColumnCount = 3;
			settings.Fields.Add(0, new Index("English", CultureInfo.GetCultureInfo("en-US").DisplayName));
			settings.Fields.Add(1, new Index("German", CultureInfo.GetCultureInfo("de-DE").DisplayName));
			settings.Fields.Add(2, new DescriptiveField("Note"));
			DataHelper entryFields = new DataHelper();
			entryFields.SetProperty("field0", Node("Note", "0"));
			DataHelper indexes = new DataHelper();
			indexes.SetProperty(null, Node("English", null));
			indexes.SetProperty(null, Node("German", null));
			settings.DefinitionTree = new DataHelper();
			settings.DefinitionTree.SetProperty("fields", entryFields);
			settings.DefinitionTree.SetProperty("indexes", indexes);

			ConversionDefinition definition = new ConversionDefinition();
			definition.ConversionPlugin = plugin;
			definition.InputFileName = Path.Combine(folder, "terms.csv");
			definition.OutputFileName = Path.Combine(folder, "terms.xml");
			definition.DefinitionFileName = Path.Combine(folder, "terms.xdt");
			definition.LogFileName = Path.Combine(folder, "terms.log");
			definition.Content.Save(Path.Combine(folder, "session.xml"));
			return Load(Path.Combine(folder, "session.xml"));
		}

		/// <summary>
		/// A node as the Definition page saves it: a field with its tag, or an index with its term.
		/// </summary>
		private static DataHelper Node(string label, string tag)
		{
			DataHelper node = new DataHelper();
			node.SetProperty("label", label);
			if (tag != null)
				node.SetProperty("tag", tag);
			node.SetProperty("fields", new DataHelper());
			if (tag == null)
			{
				DataHelper term = new DataHelper();
				term.SetProperty("fields", new DataHelper());
				node.SetProperty("term", term);
			}
			return node;
		}

		/// <summary>
		/// Runs the modal wizard and clicks through it from a timer: Next whenever it is enabled,
		/// then lastButton on the Finish page, or Cancel on the Header page. On the Delimiter page
		/// "consecutive delimiters as one" is ticked for a Finish run and unticked for a Cancel run.
		/// When given, page fills the current page, given the number of other forms seen so far,
		/// and names the button to click instead. Other forms (message boxes, About) are answered
		/// Yes. Returns the keys of the pages shown, with each other form's text where it opened.
		/// </summary>
		private static string[] RunWizard(Action run, string lastButton, Func<WizardPage, int, string> page = null)
		{
			List<string> shown = new List<string>();
			int ticks = 0;
			int forms = 0;
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (!(form is WizardController))
					{
						// Mono's message box draws its text from this field.
						FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
						if (form.DialogResult == DialogResult.None)
						{
							shown.Add(text != null ? (string)text.GetValue(form) : form.Text);
							forms++;
						}
						form.DialogResult = DialogResult.Yes;
						return;
					}
				}
				if (Application.OpenForms.Count == 0)
					return;
				WizardController wizard = (WizardController)Application.OpenForms[0];
				string key = wizard.CurrentPage.Key;
				if (shown.Count == 0 || shown[shown.Count - 1] != key)
					shown.Add(key);
				if (key == "DelimiterPluginPage")
					((CheckBox)wizard.CurrentPage.Controls.Find("consecutiveCheck", true)[0]).Checked = lastButton == "finishButton";
				string name = "nextButton";
				if (key == "FinishPage" || (key == "HeaderPluginPage" && lastButton == "cancelButton"))
					name = lastButton;
				if (page != null)
					name = page(wizard.CurrentPage, forms);
				Button button = (Button)wizard.Controls.Find(name, true)[0];
				if (++ticks > 600)
					wizard.DialogResult = DialogResult.OK;
				// Clicked after this tick, so that a message box it opens gets ticks too.
				if (button.Enabled)
					wizard.BeginInvoke(new MethodInvoker(button.PerformClick));
			};
			timer.Start();
			run();
			timer.Dispose();
			return shown.ToArray();
		}

		private static XmlDocument Load(string file)
		{
			XmlDocument document = new XmlDocument();
			document.Load(file);
			return document;
		}
	}
}
