/*
 * Copies the delimiter settings between the wizard's CsvDefinition and the page's controls. OnShow
 * fills the controls from parent.Definition. OnNext writes them back and calls
 * parent.SetReaderSettings with whether anything differs. The definition held by parent is the
 * only state the page shares with the other pages.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Drarovex.MultiTerm.Wizard;
using Drarovex.MultiTerm.Utility;

namespace Drarovex.MultiTerm.Conversion.Plugins.SpreadSheet.Gui
{
	/// <summary>
	/// Edits the delimiter settings of the CSV definition (separators, column count, consecutive
	/// delimiters as one) and hands them to the reader, before the Header page lists the columns.
	/// </summary>
	[Help(108, "MTConvert1033.chm")]
	internal class DelimiterPluginPage : WizardPage
	{
		private System.Windows.Forms.GroupBox delimitersGroup;
		private System.Windows.Forms.CheckBox tabCheck;
		private System.Windows.Forms.CheckBox semicolonCheck;
		private System.Windows.Forms.CheckBox commaCheck;
		private System.Windows.Forms.CheckBox spaceCheck;
		private System.Windows.Forms.Label otherLabel;
		private System.Windows.Forms.TextBox otherText;
		private System.Windows.Forms.CheckBox consecutiveCheck;
		private System.Windows.Forms.Label columnCountLabel;
		private System.Windows.Forms.NumericUpDown columnCountUpDown;

		private CsvToMtiX parent;

		public DelimiterPluginPage(CsvToMtiX parent)
		{
			this.parent = parent;
			// The controls must exist before localization, which walks the control tree and sets
			// each Text by the control's Name.
			InitializeComponent();
			Localization.AddLocalizableForm(this);
		}

		public override void Init()
		{
			base.Init();
			Title = Localization.GetString("delimiterPageTitle");
			Description = Localization.GetString("delimiterPageDescription");
		}

		/// <summary>
		/// Shows the definition's settings, also those loaded from a session.
		/// </summary>
		public override void OnShow()
		{
			base.OnShow();
			CsvDefinition definition = (CsvDefinition)parent.Definition;
			string separators = new String(definition.Separators);

			tabCheck.Checked = separators.IndexOf('\t') != -1;
			semicolonCheck.Checked = separators.IndexOf(';') != -1;
			commaCheck.Checked = separators.IndexOf(',') != -1;
			spaceCheck.Checked = separators.IndexOf(' ') != -1;
			// Whatever remains after removing the four checkbox characters goes into the other
			// box; for separators "\t|;" tab and semicolon are checked and the box shows "|".
			otherText.Text = separators.Replace("\t", "").Replace(";", "").Replace(",", "").Replace(" ", "");
			consecutiveCheck.Checked = definition.ConsecutiveAsOne;
			// NumericUpDown.Value throws outside Minimum..Maximum, so the count is clamped to
			// 1..1000: a stored 0 shows as 1 and 2000 as 1000.
			columnCountUpDown.Value = Math.Max(columnCountUpDown.Minimum, Math.Min(columnCountUpDown.Maximum, definition.ColumnCount));
		}

		/// <summary>
		/// Stores the settings in the definition and hands them to the reader; changed settings
		/// make the Header page read the header line again.
		/// </summary>
		public override bool OnNext()
		{
			CsvDefinition definition = (CsvDefinition)parent.Definition;
			// The checked characters come first in a fixed order, followed by the other text as
			// typed.
			string separators = (tabCheck.Checked ? "\t" : "") + (semicolonCheck.Checked ? ";" : "")
				+ (commaCheck.Checked ? "," : "") + (spaceCheck.Checked ? " " : "") + otherText.Text;

			// This is computed before the definition is overwritten below; separators compare as
			// strings, so ";\t" stored earlier and rebuilt as "\t;" counts as a change.
			bool changed = separators != new String(definition.Separators)
				|| (int)columnCountUpDown.Value != definition.ColumnCount
				|| consecutiveCheck.Checked != definition.ConsecutiveAsOne;

			definition.Separators = separators.ToCharArray();
			definition.ColumnCount = (int)columnCountUpDown.Value;
			definition.ConsecutiveAsOne = consecutiveCheck.Checked;
			parent.SetReaderSettings(changed);
			return true;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.delimitersGroup = new System.Windows.Forms.GroupBox();
			this.tabCheck = new System.Windows.Forms.CheckBox();
			this.semicolonCheck = new System.Windows.Forms.CheckBox();
			this.commaCheck = new System.Windows.Forms.CheckBox();
			this.spaceCheck = new System.Windows.Forms.CheckBox();
			this.otherLabel = new System.Windows.Forms.Label();
			this.otherText = new System.Windows.Forms.TextBox();
			this.consecutiveCheck = new System.Windows.Forms.CheckBox();
			this.columnCountLabel = new System.Windows.Forms.Label();
			this.columnCountUpDown = new System.Windows.Forms.NumericUpDown();
			this.delimitersGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.columnCountUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// delimitersGroup
			// 
			this.delimitersGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.tabCheck,
																						  this.semicolonCheck,
																						  this.commaCheck,
																						  this.spaceCheck,
																						  this.otherLabel,
																						  this.otherText});
			this.delimitersGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.delimitersGroup.Location = new System.Drawing.Point(14, 7);
			this.delimitersGroup.Name = "delimitersGroup";
			this.delimitersGroup.Size = new System.Drawing.Size(572, 88);
			this.delimitersGroup.TabIndex = 0;
			this.delimitersGroup.TabStop = false;
			this.delimitersGroup.Text = "Delimiters";
			// 
			// tabCheck
			// 
			this.tabCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.tabCheck.Location = new System.Drawing.Point(16, 24);
			this.tabCheck.Name = "tabCheck";
			this.tabCheck.Size = new System.Drawing.Size(120, 24);
			this.tabCheck.TabIndex = 0;
			this.tabCheck.Text = "&Tab";
			// 
			// semicolonCheck
			// 
			this.semicolonCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.semicolonCheck.Location = new System.Drawing.Point(152, 24);
			this.semicolonCheck.Name = "semicolonCheck";
			this.semicolonCheck.Size = new System.Drawing.Size(120, 24);
			this.semicolonCheck.TabIndex = 1;
			this.semicolonCheck.Text = "Se&micolon";
			// 
			// commaCheck
			// 
			this.commaCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.commaCheck.Location = new System.Drawing.Point(288, 24);
			this.commaCheck.Name = "commaCheck";
			this.commaCheck.Size = new System.Drawing.Size(120, 24);
			this.commaCheck.TabIndex = 2;
			this.commaCheck.Text = "&Comma";
			// 
			// spaceCheck
			// 
			this.spaceCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.spaceCheck.Location = new System.Drawing.Point(424, 24);
			this.spaceCheck.Name = "spaceCheck";
			this.spaceCheck.Size = new System.Drawing.Size(120, 24);
			this.spaceCheck.TabIndex = 3;
			this.spaceCheck.Text = "S&pace";
			// 
			// otherLabel
			// 
			this.otherLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.otherLabel.Location = new System.Drawing.Point(16, 56);
			this.otherLabel.Name = "otherLabel";
			this.otherLabel.Size = new System.Drawing.Size(120, 16);
			this.otherLabel.TabIndex = 4;
			this.otherLabel.Text = "&Other:";
			// 
			// otherText
			// 
			this.otherText.Location = new System.Drawing.Point(152, 54);
			this.otherText.Name = "otherText";
			this.otherText.Size = new System.Drawing.Size(120, 20);
			this.otherText.TabIndex = 5;
			this.otherText.Text = "";
			// 
			// consecutiveCheck
			// 
			this.consecutiveCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.consecutiveCheck.Location = new System.Drawing.Point(30, 104);
			this.consecutiveCheck.Name = "consecutiveCheck";
			this.consecutiveCheck.Size = new System.Drawing.Size(400, 24);
			this.consecutiveCheck.TabIndex = 1;
			this.consecutiveCheck.Text = "Treat consecutive &delimiters as one";
			// 
			// columnCountLabel
			// 
			this.columnCountLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.columnCountLabel.Location = new System.Drawing.Point(30, 140);
			this.columnCountLabel.Name = "columnCountLabel";
			this.columnCountLabel.Size = new System.Drawing.Size(120, 16);
			this.columnCountLabel.TabIndex = 2;
			this.columnCountLabel.Text = "Number of co&lumns:";
			// 
			// columnCountUpDown
			// 
			this.columnCountUpDown.Location = new System.Drawing.Point(166, 138);
			this.columnCountUpDown.Maximum = new System.Decimal(new int[] {
																			  1000,
																			  0,
																			  0,
																			  0});
			this.columnCountUpDown.Minimum = new System.Decimal(new int[] {
																			  1,
																			  0,
																			  0,
																			  0});
			this.columnCountUpDown.Name = "columnCountUpDown";
			this.columnCountUpDown.Size = new System.Drawing.Size(72, 20);
			this.columnCountUpDown.TabIndex = 3;
			this.columnCountUpDown.Value = new System.Decimal(new int[] {
																			5,
																			0,
																			0,
																			0});
			// 
			// DelimiterPluginPage
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.columnCountUpDown,
																		  this.columnCountLabel,
																		  this.consecutiveCheck,
																		  this.delimitersGroup});
			this.Name = "DelimiterPluginPage";
			this.Size = new System.Drawing.Size(600, 285);
			this.delimitersGroup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.columnCountUpDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
