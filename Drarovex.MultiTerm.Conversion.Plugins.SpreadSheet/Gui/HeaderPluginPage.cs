/*
 * Lets the user mark each spreadsheet header field as an index field with a locale or as a
 * descriptive field with a data type. The header list and parent.Definition.Fields are read by the
 * same selected index, so both must hold the same fields in the same order. Choosing a radio
 * button replaces the field object at that index. The combos change the locale or type of
 * whichever object is current. Language display names come from a hidden language control and are
 * mapped to codes in parent.Definition.Locales.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Drarovex.MultiTerm.Wizard;
using Drarovex.MultiTerm.Utility;
using Drarovex.MultiTerm.Builders.TermbaseDefinition;

namespace Drarovex.MultiTerm.Conversion.Plugins.SpreadSheet.Gui
{
	/// <summary>
	/// Summary description for HeaderPluginPage.
	/// </summary>
	[Help(109, "MTConvert1033.chm")]
	internal class HeaderPluginPage : WizardPage
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox headerFieldsList;
		private System.Windows.Forms.ComboBox localeCombo;
		private System.Windows.Forms.ComboBox fieldTypeCombo;
		private System.Windows.Forms.RadioButton descriptiveRadio;
		private System.Windows.Forms.RadioButton indexRadio;
		private System.Windows.Forms.Panel panel2;
		private enum FieldTypes
		{
			Index = 0,
			DescriptiveField = 1
		}

		/// <summary>
		/// Owner whose Definition holds the fields and locales this page edits.
		/// </summary>
		private SpreadSheetToMtiX parent;
		private AxTControlsLib.AxLangCombo axLangCombo1;
		private System.Windows.Forms.CheckBox sublangsCheck;

		public HeaderPluginPage(SpreadSheetToMtiX parent)
		{
			this.parent = parent;
			InitializeComponent();		
			Localization.AddLocalizableForm(this);
		}


		public override void Init()
		{
			base.Init();
			Title = Localization.GetString("headerPageTitle");
			Description = Localization.GetString("headerPageDescription");
			FillLanguageCombo();
		
		}

		public override void OnShow()
		{			
			base.OnShow ();
			parent.OnHeaderPageShow();  
			// Selecting the first entry raises SelectedIndexChanged, which sets the radios and
			// combos from that field, so the list needs at least one item here.
			headerFieldsList.SelectedIndex = 0;
			if (localeCombo.SelectedIndex == -1)
			{
				localeCombo.SelectedIndex = 0;
			}
			if (fieldTypeCombo.SelectedIndex == -1)
			{
				fieldTypeCombo.SelectedIndex = 0;
			}
		
		}

	

		public override bool OnNext()
		{
			// Returning false keeps the wizard on this page until PreCreate accepts the field
			// definitions.
			if (!parent.Definition.PreCreate())
			{
				MessageBox.Show(Localization.GetString("oneIndexError"), WizardController.Title );
				return false;
			}
			return true;
		}
	

	

	


		/// <summary>
		/// Gets a reference to the header field list.
		/// </summary>
		public ListBox HeaderList
		{
			get
			{
				return headerFieldsList;
			}
		}


		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HeaderPluginPage));
			this.panel1 = new System.Windows.Forms.Panel();
			this.headerFieldsList = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.axLangCombo1 = new AxTControlsLib.AxLangCombo();
			this.sublangsCheck = new System.Windows.Forms.CheckBox();
			this.localeCombo = new System.Windows.Forms.ComboBox();
			this.fieldTypeCombo = new System.Windows.Forms.ComboBox();
			this.descriptiveRadio = new System.Windows.Forms.RadioButton();
			this.indexRadio = new System.Windows.Forms.RadioButton();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axLangCombo1)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.headerFieldsList,
																				 this.label1});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel1.Location = new System.Drawing.Point(14, 7);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(225, 271);
			this.panel1.TabIndex = 0;
			// 
			// headerFieldsList
			// 
			this.headerFieldsList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.headerFieldsList.Location = new System.Drawing.Point(0, 16);
			this.headerFieldsList.Name = "headerFieldsList";
			this.headerFieldsList.Size = new System.Drawing.Size(225, 251);
			this.headerFieldsList.TabIndex = 1;
			this.headerFieldsList.SelectedIndexChanged += new System.EventHandler(this.headerFieldsList_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(225, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "&Header fields:";
			// 
			// panel2
			// 
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.axLangCombo1,
																				 this.sublangsCheck,
																				 this.localeCombo,
																				 this.fieldTypeCombo,
																				 this.descriptiveRadio,
																				 this.indexRadio});
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(239, 7);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(347, 271);
			this.panel2.TabIndex = 1;
			// 
			// axLangCombo1
			// 
			this.axLangCombo1.ContainingControl = this;
			this.axLangCombo1.Location = new System.Drawing.Point(240, 224);
			this.axLangCombo1.Name = "axLangCombo1";
			this.axLangCombo1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axLangCombo1.OcxState")));
			this.axLangCombo1.Size = new System.Drawing.Size(75, 22);
			this.axLangCombo1.TabIndex = 5;
			this.axLangCombo1.Visible = false;
			// 
			// sublangsCheck
			// 
			this.sublangsCheck.Checked = true;
			this.sublangsCheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.sublangsCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.sublangsCheck.Location = new System.Drawing.Point(32, 72);
			this.sublangsCheck.Name = "sublangsCheck";
			this.sublangsCheck.Size = new System.Drawing.Size(160, 16);
			this.sublangsCheck.TabIndex = 2;
			this.sublangsCheck.Text = "&Show sub-languages";
			this.sublangsCheck.Visible = false;
			this.sublangsCheck.CheckedChanged += new System.EventHandler(this.sublangsCheck_CheckedChanged);
			// 
			// localeCombo
			// 
			this.localeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.localeCombo.Items.AddRange(new object[] {
															 "EN",
															 "DE",
															 "FR"});
			this.localeCombo.Location = new System.Drawing.Point(32, 40);
			this.localeCombo.Name = "localeCombo";
			this.localeCombo.Size = new System.Drawing.Size(240, 21);
			this.localeCombo.TabIndex = 1;
			this.localeCombo.SelectedIndexChanged += new System.EventHandler(this.localeCombo_SelectedIndexChanged);
			// 
			// fieldTypeCombo
			// 
			this.fieldTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fieldTypeCombo.Items.AddRange(new object[] {
																"Text",
																"Number",
																"Boolean",
																"Date",
																"Picklist",
																"Multimedia File"});
			this.fieldTypeCombo.Location = new System.Drawing.Point(32, 152);
			this.fieldTypeCombo.Name = "fieldTypeCombo";
			this.fieldTypeCombo.Size = new System.Drawing.Size(240, 21);
			this.fieldTypeCombo.TabIndex = 4;
			this.fieldTypeCombo.SelectedIndexChanged += new System.EventHandler(this.fieldTypeCombo_SelectedIndexChanged);
			// 
			// descriptiveRadio
			// 
			this.descriptiveRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.descriptiveRadio.Location = new System.Drawing.Point(16, 128);
			this.descriptiveRadio.Name = "descriptiveRadio";
			this.descriptiveRadio.Size = new System.Drawing.Size(240, 24);
			this.descriptiveRadio.TabIndex = 3;
			this.descriptiveRadio.Text = "&Descriptive field";
			this.descriptiveRadio.CheckedChanged += new System.EventHandler(this.descriptiveRadio_CheckedChanged);
			// 
			// indexRadio
			// 
			this.indexRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.indexRadio.Location = new System.Drawing.Point(16, 16);
			this.indexRadio.Name = "indexRadio";
			this.indexRadio.Size = new System.Drawing.Size(240, 24);
			this.indexRadio.TabIndex = 0;
			this.indexRadio.Text = "&Index field";
			this.indexRadio.CheckedChanged += new System.EventHandler(this.indexRadio_CheckedChanged);
			// 
			// HeaderPluginPage
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel2,
																		  this.panel1});
			this.DockPadding.Bottom = 7;
			this.DockPadding.Left = 14;
			this.DockPadding.Right = 14;
			this.DockPadding.Top = 7;
			this.Name = "HeaderPluginPage";
			this.Size = new System.Drawing.Size(600, 285);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.axLangCombo1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

	

		private void headerFieldsList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			object field = GetCurrentField();
			// The type name must match exactly, so any field that is not exactly DescriptiveField
			// is handled as an Index. Checking a radio fires its CheckedChanged handler, which
			// replaces the field with a new object built from the current combo values. The combo
			// assignments that follow then copy the old field's type or locale onto that new
			// object.
			if (field.GetType().ToString() == "Drarovex.MultiTerm.Builders.TermbaseDefinition.DescriptiveField")
			{
				descriptiveRadio.Checked = true;
				fieldTypeCombo.SelectedIndex = (int)((DescriptiveField)field).Type;
			}
			else
			{
				indexRadio.Checked = true;
				// If the locale is not among the combo items, FindStringExact returns -1 and the
				// combo is left with no selection.
				localeCombo.SelectedIndex = localeCombo.FindStringExact(((Index)field).Locale);
			}

			EnableControls();

			// For a definition loaded from a session, only the radio that is already checked stays
			// enabled, so the field kind cannot be switched.
			if (parent.ConversionDefinition.LoadFromSession)
			{
				descriptiveRadio.Enabled = descriptiveRadio.Checked;
				indexRadio.Enabled = indexRadio.Checked;
			}
		}

		private void indexRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			
			EnableControls();

			int index = headerFieldsList.SelectedIndex;
			string fieldName = (string)headerFieldsList.SelectedItem;
			if (indexRadio.Checked)
			{
				parent.Definition.Fields[index] = new Index(fieldName, localeCombo.Text);
			}
		}

		private void descriptiveRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableControls();

			int index = headerFieldsList.SelectedIndex;
			string fieldName = (string)headerFieldsList.SelectedItem;
			if (descriptiveRadio.Checked)
			{
				DescriptiveField field = new DescriptiveField(fieldName);
				// The selected index is cast directly, so the combo items must stay in the same
				// order as the FieldTypes values.
				field.Type= (Drarovex.MultiTerm.Builders.TermbaseDefinition.FieldTypes)fieldTypeCombo.SelectedIndex;
				parent.Definition.Fields[index] = field;
		
			}
		}

		private void EnableControls()
		{
			fieldTypeCombo.Enabled = descriptiveRadio.Checked;

			localeCombo.Enabled = indexRadio.Checked;		
			sublangsCheck.Enabled = indexRadio.Checked;
		}

		private void localeCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			object field = GetCurrentField();
			if (field.GetType().ToString() == "Drarovex.MultiTerm.Builders.TermbaseDefinition.Index")
			{
				Index f = (Index)field;
				f.Locale = localeCombo.Text;
			}

		}

		private void fieldTypeCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			object field = GetCurrentField();
			if (field.GetType().ToString() == "Drarovex.MultiTerm.Builders.TermbaseDefinition.DescriptiveField")
			{
				DescriptiveField f = (DescriptiveField)field;
				f.Type = (Drarovex.MultiTerm.Builders.TermbaseDefinition.FieldTypes)fieldTypeCombo.SelectedIndex;
			}
			EnableControls();
		}

		private object GetCurrentField()
		{
			int index = headerFieldsList.SelectedIndex;
			return parent.Definition.Fields[index];
		}

		private void FillLanguageCombo () 
		{

			localeCombo.Items.Clear();
			parent.Definition.Locales.Clear();
			axLangCombo1.Clear();

			axLangCombo1.AddAllSystemLanguages(TControlsLib.mtLanguageSupport.mtAllKnownLanguages, sublangsCheck.Checked);

			TControlsLib.LcidConverter lcidConverter = new TControlsLib.LcidConverterClass();
			foreach (TControlsLib.Language language in axLangCombo1.Languages )
			{
				localeCombo.Items.Add(language.DisplayName);


				string lang= lcidConverter.IsoAbbreviationFromLcid(language.Lcid);
				// A five-character code whose first two characters repeat at positions 3 and 4 is
				// shortened, so "ab-ab" becomes "ab".
				if (lang.Length == 5 && lang[0] == lang[3] && lang[1] == lang[4])
					lang = lang.Substring(0, 2);

				parent.Definition.Locales.Add(language.DisplayName, lang);
			}	
			// Sorting is switched on after filling, so the display names appear in alphabetical
			// order.
			localeCombo.Sorted = true;
		}

		private void sublangsCheck_CheckedChanged(object sender, System.EventArgs e)
		{
            string selected = (string)localeCombo.SelectedItem;
			FillLanguageCombo();
			// FindString matches by prefix. If the old name is gone, the first item that the old
			// name starts with is chosen instead. If none matches, the index stays -1 and the
			// selection is cleared.
			int index = localeCombo.FindString(selected);
			if (index == -1)
			{
				for (int i = 0; i < localeCombo.Items.Count; i++)
				{
					if (selected.StartsWith((string)localeCombo.Items[i]))
					{
						index = i;
						break;
					}
				}
			}
			localeCombo.SelectedIndex = index;
		}
	}
}
