/*
 * Shows a fixed-size modal dialog that asks for a name. The OK button stays disabled while the
 * trimmed text is empty. OK stores the trimmed text in NewName and closes with DialogResult.OK,
 * and Cancel closes with DialogResult.Cancel. Callers should read NewName only after ShowDialog
 * returns OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Drarovex.MultiTerm.Client.Gui
{
	/// <summary>
	/// Summary description for RenameDlg.
	/// </summary>
	public class RenameDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		// Required designer variable.
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Stays empty unless OK was clicked, and then holds the trimmed text, so leading or
		/// trailing spaces never reach the caller.
		/// </summary>
		private string newName="";


		public RenameDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Runs once after InitializeComponent because the box starts empty and TextChanged has
			// not fired yet, so this is what disables OK at first.
			EnableOkButton();
		}


		public string NewName
		{
			get { return newName; }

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
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(168, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Termbase name:";
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(8, 24);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(192, 20);
			this.textBox1.TabIndex = 1;
			this.textBox1.Text = "";
			this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
			// 
			// button1
			// 
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button1.Location = new System.Drawing.Point(24, 64);
			this.button1.Name = "button1";
			this.button1.TabIndex = 2;
			this.button1.Text = "&Ok";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button2.Location = new System.Drawing.Point(112, 64);
			this.button2.Name = "button2";
			this.button2.TabIndex = 3;
			this.button2.Text = "Cancel";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// RenameDlg
			// 
			this.AcceptButton = this.button1;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(208, 101);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.button2,
																		  this.button1,
																		  this.textBox1,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RenameDlg";
			this.ShowInTaskbar = false;
			this.Text = "Name";
			this.ResumeLayout(false);

		}
		#endregion

		private void button2_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			newName = textBox1.Text.Trim();
			DialogResult = DialogResult.OK;
			Close();
		}

		private void EnableOkButton()
		{
			string name = textBox1.Text.Trim();
			// Whitespace alone, such as "   ", trims to "" and keeps OK disabled.
			button1.Enabled = name != "" ;
		}

		private void textBox1_TextChanged(object sender, System.EventArgs e)
		{
		  EnableOkButton();
		}

	}
}
