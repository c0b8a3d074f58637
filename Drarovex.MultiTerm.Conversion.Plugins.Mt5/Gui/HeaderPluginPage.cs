/*
 * Lets the user pick a locale for each index and each descriptive field of the parent's termbase
 * definition, and choose manual field mapping. Showing the page turns the stored locale codes into
 * display names, fills the two lists and selects the first entries. Selecting a list entry shows
 * its locale in the matching combo, and changing that combo writes the display name back into the
 * definition item. Leaving the page by Next or Back turns display names back into codes and stores
 * the manual flag. Both combos are filled from one hidden language control, and the two maps
 * shared by the combos are rebuilt on every fill.
 */
using System;
using System.Drawing;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using Drarovex.MultiTerm.Wizard;
using Drarovex.MultiTerm.Utility;
using Drarovex.MultiTerm.Builders;
using TermbaseDefinition = Drarovex.MultiTerm.Builders.TermbaseDefinition;

namespace Drarovex.MultiTerm.Conversion.Plugins.Mt5.Gui
{
	[HelpAttribute(105, "MTConvert1033.chm")]	
    internal class HeaderPluginPage : WizardPage
    {
        private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox localeCombo;
        private System.Windows.Forms.Panel panel2;

		private Mt5ToMtiX parent;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListBox indexList;
		private System.Windows.Forms.CheckBox sublangsCheck;
		/// <summary>
		/// Maps a language display name to its locale code; revLocales holds the reverse direction.
		/// Both are cleared on every fill, so they reflect the combo filled last.
		/// </summary>
		private System.Collections.Specialized.ListDictionary locales;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ListBox fieldList;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox locale1Combo;
		private System.Windows.Forms.CheckBox sublangs1Check;
		private System.Windows.Forms.CheckBox manualCheck;
		/// <summary>
		/// Kept hidden and used only as the source of the language list and the LCIDs.
		/// </summary>
		private AxTControlsLib.AxLangCombo axLangCombo1;
		private System.Collections.Specialized.ListDictionary revLocales;


		/// <summary>
		/// This pages of the wizard give some information about the files to convert.
		/// </summary>
        public HeaderPluginPage (Mt5ToMtiX parent)
        {
			this.parent = parent;

			locales = new ListDictionary();
			revLocales = new ListDictionary();
			
			InitializeComponent();		    
			
			Localization.AddLocalizableForm( this );
        }
		
		
		public override void Init()
		{			
			base.Init ();
		
			Title = Localization.GetString( "headerPageTitle" );
			Description = Localization.GetString( "headerPageDescription" );
			
			FillLanguageCombo( localeCombo, sublangsCheck );
			FillLanguageCombo( locale1Combo, sublangs1Check );
		}


		
		public override void OnShow()
		{
			base.OnShow ();

			// Must run before the lists are filled, because the selection handlers match a locale
			// against combo items with FindStringExact, and those items are display names, not
			// codes.
			ReverseLocalesIndex( true );
			ReverseLocalesField( true );

			indexList.Items.Clear( );
			fieldList.Items.Clear( );
							
			foreach( TermbaseDefinition.Index idx in parent.DefinitionBuilder.Indexes )
			{
				indexList.Items.Add( idx.Label );
			}
			
			foreach( TermbaseDefinition.DescriptiveField fld in parent.DefinitionBuilder.DescriptiveFields )
			{
				// exclude fields that can contain picture data because we do not support that yet.
				if (fld.Label != "Graphic")
				{
					fieldList.Items.Add( fld.Label );
				}
			}

			// Setting the selection raises SelectedIndexChanged, which shows that item's locale. An
			// empty list keeps no selection.
			if( indexList.Items.Count > 0 ) indexList.SelectedIndex = 0;
			if( fieldList.Items.Count > 0 ) fieldList.SelectedIndex = 0;
				
			if( localeCombo.SelectedIndex == -1 )
			{
				// A combo left with no selection falls back to its first item.
				localeCombo.SelectedIndex = 0;
			}
			if( locale1Combo.SelectedIndex == -1 )
			{
				locale1Combo.SelectedIndex = 0;
			}
				
			manualCheck.Checked = parent.Definition.Manual;
		}


		
		public override bool OnNext()
		{
			// Undoes the conversion made in OnShow so the definition leaves the page holding
			// codes; OnShow converts again on the next visit.
			ReverseLocalesIndex( false );
			ReverseLocalesField( false );
			
			parent.Definition.Manual = manualCheck.Checked;
			
			// The definition and rename pages take part in the wizard only while manual mapping is
			// checked.
			WizardController.Pages["DefinitionPluginPage"].Enabled = manualCheck.Checked;
			WizardController.Pages["RenamePluginPage"].Enabled = manualCheck.Checked;
			
			return true;
		}
		
		
		
		public override bool OnBack()
		{
			ReverseLocalesIndex( false );
			ReverseLocalesField( false );
			
			parent.Definition.Manual = manualCheck.Checked;

			return true;
		}
		

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HeaderPluginPage));
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.sublangsCheck = new System.Windows.Forms.CheckBox();
            this.localeCombo = new System.Windows.Forms.ComboBox();
            this.indexList = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.fieldList = new System.Windows.Forms.ListBox();
            this.label3 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.axLangCombo1 = new AxTControlsLib.AxLangCombo();
            this.manualCheck = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.sublangs1Check = new System.Windows.Forms.CheckBox();
            this.locale1Combo = new System.Windows.Forms.ComboBox();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axLangCombo1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                 this.label2,
                                                                                 this.sublangsCheck,
                                                                                 this.localeCombo,
                                                                                 this.indexList,
                                                                                 this.label1});
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(14, 7);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(572, 129);
            this.panel1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label2.Location = new System.Drawing.Point(248, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(304, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "&Locale:";
            // 
            // sublangsCheck
            // 
            this.sublangsCheck.Checked = true;
            this.sublangsCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.sublangsCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.sublangsCheck.Location = new System.Drawing.Point(248, 48);
            this.sublangsCheck.Name = "sublangsCheck";
            this.sublangsCheck.Size = new System.Drawing.Size(296, 16);
            this.sublangsCheck.TabIndex = 4;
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
            this.localeCombo.Location = new System.Drawing.Point(248, 16);
            this.localeCombo.Name = "localeCombo";
            this.localeCombo.Size = new System.Drawing.Size(240, 21);
            this.localeCombo.TabIndex = 3;
            this.localeCombo.SelectedIndexChanged += new System.EventHandler(this.localeCombo_SelectedIndexChanged);
            // 
            // indexList
            // 
            this.indexList.Location = new System.Drawing.Point(0, 16);
            this.indexList.Name = "indexList";
            this.indexList.Size = new System.Drawing.Size(225, 108);
            this.indexList.TabIndex = 1;
            this.indexList.SelectedIndexChanged += new System.EventHandler(this.indexList_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(225, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "&Indexes:";
            // 
            // fieldList
            // 
            this.fieldList.Location = new System.Drawing.Point(0, 147);
            this.fieldList.Name = "fieldList";
            this.fieldList.Size = new System.Drawing.Size(225, 121);
            this.fieldList.TabIndex = 1;
            this.fieldList.SelectedIndexChanged += new System.EventHandler(this.fieldList_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label3.Location = new System.Drawing.Point(0, 130);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(225, 16);
            this.label3.TabIndex = 0;
            this.label3.Text = "&Fields:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // panel2
            // 
            this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                 this.axLangCombo1,
                                                                                 this.manualCheck,
                                                                                 this.label4,
                                                                                 this.sublangs1Check,
                                                                                 this.locale1Combo,
                                                                                 this.fieldList,
                                                                                 this.label3});
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(14, 7);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(572, 271);
            this.panel2.TabIndex = 1;
            // 
            // axLangCombo1
            // 
            this.axLangCombo1.ContainingControl = this;
            this.axLangCombo1.Location = new System.Drawing.Point(464, 208);
            this.axLangCombo1.Name = "axLangCombo1";
            this.axLangCombo1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axLangCombo1.OcxState")));
            this.axLangCombo1.Size = new System.Drawing.Size(80, 22);
            this.axLangCombo1.TabIndex = 6;
            this.axLangCombo1.Visible = false;
            // 
            // manualCheck
            // 
            this.manualCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.manualCheck.Location = new System.Drawing.Point(248, 248);
            this.manualCheck.Name = "manualCheck";
            this.manualCheck.Size = new System.Drawing.Size(312, 24);
            this.manualCheck.TabIndex = 5;
            this.manualCheck.Text = "Manual field mapping";
            // 
            // label4
            // 
            this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label4.Location = new System.Drawing.Point(248, 132);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(304, 16);
            this.label4.TabIndex = 2;
            this.label4.Text = "L&ocale:";
            // 
            // sublangs1Check
            // 
            this.sublangs1Check.Checked = true;
            this.sublangs1Check.CheckState = System.Windows.Forms.CheckState.Checked;
            this.sublangs1Check.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.sublangs1Check.Location = new System.Drawing.Point(248, 180);
            this.sublangs1Check.Name = "sublangs1Check";
            this.sublangs1Check.Size = new System.Drawing.Size(312, 16);
            this.sublangs1Check.TabIndex = 4;
            this.sublangs1Check.Text = "S&how sub-languages";
            this.sublangs1Check.Visible = false;
            this.sublangs1Check.CheckedChanged += new System.EventHandler(this.sublangs1Check_CheckedChanged);
            // 
            // locale1Combo
            // 
            this.locale1Combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.locale1Combo.Items.AddRange(new object[] {
                                                              "EN",
                                                              "DE",
                                                              "FR"});
            this.locale1Combo.Location = new System.Drawing.Point(248, 148);
            this.locale1Combo.Name = "locale1Combo";
            this.locale1Combo.Size = new System.Drawing.Size(240, 21);
            this.locale1Combo.TabIndex = 3;
            this.locale1Combo.SelectedIndexChanged += new System.EventHandler(this.locale1Combo_SelectedIndexChanged);
            // 
            // HeaderPluginPage
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.panel1,
                                                                          this.panel2});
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

        private void indexList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		    // Position lookup works because OnShow adds every index to the list in definition
		    // order. FindStringExact returns -1 for a locale that is not a display name, which
		    // clears the combo selection, and the combo handler then ignores it.
		    TermbaseDefinition.Index index = parent.DefinitionBuilder.Indexes[indexList.SelectedIndex];
			localeCombo.SelectedIndex = localeCombo.FindStringExact( index.Locale );
		}
		
		
		
		private void localeCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		    // Skip a cleared selection so the locale of the current item is not overwritten, and
		    // an empty index list.
		    if( localeCombo.SelectedIndex == -1 || indexList.SelectedIndex == -1 )
		        return;
		    
		    TermbaseDefinition.Index index = parent.DefinitionBuilder.Indexes[indexList.SelectedIndex];
		    index.Locale = (string)localeCombo.Items[localeCombo.SelectedIndex];
		}
		
		
		
		private void fieldList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		    // Picture fields are left out of the list, so the field is found by its label.
		    TermbaseDefinition.DescriptiveField fld = parent.DefinitionBuilder.DescriptiveFields[(string)fieldList.SelectedItem];
			locale1Combo.SelectedIndex = locale1Combo.FindStringExact( fld.Locale );
		}
		
		
		
		private void locale1Combo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		    if( locale1Combo.SelectedIndex == -1 || fieldList.SelectedIndex == -1 )
		        return;

			TermbaseDefinition.DescriptiveField fld = parent.DefinitionBuilder.DescriptiveFields[(string)fieldList.SelectedItem];
		    fld.Locale = (string)locale1Combo.Items[locale1Combo.SelectedIndex];
		}
		
		

		/// <summary>
		/// Fills the given locale combo box with language names.
		/// </summary>
		private void FillLanguageCombo( ComboBox localeCombo, CheckBox sublangsCheck )
		{
			localeCombo.Items.Clear();
			locales.Clear();
			revLocales.Clear();
				
			axLangCombo1.Clear();
			axLangCombo1.AddAllSystemLanguages(TControlsLib.mtLanguageSupport.mtAllKnownLanguages, sublangsCheck.Checked);
			
			TControlsLib.ILcidConverter lcidConverter = new TControlsLib.LcidConverterClass();
				
			foreach( TControlsLib.Language l in axLangCombo1.Languages )
			{
				localeCombo.Items.Add( l.DisplayName );

				// The ActiveX control puts for Portuguese "PTG" in this string which is not handled
				// by TermbaseDefinition.ChangeLocale.
				// The fix: if a 5 letter long code contains two identical translation syllabes: use only 1
				// two syllabes of the string and throw away the other ones
				string locale = lcidConverter.IsoAbbreviationFromLcid( l.Lcid );
				// Keeps only the first two letters when a five-letter code repeats them: "xx-xx"
				// becomes "xx", while "en-us" is kept as it is.
				if( locale.Length == 5 && locale[0] == locale[3] && locale[1] == locale[4] )
				{
				    locale = locale.Substring( 0, 2 );
				}
								
				// ListDictionary.Add throws on a duplicate key, so when display names or codes
				// repeat, the first language keeps the entry and later ones are dropped from the
				// map but still shown in the combo.
				try
				{
					locales.Add( l.DisplayName, locale );
					revLocales.Add( locale, l.DisplayName );
				}
				catch( Exception )
				{
				}
			}
				
			// Sorting after filling puts the items in alphabetical order, so the default item 0
			// used elsewhere is the first name alphabetically.
			localeCombo.Sorted = true;
		}
		
		
		
		private void sublangsCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			OnSublangsCheck( localeCombo, sublangsCheck );
		}
		
		
		
		private void sublangs1Check_CheckedChanged(object sender, System.EventArgs e)
		{
			OnSublangsCheck( locale1Combo, sublangs1Check );
		}				



		private void OnSublangsCheck(ComboBox localeCombo, CheckBox sublangsCheck)
		{
			string prevLocale = (string)localeCombo.SelectedItem;
				
			FillLanguageCombo( localeCombo, sublangsCheck );
				
			// FindString is a prefix match that ignores case and returns the first item that
			// begins with the text.
			int selIndex = localeCombo.FindString( prevLocale );
				
			if( selIndex == -1 )
			{
				// previous value not found. maybe it does not exist in its sub-language form anymore. try to find a locale
				// that begins with that name
				for( int i = 0; i < localeCombo.Items.Count; i++ )
				{
					// Fallback for a name that disappeared, e.g. "German (Switzerland)" maps to
					// "German" once sub-languages are hidden. If nothing matches, selIndex stays
					// -1 and the selection is cleared.
					if( prevLocale.StartsWith( (string)localeCombo.Items[i] ) )
					{
						selIndex = i;
						break;
					}
				}
			}
			
			localeCombo.SelectedIndex = selIndex;
		}
		
		
		
		private void ReverseLocalesIndex(bool reverse)
		{
		    string locale;
		    
			foreach( TermbaseDefinition.Index idx in parent.DefinitionBuilder.Indexes )
			{
			    locale = idx.Locale;
			    // The combo passed here supplies the default for an index that has no locale yet.
			    ReverseLocale( reverse, ref locale, idx.Label, localeCombo );
			    idx.Locale = locale;
			}
		}



		private void ReverseLocalesField(bool reverse)
		{
		    string locale;
		
			foreach( TermbaseDefinition.DescriptiveField fld in parent.DefinitionBuilder.DescriptiveFields )
			{
			    locale = fld.Locale;
			    ReverseLocale( reverse, ref locale, fld.Label, locale1Combo );
			    fld.Locale = locale;
			}
		}
		
		
		
		private void ReverseLocale( bool reverse, ref string locale, string label, ComboBox localeCombo )
		{
		    // A non-empty locale is translated; an empty one gets a default.
		    if( locale != "" )
		    {
		        // If a locale is already set we convert locales to display names or
		        // the other way round. A locale that is not in the map is kept as it is.
		        string mapped = reverse ? (string)revLocales[locale] : (string)locales[locale];
		        if( mapped != null ) locale = mapped;
		    }
		    else
		    {
		        // Default by label: an item labelled "English" gets the first display name that
		        // starts with "English", and a label with no match gets the first item.
		        int index = localeCombo.FindString( label );
		        
		        // uses this locale by default
		        locale = (string)localeCombo.Items[index != -1 ? index : 0];
		    }
		}
    }
}
