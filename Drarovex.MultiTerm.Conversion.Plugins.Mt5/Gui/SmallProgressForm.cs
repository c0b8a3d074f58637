using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Drarovex.MultiTerm.Conversion.Plugins.Mt5.Gui
{
	public class SmallProgressForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ProgressBar progressBar1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SmallProgressForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Drarovex.MultiTerm.Utility.Localization.AddLocalizableForm( this );
		}

		public int Percentage
		{
			// 101 is a sentinel that closes the dialog. Other values go to the bar, whose Maximum
			// stays at the default 100, so values outside 0 to 100 throw.
			set
			{
				// close if done wiht the progressbar that works from 0 to 101
				// This is to ensure that the progress bar is animated till the end.
				if( value == 101 )
				{
					this.Close();
				}
				else
				{
					progressBar1.Value = value;
				}
			}
			get
			{
				return progressBar1.Value;
			}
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
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(16, 16);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(472, 23);
			this.progressBar1.Step = 1;
			this.progressBar1.TabIndex = 0;
			// 
			// SmallProgressForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(506, 55);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.progressBar1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SmallProgressForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Collecting information from input file...";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
