/*
 * Collects the four paths for a conversion (input, output, termbase definition and log file) on
 * one wizard page and stores them in the ConversionWizard's Definition. OnShow fills the boxes
 * from the Definition, or clears them if the conversion plugin has changed since the page was last
 * shown. Choosing an input file through Browse fills any empty output, definition and log box with
 * the input path under a new extension. OnNext checks the paths with TestInputPaths and asks
 * before existing files are overwritten. It then writes the paths back and initializes the plugin,
 * and it stays on the page if any of these steps fails.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Drarovex.MultiTerm.Wizard;
using Drarovex.MultiTerm.Conversion.Api;
using Drarovex.MultiTerm.Utility;
using Drarovex.MultiTerm.Plugins;


namespace Drarovex.MultiTerm.Conversion.Wizard
{
	/// <summary>
	/// Wizard page for the input, output, definition and log file names.
	/// </summary>
	[Help(104,"MTConvert1033.chm")]
	internal class InputPage : WizardPage
	{
		private System.Windows.Forms.TextBox inputText;
		private System.Windows.Forms.Label inputLabel;
		private System.Windows.Forms.Button inputBrowseButton;
		private System.Windows.Forms.Label outputLabel;
		private System.Windows.Forms.TextBox outputText;
		private System.Windows.Forms.Button logBrowseButton;
		private System.Windows.Forms.TextBox logText;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox definitionText;
		private System.Windows.Forms.Button definitionBrowse;
		private System.Windows.Forms.Button outputBrowseButton;
		/// <summary>
		/// Holds the plugin seen at the last OnShow. It is null before the first show, so the first
		/// show always loads the paths from the Definition.
		/// </summary>
		private IConversionPlugin plugin = null;

		public InputPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			Localization.AddLocalizableForm(this);
		}

		public override void OnShow()
		{
			base.OnShow();

			ConversionWizard controller =(ConversionWizard) WizardController;

			// A plugin different from last time means the shown paths may not fit it, so the boxes
			// are emptied instead of restored.
			if(plugin!=null && controller.Definition.ConversionPlugin!=plugin)
			{
				this.inputText.Text = "";
				this.outputText.Text = "";
				this.definitionText.Text = "";
				this.logText.Text = "";
			}
			else
			{
				this.inputText.Text = controller.Definition.InputFileName;
				this.outputText.Text = controller.Definition.OutputFileName;
				this.definitionText.Text = controller.Definition.DefinitionFileName;
				this.logText.Text = controller.Definition.LogFileName;
			}

			// Stored after either branch so that the next OnShow compares against the plugin now
			// in use.
			plugin = controller.Definition.ConversionPlugin;
		}


		public override bool OnNext()
		{
			try
			{
				// TestInputPaths throws when the input file is missing or a target path cannot be
				// created. It returns true when any target file already exists, and answering No
				// keeps the user on the page.
				if(this.TestInputPaths())
					// ask for overwriting
					if(MessageBox.Show(General.GetStringFromResource("Drarovex.MultiTerm.Conversion.Api.Resource.Strings","pathsOverwritten"),WizardController.Title,MessageBoxButtons.YesNo)==DialogResult.No)
					   return false;
			}
			catch(Exception exc)
			{
				// Returning false after showing the error text blocks the move to the next page.
				MessageBox.Show(exc.Message,WizardController.Title);
				return false;
			}

			// The paths are written back only after the checks pass, so a failed check leaves the
			// Definition unchanged.
			ConversionWizard controller =(ConversionWizard) WizardController;
			controller.Definition.InputFileName = this.inputText.Text;
			controller.Definition.OutputFileName = this.outputText.Text;
			controller.Definition.DefinitionFileName = this.definitionText.Text;
			controller.Definition.LogFileName = this.logText.Text;

			try
			{
				((IPlugin)controller.Definition.ConversionPlugin).Init();
			}
			catch(Exception)
			{
				// Init runs only after the Definition holds the new paths. Any exception from it
				// is replaced by one localized message, and the page is not left.
				MessageBox.Show(Localization.GetString("errorOnInitPlugin"),WizardController.Title);
				return false;
			}

			return base.OnNext ();
		}

		public override bool OnBack()
		{
			return base.OnBack();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.inputText = new System.Windows.Forms.TextBox();
			this.inputLabel = new System.Windows.Forms.Label();
			this.inputBrowseButton = new System.Windows.Forms.Button();
			this.outputLabel = new System.Windows.Forms.Label();
			this.outputText = new System.Windows.Forms.TextBox();
			this.outputBrowseButton = new System.Windows.Forms.Button();
			this.logBrowseButton = new System.Windows.Forms.Button();
			this.logText = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.definitionBrowse = new System.Windows.Forms.Button();
			this.definitionText = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// inputText
			// 
			this.inputText.Location = new System.Drawing.Point(16, 40);
			this.inputText.Name = "inputText";
			this.inputText.Size = new System.Drawing.Size(464, 20);
			this.inputText.TabIndex = 1;
			this.inputText.Text = "";
			// 
			// inputLabel
			// 
			this.inputLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.inputLabel.Location = new System.Drawing.Point(16, 24);
			this.inputLabel.Name = "inputLabel";
			this.inputLabel.Size = new System.Drawing.Size(480, 16);
			this.inputLabel.TabIndex = 0;
			this.inputLabel.Text = "&Input file name:";
			// 
			// inputBrowseButton
			// 
			this.inputBrowseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.inputBrowseButton.Location = new System.Drawing.Point(488, 40);
			this.inputBrowseButton.Name = "inputBrowseButton";
			this.inputBrowseButton.Size = new System.Drawing.Size(104, 23);
			this.inputBrowseButton.TabIndex = 2;
			this.inputBrowseButton.Text = "Brows&e...";
			this.inputBrowseButton.Click += new System.EventHandler(this.inputBrowseButton_Click);
			// 
			// outputLabel
			// 
			this.outputLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.outputLabel.Location = new System.Drawing.Point(16, 88);
			this.outputLabel.Name = "outputLabel";
			this.outputLabel.Size = new System.Drawing.Size(480, 16);
			this.outputLabel.TabIndex = 3;
			this.outputLabel.Text = "&Output file name:";
			// 
			// outputText
			// 
			this.outputText.Location = new System.Drawing.Point(16, 104);
			this.outputText.Name = "outputText";
			this.outputText.Size = new System.Drawing.Size(464, 20);
			this.outputText.TabIndex = 4;
			this.outputText.Text = "";
			// 
			// outputBrowseButton
			// 
			this.outputBrowseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.outputBrowseButton.Location = new System.Drawing.Point(488, 104);
			this.outputBrowseButton.Name = "outputBrowseButton";
			this.outputBrowseButton.Size = new System.Drawing.Size(104, 23);
			this.outputBrowseButton.TabIndex = 5;
			this.outputBrowseButton.Text = "B&rowse...";
			this.outputBrowseButton.Click += new System.EventHandler(this.outputBrowseButton_Click);
			// 
			// logBrowseButton
			// 
			this.logBrowseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.logBrowseButton.Location = new System.Drawing.Point(488, 232);
			this.logBrowseButton.Name = "logBrowseButton";
			this.logBrowseButton.Size = new System.Drawing.Size(104, 23);
			this.logBrowseButton.TabIndex = 11;
			this.logBrowseButton.Text = "Bro&wse...";
			this.logBrowseButton.Click += new System.EventHandler(this.logBrowseButton_Click);
			// 
			// logText
			// 
			this.logText.Location = new System.Drawing.Point(16, 232);
			this.logText.Name = "logText";
			this.logText.Size = new System.Drawing.Size(464, 20);
			this.logText.TabIndex = 10;
			this.logText.Text = "";
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Location = new System.Drawing.Point(16, 216);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(480, 16);
			this.label1.TabIndex = 9;
			this.label1.Text = "&Log file name:";
			// 
			// definitionBrowse
			// 
			this.definitionBrowse.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.definitionBrowse.Location = new System.Drawing.Point(488, 168);
			this.definitionBrowse.Name = "definitionBrowse";
			this.definitionBrowse.Size = new System.Drawing.Size(104, 23);
			this.definitionBrowse.TabIndex = 8;
			this.definitionBrowse.Text = "Brow&se...";
			this.definitionBrowse.Click += new System.EventHandler(this.definitionBrowse_Click);
			// 
			// definitionText
			// 
			this.definitionText.Location = new System.Drawing.Point(16, 168);
			this.definitionText.Name = "definitionText";
			this.definitionText.Size = new System.Drawing.Size(464, 20);
			this.definitionText.TabIndex = 7;
			this.definitionText.Text = "";
			// 
			// label2
			// 
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Location = new System.Drawing.Point(16, 152);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(480, 16);
			this.label2.TabIndex = 6;
			this.label2.Text = "&Termbase definition file name:";
			// 
			// InputPage
			// 
			this.Controls.Add(this.definitionBrowse);
			this.Controls.Add(this.definitionText);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.logBrowseButton);
			this.Controls.Add(this.logText);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.outputBrowseButton);
			this.Controls.Add(this.outputText);
			this.Controls.Add(this.outputLabel);
			this.Controls.Add(this.inputBrowseButton);
			this.Controls.Add(this.inputLabel);
			this.Controls.Add(this.inputText);
			this.Name = "InputPage";
			this.Size = new System.Drawing.Size(600, 285);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handler

		private void inputBrowseButton_Click(object sender, System.EventArgs e)
		{
			ConversionWizard controller =(ConversionWizard) WizardController;

			OpenFileDialog dialog = new OpenFileDialog();
			// The filter comes from the current plugin, so the dialog offers the input types that
			// plugin declares.
			dialog.Filter = controller.Definition.ConversionPlugin.InputFileFilter;

			if(dialog.ShowDialog()==DialogResult.OK)
			{
				inputText.Text = dialog.FileName;

				FileInfo info = new FileInfo(dialog.FileName);
				// Defaults fill only boxes that are empty or whitespace, so typed paths survive.
				// For example, picking C:\data\terms.txt gives C:\data\terms.xml, terms.xdt and
				// terms.log.
				if(outputText.Text.Trim()=="")
					outputText.Text = Path.ChangeExtension(info.FullName,".xml");
				if(definitionText.Text.Trim()=="")
					definitionText.Text = Path.ChangeExtension(info.FullName,".xdt");
				if(logText.Text.Trim()=="")
					logText.Text = Path.ChangeExtension(info.FullName,".log");
			}
		}

		private void outputBrowseButton_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Filter = Localization.GetString("mtixOutputFilter");

			if(dialog.ShowDialog()==DialogResult.OK)
				outputText.Text = dialog.FileName;
		}

		private void definitionBrowse_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Filter = Localization.GetString("termbaseDefinitionOutputFilter");

			if(dialog.ShowDialog()==DialogResult.OK)
				definitionText.Text = dialog.FileName;
		}

		private void logBrowseButton_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Filter = Localization.GetString("logOutputFilter");

			if(dialog.ShowDialog()==DialogResult.OK)
				logText.Text = dialog.FileName;
		} 

		#endregion

		#region Fuctions

		/// <summary>
		/// Checks input, output, definition and log in that order. Each box gets focus before its
		/// check, so an exception leaves focus in the field at fault.
		/// </summary>
		private bool TestInputPaths()
		{
			bool overwrite=false;


			inputText.Focus();

			if(!System.IO.File.Exists(inputText.Text))
				throw new Exception(Localization.GetString("inputFileNotExists"));

			// is the output path valid?
			outputText.Focus();

			// A target that does not exist is probed by creating it and deleting it at once. A bad
			// name or a missing folder makes Create throw, and OnNext reports that.
			if(!System.IO.File.Exists(outputText.Text))
			{
				// the file does not exist, try to create a new file
				System.IO.FileStream stream = System.IO.File.Create(outputText.Text);
				stream.Close();
				// delete the empty file
				System.IO.File.Delete(outputText.Text);

			}
			else
				// file exist
				overwrite=true;

			// is the definition path valid?
			definitionText.Focus();

			if(!System.IO.File.Exists(definitionText.Text))
			{
				// the file does not exist, try to create a new file
				System.IO.FileStream stream = System.IO.File.Create(definitionText.Text);
				stream.Close();
				// delete the empty file
				System.IO.File.Delete(definitionText.Text);

			}
			else
				// file exist
				overwrite = true;


			// is the log path valid?
			logText.Focus();

			if(!System.IO.File.Exists(logText.Text))
			{
				// the file does not exist, try to create a new file
				System.IO.FileStream stream = System.IO.File.Create(logText.Text);
				stream.Close();
				// delete the empty file
				System.IO.File.Delete(logText.Text);

			}
			else
				// file exist
				overwrite=true;

			// Focus goes back to the input box once all checks have passed.
			inputText.Focus();

			// True if at least one of the output, definition or log files already exists.
			return overwrite;
		}

		#endregion

	}
}
