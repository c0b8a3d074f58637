/*
 * A fixed-size modal dialog that exposes two check boxes as the boolean properties KeepHistory and
 * UseIndexLocale. A caller sets both properties before ShowDialog and reads them back only after
 * the dialog returns OK, which the Ok button sets before closing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Drarovex.MultiTerm.Utility;

namespace Drarovex.MultiTerm.Conversion.Plugins.Mt5.Gui
{
	public class AdvancedForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox keepHistoryCheck;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.CheckBox useIndexLocaleCheck;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AdvancedForm()
		{
			InitializeComponent();
			Localization.AddLocalizableForm( this );
		}

		public bool KeepHistory
		{
			get
			{
				return keepHistoryCheck.Checked;
			}
			set
			{
				keepHistoryCheck.Checked = value;
			}
		}

		public bool UseIndexLocale
		{
			get
			{
				return useIndexLocaleCheck.Checked;
			}
			set
			{
				useIndexLocaleCheck.Checked = value;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.useIndexLocaleCheck = new System.Windows.Forms.CheckBox();
			this.keepHistoryCheck = new System.Windows.Forms.CheckBox();
			this.button1 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// useIndexLocaleCheck
			// 
			this.useIndexLocaleCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.useIndexLocaleCheck.Location = new System.Drawing.Point(16, 8);
			this.useIndexLocaleCheck.Name = "useIndexLocaleCheck";
			this.useIndexLocaleCheck.Size = new System.Drawing.Size(312, 40);
			this.useIndexLocaleCheck.TabIndex = 13;
			this.useIndexLocaleCheck.Text = "&Use index locale";
			// 
			// keepHistoryCheck
			// 
			this.keepHistoryCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.keepHistoryCheck.Location = new System.Drawing.Point(16, 48);
			this.keepHistoryCheck.Name = "keepHistoryCheck";
			this.keepHistoryCheck.Size = new System.Drawing.Size(232, 40);
			this.keepHistoryCheck.TabIndex = 12;
			this.keepHistoryCheck.Text = "&Keep history";
			// 
			// button1
			// 
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button1.Location = new System.Drawing.Point(256, 64);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(72, 24);
			this.button1.TabIndex = 14;
			this.button1.Text = "&Ok";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// AdvancedForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(338, 95);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.button1,
																		  this.useIndexLocaleCheck,
																		  this.keepHistoryCheck});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AdvancedForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Advanced options";
			this.ResumeLayout(false);

		}
		#endregion

		private void button1_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult before Close makes ShowDialog return OK. Closing the dialog
			// from the title bar yields Cancel instead, so the caller discards any check box
			// changes.
			this.DialogResult = DialogResult.OK;
			Close();
		}
	}
}
