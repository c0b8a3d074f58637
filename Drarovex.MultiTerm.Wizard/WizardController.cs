/*
 * A modal Windows Forms wizard that shows one WizardPage at a time inside a page panel and steps
 * through the pages with Back and Next. Derived classes add pages with AddPage or InsertPage,
 * which bind each page to this controller, call its Init and dock it hidden. Init then resets the
 * index, and ShowWizard shows the first enabled page before opening the dialog. Each button first
 * asks the current page's OnNext, OnBack, OnHelp or OnCancel, and only moves or closes when it
 * returns true. The current page and its index are the shared state: ShowPage writes them and the
 * handlers read them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;

using Drarovex.MultiTerm.Utility;

namespace Drarovex.MultiTerm.Wizard
{
	public class WizardController : Form
	{
        /// <summary>
        /// Native HTML Help entry point; ShowHelp calls it with a zero owner and command 0x000f.
        /// </summary>
        [DllImport("hhctrl.ocx", EntryPoint = "HtmlHelpW", CharSet = CharSet.Unicode)]
        protected static extern int HtmlHelp(int caller, [MarshalAs(UnmanagedType.LPWStr)] string file, uint command, uint data);

		/// <summary>
		/// Collections exist before InitializeComponent and InitButtons, because InitButtons fills
		/// buttons with the designer's controls; the form is registered for localization only after
		/// its controls exist.
		/// </summary>
		public WizardController()
		{
			Localization.InitLocalization("Drarovex.MultiTerm.Wizard.Resource.Strings");

            pages = new WizardPageCollection();
            buttons = new WizardButtonCollection();

            InitializeComponent();

            Localization.AddLocalizableForm(this);

            InitButtons();

            logoImage = null;
		}

		#region Public Functions

		/// <summary>
		/// Must run before ShowWizard: the index -1 makes the first forward step land on index 0,
		/// while the default 0 would start at index 1 and skip the first page.
		/// </summary>
		public virtual void Init()
		{
			logoPanel.BackgroundImage = LogoImage;
			currentPageIndex = -1;
		}

		// Interface for inherited classes
		public virtual DialogResult ShowWizard()
		{
			// The first page is shown before the modal loop starts; if no page is enabled, nothing
			// is shown and CurrentPage stays null.
			ShowNextPage();
			return base.ShowDialog();
		}

        /// <summary>
        /// Keys are decimal flag values. A button is shown only if its bit is in the mask and show
        /// is true, and every other button is hidden, so show=false hides all five. E.g.
        /// AllWithFinish (30) hides Next (1) and shows the other four.
        /// </summary>
        public void ShowButtons(WizardButtons buttons, bool show)
        {
            foreach (string key in this.buttons.Keys)
            {
                Button button = this.buttons[key];

                button.Visible = ((int.Parse(key) & (int) buttons) != 0) ? show : false;
            }
        }

        /// <summary>
        /// Unlike ShowButtons, only buttons in the mask change; the rest keep their Enabled state.
        /// </summary>
        public void EnableButtons(WizardButtons buttons, bool enable)
        {
            foreach (string key in this.buttons.Keys)
            {
                if ((int.Parse(key) & (int) buttons) != 0)
                {
                    Button button = this.buttons[key];

                    button.Enabled = enable;
                }
            }
        }

        public WizardPage CurrentPage
        {
            get { return currentPage; }
        }

        public WizardPageCollection Pages
        {
            get { return pages; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public Color DescriptionBackColor
        {
            get { return descriptionPanel.BackColor; }
            set { descriptionPanel.BackColor = value; }
        }

        public Color DescriptionForeColor
        {
            get { return descriptionLabel.ForeColor; }
            set { descriptionLabel.ForeColor = value; }
        }

        public Font DescriptionFont
        {
            get { return descriptionLabel.Font; }
            set { descriptionLabel.Font = value; }
        }

		#endregion

		protected override void Dispose( bool disposing )
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		protected void AddPages(WizardPageCollection pages)
		{
            foreach (WizardPage page in pages)
			{
				AddPage(page);
			}
		}

		protected void AddPage(WizardPage page)
		{
            InitPage(page);

			pages.Add(page);
		}

		protected void InsertPages(WizardPageCollection pages, WizardPage beforePage)
		{
			foreach(WizardPage page in pages)
			{
				InsertPage(page, beforePage);
			}
		}

		/// <summary>
		/// beforePage is located by its Key, the control Name, so it must be non-null and already
		/// in the collection.
		/// </summary>
		protected void InsertPage(WizardPage page, WizardPage beforePage)
		{
            InitPage(page);

			pages.Insert(page, beforePage.Key);
		}

		protected void RemovePages(WizardPageCollection pages)
		{
			foreach(WizardPage page in pages)
			{
				RemovePage(page);
			}
		}

		/// <summary>
		/// Removes the page from the collection only; the control stays in pagePanel's Controls.
		/// </summary>
		protected void RemovePage(WizardPage page)
		{
			pages.Remove(page.Key);
		}

		/// <summary>
		/// The controller is set before page.Init so an Init override can use it. The base Init
		/// sets Style to Title plus Description. Pages start hidden and filling pagePanel, and
		/// ShowPage makes one visible.
		/// </summary>
		protected virtual void InitPage(WizardPage page)
		{
            page.WizardController = this;

            page.Init();

			page.Location = new Point(0, 0);
			page.Size = pagePanel.Size;

			pagePanel.Controls.Add(page);
			page.Visible = false;
			page.Dock = DockStyle.Fill;
		}

		/// <summary>
		/// Read only by Init, so a value set after Init does not reach logoPanel.
		/// </summary>
		protected Bitmap LogoImage
		{
			get { return logoImage; }
			set { logoImage = value; }
		}

		#region Dialog components and events

		/// <summary>
		/// Next and Finish share one location, so showing both overlaps them. Only Finish carries
		/// DialogResult OK, and KeyPreview lets the form see Escape before child controls do.
		/// </summary>
		private void InitializeComponent()
		{
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.finishButton = new System.Windows.Forms.Button();
            this.backButton = new System.Windows.Forms.Button();
            this.helpButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.nextButton = new System.Windows.Forms.Button();
            this.splitterDown = new System.Windows.Forms.GroupBox();
            this.bigPicturePanel = new System.Windows.Forms.Panel();
            this.bigPictureHolder = new System.Windows.Forms.PictureBox();
            this.descriptionPanel = new System.Windows.Forms.Panel();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.logoPanel = new System.Windows.Forms.Panel();
            this.splitterUp = new System.Windows.Forms.GroupBox();
            this.pagePanel = new System.Windows.Forms.Panel();
            this.buttonPanel.SuspendLayout();
            this.bigPicturePanel.SuspendLayout();
            this.descriptionPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                      this.finishButton,
                                                                                      this.backButton,
                                                                                      this.helpButton,
                                                                                      this.cancelButton,
                                                                                      this.nextButton});
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 357);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(607, 46);
            this.buttonPanel.TabIndex = 8;
            // 
            // finishButton
            // 
            this.finishButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.finishButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.finishButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.finishButton.Location = new System.Drawing.Point(354, 12);
            this.finishButton.Name = "finishButton";
            this.finishButton.TabIndex = 12;
            this.finishButton.Text = "&Finish";
            this.finishButton.Click += new System.EventHandler(this.finishButton_Click);
            // 
            // backButton
            // 
            this.backButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.backButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.backButton.Location = new System.Drawing.Point(272, 12);
            this.backButton.Name = "backButton";
            this.backButton.TabIndex = 11;
            this.backButton.Text = "< &Back";
            this.backButton.Click += new System.EventHandler(this.backButton_Click);
            // 
            // helpButton
            // 
            this.helpButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.helpButton.Location = new System.Drawing.Point(518, 12);
            this.helpButton.Name = "helpButton";
            this.helpButton.TabIndex = 10;
            this.helpButton.Text = "Help";
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cancelButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cancelButton.Location = new System.Drawing.Point(436, 12);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabIndex = 9;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // nextButton
            // 
            this.nextButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.nextButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.nextButton.Location = new System.Drawing.Point(354, 12);
            this.nextButton.Name = "nextButton";
            this.nextButton.TabIndex = 8;
            this.nextButton.Text = "&Next >";
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // splitterDown
            // 
            this.splitterDown.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.splitterDown.Location = new System.Drawing.Point(0, 347);
            this.splitterDown.Name = "splitterDown";
            this.splitterDown.Size = new System.Drawing.Size(607, 10);
            this.splitterDown.TabIndex = 9;
            this.splitterDown.TabStop = false;
            // 
            // bigPicturePanel
            // 
            this.bigPicturePanel.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.bigPicturePanel.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                          this.bigPictureHolder});
            this.bigPicturePanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.bigPicturePanel.DockPadding.All = 3;
            this.bigPicturePanel.Name = "bigPicturePanel";
            this.bigPicturePanel.Size = new System.Drawing.Size(140, 347);
            this.bigPicturePanel.TabIndex = 10;
            // 
            // bigPictureHolder
            // 
            this.bigPictureHolder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.bigPictureHolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bigPictureHolder.Location = new System.Drawing.Point(3, 3);
            this.bigPictureHolder.Name = "bigPictureHolder";
            this.bigPictureHolder.Size = new System.Drawing.Size(134, 341);
            this.bigPictureHolder.TabIndex = 0;
            this.bigPictureHolder.TabStop = false;
            // 
            // descriptionPanel
            // 
            this.descriptionPanel.BackColor = System.Drawing.Color.White;
            this.descriptionPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                           this.descriptionLabel,
                                                                                           this.logoPanel});
            this.descriptionPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.descriptionPanel.DockPadding.Left = 7;
            this.descriptionPanel.DockPadding.Right = 7;
            this.descriptionPanel.DockPadding.Top = 4;
            this.descriptionPanel.Location = new System.Drawing.Point(140, 0);
            this.descriptionPanel.Name = "descriptionPanel";
            this.descriptionPanel.Size = new System.Drawing.Size(467, 52);
            this.descriptionPanel.TabIndex = 11;
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.BackColor = System.Drawing.Color.Transparent;
            this.descriptionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.descriptionLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.descriptionLabel.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.descriptionLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.descriptionLabel.Location = new System.Drawing.Point(7, 4);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(405, 48);
            this.descriptionLabel.TabIndex = 13;
            // 
            // logoPanel
            // 
            this.logoPanel.BackColor = System.Drawing.Color.Transparent;
            this.logoPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.logoPanel.Location = new System.Drawing.Point(412, 4);
            this.logoPanel.Name = "logoPanel";
            this.logoPanel.Size = new System.Drawing.Size(48, 48);
            this.logoPanel.TabIndex = 12;
            // 
            // splitterUp
            // 
            this.splitterUp.BackColor = System.Drawing.Color.White;
            this.splitterUp.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitterUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.splitterUp.Location = new System.Drawing.Point(140, 52);
            this.splitterUp.Name = "splitterUp";
            this.splitterUp.Size = new System.Drawing.Size(467, 10);
            this.splitterUp.TabIndex = 12;
            this.splitterUp.TabStop = false;
            // 
            // pagePanel
            // 
            this.pagePanel.BackColor = System.Drawing.SystemColors.Control;
            this.pagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pagePanel.Location = new System.Drawing.Point(140, 62);
            this.pagePanel.Name = "pagePanel";
            this.pagePanel.Size = new System.Drawing.Size(467, 285);
            this.pagePanel.TabIndex = 13;
            // 
            // WizardController
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(607, 403);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.pagePanel,
                                                                          this.splitterUp,
                                                                          this.descriptionPanel,
                                                                          this.bigPicturePanel,
                                                                          this.splitterDown,
                                                                          this.buttonPanel});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WizardController";
            this.KeyPreview = true;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WizardController_KeyDown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.WizardController_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.WizardController_HelpRequested);
            this.buttonPanel.ResumeLayout(false);
            this.bigPicturePanel.ResumeLayout(false);
            this.descriptionPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

		/// <summary>
		/// The page can keep the user on it by returning false from OnBack.
		/// </summary>
		private void backButton_Click(object sender, EventArgs e)
		{
			if (CurrentPage.OnBack())
			{
				ShowPreviousPage();
			}
		}

		/// <summary>
		/// OnFinish's return value is ignored; the OK result makes the Closing handler skip the
		/// cancel prompt.
		/// </summary>
		private void finishButton_Click(object sender, EventArgs e)
		{
			CurrentPage.OnFinish();

   			this.DialogResult = DialogResult.OK;
            Close();
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			// Setting the result closes the modal dialog, asking the page once.
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Any close other than OK (Cancel, Escape or the title-bar close) asks the page's
		/// OnCancel, and false keeps the dialog open. The base OnCancel answers false when the user
		/// picks No.
		/// </summary>
		private void WizardController_Closing(object sender, CancelEventArgs e)
		{
			e.Cancel = this.DialogResult != DialogResult.OK &&
                !CurrentPage.OnCancel();
		}

		private void WizardController_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				// As with the Cancel button, setting the result closes the modal dialog, asking the
				// page once.
				this.DialogResult = DialogResult.Cancel;
			}
		}

        private void helpButton_Click(object sender, EventArgs e)
        {
            if (CurrentPage.OnHelp())
            {
                ShowHelp();
            }
        }

		/// <summary>
		/// F1 takes the same path as the Help button: the page may decline through OnHelp,
		/// otherwise ShowHelp runs.
		/// </summary>
		private void WizardController_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			if (CurrentPage.OnHelp())
			{
				ShowHelp();
			}
		}

		/// <summary>
		/// A false OnNext keeps the current page; otherwise the next enabled page is shown.
		/// </summary>
		private void nextButton_Click(object sender, EventArgs e)
		{
			if (CurrentPage.OnNext())
			{
				ShowNextPage();
			}
		}

		#endregion

		#region Private functions

		/// <summary>
		/// Steps past disabled pages and moves currentPageIndex along. With pages [A, B disabled,
		/// C] at index 0, +1 returns C and leaves the index at 2. Null when it runs off either end, and
		/// the index then stays.
		/// </summary>
		private WizardPage GetNextPage(int increment)
		{
			WizardPage page = null;

			int i;
			for (i = currentPageIndex + increment; i < pages.Count && i >= 0; i += increment)
			{
				page = pages[i];

				if (page.Enabled)
				{
					currentPageIndex = i;
					break;
				}
			}

			// Tests i, not page: when the loop runs off an end, page still holds the last disabled
			// page it tried.
			if (i < 0 || i >= pages.Count)
			{
				return null;
			}
			else
			{
				return page;
			}
		}

		/// <summary>
		/// Keys are the flag values as decimal strings ("1", "2", "8", "4", "16"), which
		/// ShowButtons and EnableButtons parse back to test against a mask.
		/// </summary>
		private void InitButtons()
		{
			buttons.Add(((int) WizardButtons.Next).ToString(), nextButton);
			buttons.Add(((int) WizardButtons.Back).ToString(), backButton);
			buttons.Add(((int) WizardButtons.Cancel).ToString(), cancelButton);
			buttons.Add(((int) WizardButtons.Finish).ToString(), finishButton);
            buttons.Add(((int) WizardButtons.Help).ToString(), helpButton);
		}

		private void ShowPage(int increment)
		{
			WizardPage page = GetNextPage(increment);

			// No enabled page in that direction leaves everything unchanged, with the current page
			// still showing.
			if (page == null)
			{
				return;
			}

			// Null only before the first page is shown; after that a page is always current.
			if (currentPage != null)
			{
				currentPage.Hide();
				currentPage.OnHide();
			}

			currentPage = page;

			currentPage.Visible = true;
			
			string wizPageTitle;

			if((currentPage.Style & (int) WizardPage.WizardPageStyle.Title) != 0)
			{ 
				wizPageTitle = " - " + currentPage.Title;
			}
			else
			{
				wizPageTitle = "";
			}

			// Counts over all pages, disabled ones included: with 5 pages and index 2 it reads
			// "(3/5)".
			string wizNumber = "(" + (currentPageIndex + 1) + "/" + pages.Count + ")";
				
			// With Title "Setup", page title "Options" and the Title bit set, the caption is
			// "Setup - Options (3/5)".
			this.Text = this.Title + wizPageTitle + " " + wizNumber;
			
			descriptionLabel.Text = currentPage.Description;

			// Visibility and colours are reset on each show so a previous Picture page's styling
			// does not carry over.
			bigPicturePanel.Visible = false;

			bigPicturePanel.BackColor = Color.FromKnownColor(KnownColor.Control);
			pagePanel.BackColor = Color.FromKnownColor(KnownColor.Control);
			splitterDown.BackColor = Color.FromKnownColor(KnownColor.Control);

			if ((currentPage.Style & (int) WizardPage.WizardPageStyle.Picture) != 0)
			{
				bigPicturePanel.Visible = true;
				
				bigPicturePanel.BackColor = descriptionPanel.BackColor;
				pagePanel.BackColor = descriptionPanel.BackColor;
				splitterDown.BackColor = descriptionPanel.BackColor;

				// Without a SideImage, the holder keeps the previous image and width.
				if (currentPage.SideImage != null)
				{
					bigPictureHolder.BackgroundImage = currentPage.SideImage;
					bigPictureHolder.Width = currentPage.SideImage.Width;
				}
			}

			// The splitter and the description header both follow the Description bit.
			splitterUp.Visible = ((currentPage.Style & (int) WizardPage.WizardPageStyle.Description) != 0);
			descriptionPanel.Visible = ((currentPage.Style & (int) WizardPage.WizardPageStyle.Description) != 0);

			// OnShow runs after layout; the base version shows and enables Next, Back, Cancel and
			// Help, and an override can then change them.
			currentPage.OnShow();
		}

		private void ShowNextPage()
		{
			ShowPage(1);
		}

		private void ShowPreviousPage()
		{
			ShowPage(- 1);
		}

		/// <summary>
		/// Uses only the first HelpAttribute on the page's type, inherited ones included; with none
		/// it does nothing.
		/// </summary>
		private void ShowHelp()
		{
			object [] attributes = CurrentPage.GetType().GetCustomAttributes(typeof(HelpAttribute), true);

			if (attributes.Length > 0)
			{
				uint topicId = (uint) ((HelpAttribute) attributes[0]).TopicId;
				string fileName = ((HelpAttribute) attributes[0]).FileName;

                // fix the LCID
                string localId = Drarovex.MultiTerm.Utility.Localization.GetUILanguage().LCID.ToString();
                // Replaces every "1033" in the path with the UI language's LCID, e.g. LCID 1031
                // turns a "1033" folder into "1031", and falls back to the given path if that file
                // is missing.
                string localFileName = fileName.Replace("1033", localId);
                if (!System.IO.File.Exists(localFileName))
                {
                    localFileName = fileName;
                }

                HtmlHelp(0, localFileName, 0x000f, topicId);
			}
		}

		#endregion

		#region Private variables

		private System.ComponentModel.Container components = null;
        
		private WizardPageCollection pages;
		/// <summary>
		/// Maps decimal WizardButtons values to the five buttons.
		/// </summary>
		private WizardButtonCollection buttons;
		/// <summary>
		/// Null until the first successful ShowPage; the click handlers dereference it.
		/// </summary>
		private WizardPage currentPage;

		/// <summary>
		/// Position of currentPage in pages, -1 after Init; only GetNextPage moves it.
		/// </summary>
		private int currentPageIndex;

        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.GroupBox splitterDown;
        private System.Windows.Forms.Button finishButton;
        private System.Windows.Forms.Button backButton;
        private System.Windows.Forms.Button helpButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.Panel bigPicturePanel;
        private System.Windows.Forms.Panel descriptionPanel;
        private System.Windows.Forms.GroupBox splitterUp;
        private System.Windows.Forms.Panel pagePanel;
        private System.Windows.Forms.Label descriptionLabel;
		private System.Windows.Forms.Panel logoPanel;
		
		/// <summary>
		/// Prefix of the caption built in ShowPage, and the title of the base cancel prompt.
		/// </summary>
		private string title;

		private System.Windows.Forms.PictureBox bigPictureHolder;
        
		private Bitmap logoImage;
		#endregion
    }
}
