using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Drarovex.MultiTerm.Utility;

namespace Drarovex.MultiTerm.Wizard
{
    /// <summary>
    /// Base wizard page. False from OnNext, OnBack, OnHelp or OnCancel blocks the step.
    /// </summary>
    public class WizardPage : UserControl
	{
		public WizardPage()
		{
		}

		#region Public interface

		/// <summary>
		/// Bit values ShowPage tests in Style.
		/// </summary>
		public enum WizardPageStyle
		{
			Title = 1,
			Description = 2,
			Picture = 4
		}

		public virtual void Init()
		{
			// Defaults to Title | Description (3) and no side picture.
			this.style = (int) (WizardPageStyle.Description | WizardPageStyle.Title);
			this.sideImage = null;
		}

		// Controller callbacks
		public virtual bool OnNext()
		{
			return true;
		}

		public virtual bool OnBack()
		{
			return true;
		}

		public virtual bool OnFinish()
		{
			return true;
		}

		public virtual bool OnHelp()
        {
            return true;
        }

        public virtual bool OnCancel()
		{
			string messageText = Localization.GetString("onCancel");

			// Yes allows closing. WizardController must be set, which InitPage does.
			return (MessageBox.Show(messageText, wizardController.Title,
                MessageBoxButtons.YesNo) == DialogResult.Yes);
		}

		public virtual void OnShow()
		{
			// Next, Back, Cancel and Help are shown and enabled, Finish hidden; a page offering
			// Finish overrides this.
			wizardController.ShowButtons(Drarovex.MultiTerm.Wizard.WizardButtons.AllWithNext, true);
			wizardController.EnableButtons(Drarovex.MultiTerm.Wizard.WizardButtons.AllWithNext, true);
		}

		public virtual void OnHide()
		{
		}
				
		// Properties
		public string Key
		{
			// The collection key, so it must be unique per wizard.
			get { return this.Name; }
		}

		public string Title
		{
			get { return this.title; }
			// Null keeps the previous title.
			set { if (value != null) { this.title = value; } }
		}

		public string Description
		{
			get { return this.description; }
			set
			{
				if (value != null)
				{
					this.description = value;
				}
			}
		}

		public int Style
		{
			get { return this.style; }
			set { this.style = value; }
		}

		public Bitmap SideImage
		{
			get { return this.sideImage; }
			set { this.sideImage = value; }
		}

        public WizardController WizardController
        {
            get { return wizardController; }
            set { wizardController = value; }
        }

        #endregion

		protected override void Dispose( bool disposing )
		{
            // SideImage is disposed with the page, so don't share one bitmap between pages.
            if(disposing && (this.sideImage != null))
			{
				this.sideImage.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Private variables

		private string title;
		private string description;

		private int style;
		private Bitmap sideImage;
        
        private WizardController wizardController;

        #endregion
	}
}
