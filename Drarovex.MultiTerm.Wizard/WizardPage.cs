/*
 * Base UserControl for one wizard step. A WizardController assigns the WizardController property
 * and calls Init when the page is added. It calls OnShow and OnHide as the page is entered and
 * left, and asks OnNext, OnBack, OnHelp and OnCancel whether an action may go ahead. OnFinish is
 * called, but its result is ignored. Subclasses override these to hold navigation or change
 * buttons.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Drarovex.MultiTerm.Utility;

namespace Drarovex.MultiTerm.Wizard
{
    public class WizardPage : UserControl
	{
		public WizardPage()
		{
		}

		#region Public interface

		/// <summary>
		/// Bits ORed into Style; ShowPage tests each one separately.
		/// </summary>
		public enum WizardPageStyle
		{
			Title = 1,
			Description = 2,
			Picture = 4
		}

		/// <summary>
		/// An override that skips this leaves Style at 0, so ShowPage hides the title suffix, the
		/// header and the picture.
		/// </summary>
		public virtual void Init()
		{
			style = (int) (WizardPageStyle.Description | WizardPageStyle.Title);
			sideImage = null;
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

        /// <summary>
        /// True lets the dialog close; here that means the user answered Yes to a prompt titled
        /// with the controller's Title.
        /// </summary>
        public virtual bool OnCancel()
		{
			string messageText = Localization.GetString("onCancel");

			return (MessageBox.Show(messageText, wizardController.Title,
                MessageBoxButtons.YesNo) == DialogResult.Yes);
		}

		public virtual void OnShow()
		{
			wizardController.ShowButtons(Drarovex.MultiTerm.Wizard.WizardButtons.AllWithNext, true);
			wizardController.EnableButtons(Drarovex.MultiTerm.Wizard.WizardButtons.AllWithNext, true);
		}

		public virtual void OnHide()
		{
		}
				
		// Properties
		public string Key
		{
			// Used by the controller's Insert and Remove lookups.
			get { return this.Name; }
		}

		public string Title
		{
			get { return title; }
			// Null is ignored, keeping the previous title.
			set { if (value != null) { title = value; } }
		}

		public string Description
		{
			get { return description; }
			set
			{
				if (value != null)
				{
					description = value;
				}
			}
		}

		public int Style
		{
			get { return style; }
			set { style = value; }
		}

		public Bitmap SideImage
		{
			get { return sideImage; }
			set { sideImage = value; }
		}

        public WizardController WizardController
        {
            get { return wizardController; }
            set { wizardController = value; }
        }

        #endregion

		protected override void Dispose( bool disposing )
		{
            // The page disposes its own SideImage along with itself.
            if(disposing && (sideImage != null))
			{
				sideImage.Dispose();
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
