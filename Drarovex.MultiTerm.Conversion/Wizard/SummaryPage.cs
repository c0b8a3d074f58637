/*
 * A wizard page that lists the chosen plug-in and file names and offers a check box tied to the
 * host's process style. OnShow rebuilds the summary each time the page appears. It reads the
 * definition and the process host from the owning ConversionWizard and sets the check box from the
 * current style. OnNext writes the check box back into that style and then calls the wizard's
 * EnablePages. Both methods cast WizardController to ConversionWizard, so the page expects to be
 * hosted by that wizard.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Drarovex.MultiTerm.Wizard;

namespace Drarovex.MultiTerm.Conversion.Wizard
{
    /// <summary>
    /// Summary of settings wizard page.
    /// </summary>
    [HelpAttribute( 111, "MTConvert1033.chm" )]
    internal class SummaryPage : WizardPage
    {
        public SummaryPage()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            Utility.Localization.AddLocalizableForm( this );
        }

        public override void OnShow()
        {
            base.OnShow ();

            Drarovex.MultiTerm.Conversion.Wizard.ConversionWizard wizard = (Drarovex.MultiTerm.Conversion.Wizard.ConversionWizard)this.WizardController;

            // Any style other than NoProcess shows as checked, so PerformProcess and
            // PerformProcessOnly look the same here.
            processCheck.Checked = wizard.ProcessHost.ProcessStyle != Drarovex.MultiTerm.Conversion.Api.ProcessStyles.NoProcess;

            ArrayList summaryLines = new ArrayList();
            summaryLines.Add( Utility.Localization.GetString("sum1") );
            // The plug-in is cast to IPlugin to read its Name, which is tab-indented under the
            // sum1 heading.
            summaryLines.Add( "\t" + ( (Plugins.IPlugin)wizard.Definition.ConversionPlugin ).Name );
            // An empty entry becomes a blank separator line between the two groups.
            summaryLines.Add( "" );
            summaryLines.Add( Utility.Localization.GetString("sum2") );
            summaryLines.Add( "\t" + Utility.Localization.GetString("sum3") + " " + wizard.Definition.InputFileName );
            summaryLines.Add( "\t" + Utility.Localization.GetString("sum4") + " " + wizard.Definition.OutputFileName );
            summaryLines.Add( "\t" + Utility.Localization.GetString("sum5") + " " + wizard.Definition.DefinitionFileName );
            summaryLines.Add( "\t" + Utility.Localization.GetString("sum6") + " " + wizard.Definition.LogFileName );
            
            // Lines needs a string array, so the untyped ArrayList is converted with an explicit
            // element type.
            summaryText.Lines = (string[])summaryLines.ToArray( typeof( System.String ) );
        }

        public override bool OnNext()
        {
            Drarovex.MultiTerm.Conversion.Wizard.ConversionWizard wizard = (Drarovex.MultiTerm.Conversion.Wizard.ConversionWizard)this.WizardController;

            // Unchecked maps to NoProcess and checked to PerformProcess, unless a process style is
            // already set: a PerformProcessOnly style is kept.
            if ( !processCheck.Checked || wizard.ProcessHost.ProcessStyle == Drarovex.MultiTerm.Conversion.Api.ProcessStyles.NoProcess )
                wizard.ProcessHost.ProcessStyle = processCheck.Checked ? Drarovex.MultiTerm.Conversion.Api.ProcessStyles.PerformProcess : Drarovex.MultiTerm.Conversion.Api.ProcessStyles.NoProcess;
            // Runs after the style is updated, so it is called with the style just chosen.
            wizard.EnablePages();

            // Always true, so this page never blocks moving on.
            return true;
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.summaryText = new System.Windows.Forms.TextBox();
            this.processCheck = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label1.Location = new System.Drawing.Point(7, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(586, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Summary:";
            // 
            // summaryText
            // 
            this.summaryText.BackColor = System.Drawing.SystemColors.Control;
            this.summaryText.Dock = System.Windows.Forms.DockStyle.Top;
            this.summaryText.Location = new System.Drawing.Point(7, 23);
            this.summaryText.Multiline = true;
            this.summaryText.Name = "summaryText";
            this.summaryText.Size = new System.Drawing.Size(586, 225);
            this.summaryText.TabIndex = 1;
            this.summaryText.Text = "";
            // 
            // processCheck
            // 
            this.processCheck.Dock = System.Windows.Forms.DockStyle.Top;
            this.processCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.processCheck.Location = new System.Drawing.Point(7, 248);
            this.processCheck.Name = "processCheck";
            this.processCheck.Size = new System.Drawing.Size(586, 40);
            this.processCheck.TabIndex = 2;
            this.processCheck.Text = "&Perform conversion process";
            // 
            // SummaryPage
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.processCheck,
                                                                          this.summaryText,
                                                                          this.label1});
            this.DockPadding.All = 7;
            this.Name = "SummaryPage";
            this.Size = new System.Drawing.Size(600, 285);
            this.ResumeLayout(false);
        }
        #region Windows Form Designer generated code
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox summaryText;
        private System.Windows.Forms.CheckBox processCheck;
        #endregion
    }
}
