/*
 * Shows the first, welcome page of the conversion wizard. Init switches the page to the welcome
 * style and sets a side image loaded from an embedded bitmap resource. Every OnShow turns off the
 * Back button, because no page comes before this one.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Drarovex.MultiTerm.Wizard;
using Drarovex.MultiTerm.Utility;

namespace Drarovex.MultiTerm.Conversion.Wizard
{
	/// <summary>
	/// Welcome page of the conversion wizard.
	/// </summary>
	[Help(101,"MTConvert1033.chm")]
	public class IntroPage : WizardPage
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public IntroPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			Localization.AddLocalizableForm(this);
		}

		public override void Init()
		{
			base.Init();

			// The welcome style is set in Init, before the page is shown, together with the side
			// image it displays.
			this.Style= WizardPageStyles.Welcome;			

			Bitmap bitmap = General.GetBitmapFromResource("Drarovex.MultiTerm.Conversion.Api.Resource.key_visual.BMP");

			this.SideImage = bitmap;

		}

		public override void OnShow()
		{
			base.OnShow ();

			// first page, don't allow back!
			WizardController.EnableButtons(WizardButtons.Back,false);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Only the container is released here. The labels are child controls, which
				// base.Dispose handles.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(7, 14);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(298, 58);
			this.label1.TabIndex = 0;
			this.label1.Text = "Welcome to the Conversion Wizard";
			// 
			// label2
			// 
			this.label2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(7, 72);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(298, 206);
			this.label2.TabIndex = 1;
			this.label2.Text = "Here are the steps which will help you to...";
			// 
			// IntroPage
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.DockPadding.Bottom = 7;
			this.DockPadding.Left = 7;
			this.DockPadding.Right = 7;
			this.DockPadding.Top = 14;
			this.Name = "IntroPage";
			this.Size = new System.Drawing.Size(312, 285);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
