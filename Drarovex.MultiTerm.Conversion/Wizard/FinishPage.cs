/*
 * Last wizard page, drawn in welcome style with a side image. On show it displays Finish and
 * disables Back, and it enables Next only when the host's process style is NoProcess. On Finish it
 * writes an XML log whose <log> root holds item elements typed DateTime, PluginName,
 * InputFileName, OutputFileName, DefinitionFileName and EntryCount, and saves it to the
 * definition's LogFileName. A failed save is ignored, and the page reports success either way.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Drarovex.MultiTerm.Plugins;
using Drarovex.MultiTerm.Utility;
using Drarovex.MultiTerm.Wizard;
using Drarovex.MultiTerm.Conversion.Api;

namespace Drarovex.MultiTerm.Conversion.Wizard
{
	[Help(113, "MTConvert1033.chm")]
	public class FinishPage : WizardPage
	{
		private System.Windows.Forms.Label subTitle;
		private System.Windows.Forms.Label bodyText;
		private System.ComponentModel.Container components = null;

		public FinishPage()
		{			
			InitializeComponent();
			Localization.AddLocalizableForm(this);
		}
		
		public override void Init()
		{
			base.Init();
			// Set after base.Init so the welcome style and side image replace whatever the base
			// page set up.
			Style = WizardPageStyles.Welcome;									
			Bitmap bitmap = General.GetBitmapFromResource(@"Drarovex.MultiTerm.Conversion.Api.Resource.key_visual.BMP");
			SideImage = bitmap;			
		}
		
		public override void OnShow()
		{
			base.OnShow();

			// All four buttons are shown, then Back is disabled, so the user cannot return to
			// earlier pages from here.
			WizardController.ShowButtons(WizardButtons.Next | WizardButtons.Back | WizardButtons.Cancel | WizardButtons.Finish, true);			
			WizardController.EnableButtons(WizardButtons.Back, false);	

			ConversionWizard wizard = (ConversionWizard)WizardController;
			// Next is usable only when there is no processing step.
			WizardController.EnableButtons(WizardButtons.Next, (wizard.ProcessHost.ProcessStyle == ProcessStyles.NoProcess));
		}

		public override bool OnFinish()
		{
			ConversionWizard wizard = (ConversionWizard)WizardController;

			XmlDocument logDoc = new XmlDocument();
			logDoc.LoadXml("<log/>");
			// Local time with no zone offset.
			DateTime now = DateTime.Now;			
			
			XmlElement root = logDoc.DocumentElement;
			XmlElement item;			

			item = logDoc.CreateElement("item");
			item.SetAttribute("type", "DateTime");
			// The year is padded to four digits and the other parts to two. Hour 9, minute 5,
			// second 7 become "09:05:07".
			item.InnerText = now.Year.ToString().PadLeft(4, '0') + "-" + 
				now.Month.ToString().PadLeft(2, '0') + "-" + 
				now.Day.ToString().PadLeft(2, '0') + "T" +
				now.Hour.ToString().PadLeft(2, '0') + ":" +
				now.Minute.ToString().PadLeft(2, '0') + ":" +
				now.Second.ToString().PadLeft(2, '0');
			root.AppendChild(item);

			item = logDoc.CreateElement("item");
			item.SetAttribute("type", "PluginName");
			// Same IPlugin cast as in ConversionDefinition.Save, so the plugin must implement both
			// interfaces.
			item.InnerText = ((IPlugin)wizard.Definition.ConversionPlugin).Name;
			root.AppendChild(item);

			item = logDoc.CreateElement("item");
			item.SetAttribute("type", "InputFileName");
			item.InnerText = wizard.Definition.InputFileName;
			root.AppendChild(item);

			item = logDoc.CreateElement("item");
			item.SetAttribute("type", "OutputFileName");
			item.InnerText = wizard.Definition.OutputFileName;
			root.AppendChild(item);

			item = logDoc.CreateElement("item");
			item.SetAttribute("type", "DefinitionFileName");
			item.InnerText = wizard.Definition.DefinitionFileName;
			root.AppendChild(item);

			item = logDoc.CreateElement("item");
			item.SetAttribute("type", "EntryCount");
			// Takes the count from the definition's EntryCount field, which is not stored in the
			// session data.
			item.InnerText = wizard.Definition.EntryCount.ToString();
			root.AppendChild(item);

			try
			{
				// Any exception, such as from an empty or unwritable log path, is caught and
				// dropped.
				logDoc.Save(wizard.Definition.LogFileName);
			}
			catch (Exception)
			{				
			}

			// Returns true whether or not the log was written.
			return true;
		}
	
		#region Privates
		
		protected override void Dispose( bool disposing )
		{			
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.subTitle = new System.Windows.Forms.Label();
			this.bodyText = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// subTitle
			// 
			this.subTitle.BackColor = System.Drawing.Color.Transparent;
			this.subTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.subTitle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.subTitle.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.subTitle.Location = new System.Drawing.Point(7, 14);
			this.subTitle.Name = "subTitle";
			this.subTitle.Size = new System.Drawing.Size(298, 58);
			this.subTitle.TabIndex = 0;
			this.subTitle.Text = "Conversion Wizard Finished";
			// 
			// bodyText
			// 
			this.bodyText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bodyText.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.bodyText.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bodyText.Location = new System.Drawing.Point(7, 72);
			this.bodyText.Name = "bodyText";
			this.bodyText.Size = new System.Drawing.Size(298, 206);
			this.bodyText.TabIndex = 1;
			this.bodyText.Text = "You successfully bla bla bla";
			// 
			// FinishPage
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.bodyText,
																		  this.subTitle});
			this.DockPadding.Bottom = 7;
			this.DockPadding.Left = 7;
			this.DockPadding.Right = 7;
			this.DockPadding.Top = 14;
			this.Name = "FinishPage";
			this.Size = new System.Drawing.Size(312, 285);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
