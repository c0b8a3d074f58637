using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using Drarovex.MultiTerm.Utility;

namespace Drarovex.MultiTerm.Conversion.Api
{
	public class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label versionLabel;
		private System.Windows.Forms.TextBox descriptionText;
		private System.Windows.Forms.Label warningText;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public About()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Registration comes after InitializeComponent, so every control already exists when
			// the form is localized.
			Localization.AddLocalizableForm(this);

			// The delays are in milliseconds: a tip appears after 1 s, stays 5 s, and reappears
			// after 0.5 s when moving between images. ShowAlways also shows tips while the form is
			// inactive.
			ToolTip tips = new ToolTip();
			tips.AutoPopDelay = 5000;
			tips.InitialDelay = 1000;
			tips.ReshowDelay = 500;				
			tips.ShowAlways = true;

			tips.SetToolTip(pictureBox1, "http://www.vendor.example/product");
			tips.SetToolTip(pictureBox2, "http://www.portal.example");						

			// Must follow InitializeComponent because ReadInfo writes into versionLabel.
			ReadInfo();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager(typeof(About));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.okButton = new System.Windows.Forms.Button();
			this.warningText = new System.Windows.Forms.Label();
			this.versionLabel = new System.Windows.Forms.Label();
			this.descriptionText = new System.Windows.Forms.TextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point(8, 267);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(432, 8);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.okButton.Location = new System.Drawing.Point(360, 288);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 23);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			// 
			// warningText
			// 
			this.warningText.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.warningText.Location = new System.Drawing.Point(8, 288);
			this.warningText.Name = "warningText";
			this.warningText.Size = new System.Drawing.Size(328, 72);
			this.warningText.TabIndex = 2;
			this.warningText.Text = "Warning: This computer program is protected by copyright law and international tre" +
				"ties. Unauthorised reproduction or distribution of this program, or any portion" +
				" of it, may result in severe civil and criminal penalties, and will be prosecute" +
				"d to the maximum extent possible under the law.";
			// 
			// versionLabel
			// 
			this.versionLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.versionLabel.Location = new System.Drawing.Point(92, 16);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.Size = new System.Drawing.Size(344, 56);
			this.versionLabel.TabIndex = 5;
			// 
			// descriptionText
			// 
			this.descriptionText.Location = new System.Drawing.Point(92, 80);
			this.descriptionText.Multiline = true;
			this.descriptionText.Name = "descriptionText";
			this.descriptionText.ReadOnly = true;
			this.descriptionText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.descriptionText.Size = new System.Drawing.Size(344, 120);
			this.descriptionText.TabIndex = 6;
			this.descriptionText.Text = "This is a component of MultiTerm iX.";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.pictureBox2});
			this.groupBox2.Location = new System.Drawing.Point(92, 208);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(205, 52);
			this.groupBox2.TabIndex = 7;
			this.groupBox2.TabStop = false;
			// 
			// pictureBox2
			// 
			this.pictureBox2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pictureBox2.Image = ((System.Drawing.Bitmap)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(2, 7);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(200, 42);
			this.pictureBox2.TabIndex = 5;
			this.pictureBox2.TabStop = false;
			this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click_1);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.pictureBox1});
			this.groupBox3.Location = new System.Drawing.Point(14, 8);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(66, 251);
			this.groupBox3.TabIndex = 8;
			this.groupBox3.TabStop = false;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pictureBox1.Image = ((System.Drawing.Bitmap)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(2, 7);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(62, 241);
			this.pictureBox1.TabIndex = 4;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click_1);
			// 
			// About
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(450, 367);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox3,
																		  this.groupBox2,
																		  this.descriptionText,
																		  this.versionLabel,
																		  this.okButton,
																		  this.groupBox1,
																		  this.warningText});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About MultiTerm Convert";
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void pictureBox2_Click_1(object sender, System.EventArgs e)
		{
			// Opens the same page named in this image's tooltip, always in iexplore.exe rather
			// than the default browser.
			System.Diagnostics.Process.Start("iexplore.exe", "http://www.portal.example");
		}

		private void pictureBox1_Click_1(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start("iexplore.exe", "http://www.vendor.example/product");			
		}

		private void ReadInfo()
		{
			// Reads from the assembly containing this code, not from the calling application.
			Assembly assembly = Assembly.GetExecutingAssembly();
			Object[] attributes;

			attributes = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), true);
			AssemblyName assemblyName = assembly.GetName();
			Version version = assemblyName.Version;
			assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), true);
			versionLabel.Text = ((AssemblyProductAttribute)attributes[0]).Product + " " + version.ToString() + "\n\n" + 
				General.GetStringFromResource(@"Drarovex.MultiTerm.Conversion.Api.Resource.Strings", "copyrightText");
		}
	
	}
}
