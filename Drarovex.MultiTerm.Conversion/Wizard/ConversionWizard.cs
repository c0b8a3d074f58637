/*
 * Wizard window that drives a conversion. Init sets the title, logo and icon, builds the fixed
 * page sequence Intro, Option, Plugins, Input, Summary, Process and Finish, and adds an "About..."
 * item to the window's system menu. WndProc answers that item with the About dialog.
 * InsertPluginPages places the selected plugin's own pages before SummaryPage and replaces any
 * pages from an earlier plugin. EnablePages turns pages on or off from the host's process style.
 * LoadSession and SaveSession move the Definition to and from an XML file through
 * ConversionDefinition.Content. Definition and ProcessHost must be set before these methods run.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using Drarovex.MultiTerm.Utility;
using Drarovex.MultiTerm.Plugins;
using Drarovex.MultiTerm.Wizard;
using Drarovex.MultiTerm.Conversion.Api;

namespace Drarovex.MultiTerm.Conversion.Wizard
{
	public class ConversionWizard : WizardController
	{
		#region Variables

		/// <summary>
		/// Pages supplied by the currently selected plugin, or null. They are tracked so they can
		/// be removed when the plugin changes and detached when the wizard is disposed.
		/// </summary>
		private WizardPageCollection pluginPages;
		/// <summary>
		/// The wizard's own fixed pages, which Dispose disposes.
		/// </summary>
		private WizardPageCollection wizardPages;
		
		private ConversionDefinition definition;		
		private IConversionProcessHost processHost;

		#endregion

		#region Publics

		public ConversionWizard()
		{			
			InitializeComponent();			
		}
		
		public override void Init()
		{
			Title = Localization.GetString("Wizard.title");			
			LogoImage = General.GetBitmapFromResource(@"Drarovex.MultiTerm.Conversion.Api.Resource.icon_big.BMP");
			Icon = General.GetIconFromResource(@"Drarovex.MultiTerm.Conversion.Api.Resource.App.ico");

			base.Init();

			wizardPages = new WizardPageCollection();
			wizardPages.AddRange
			(											
				new WizardPage[] 
					{																			
						new IntroPage(),						
						new OptionPage(),
						new PluginsPage(),
						new InputPage(),							
						new SummaryPage(),
						new ProcessPage(),
						new FinishPage()						
					}
			);

			AddPages(wizardPages);
			
			pluginPages = null;

			// Uses Handle, so the window handle is created here if it does not exist yet.
			SetSystemMenu();
		}

		public void LoadSession()
		{
			XmlDocument dataDoc = new XmlDocument();			
			// Throws if the file is missing or malformed. Assigning Content also needs
			// definition.ConversionPlugins to be set.
			dataDoc.Load(definition.SessionFileName);
			definition.Content = dataDoc;
		}

		public void SaveSession()
		{
			// Does nothing unless the session flag is set. Reading Content serializes the current
			// state.
			if (definition.SaveSession == true)
			{
				XmlDocument dataDoc = definition.Content;
				dataDoc.Save(definition.SessionFileName);
			}
		}

		/// <summary>
		/// Switching from plugin A to plugin B removes A's pages, then inserts B's before
		/// SummaryPage. Passing null only removes the old pages and clears the field.
		/// </summary>
		public void InsertPluginPages(WizardPageCollection pages)
		{			
			if (pluginPages != null)
			{
				RemovePages(pluginPages);
			}
			
			if (pages != null)
			{
				InsertPages(pages, Pages["SummaryPage"]);
			}

			pluginPages = pages;			
		}

		public void EnablePages()
		{			
			// With PerformProcessOnly, Plugins and Input are disabled and Process stays on. With
			// NoProcess, only Process is disabled. Any other style enables all three.
			Pages["PluginsPage"].Enabled = (ProcessHost.ProcessStyle != ProcessStyles.PerformProcessOnly);
			Pages["InputPage"].Enabled = (ProcessHost.ProcessStyle != ProcessStyles.PerformProcessOnly);
			Pages["ProcessPage"].Enabled = (ProcessHost.ProcessStyle != ProcessStyles.NoProcess);
		}

		public ConversionDefinition Definition
		{
			get
			{
				return definition;
			}
			set
			{
				definition = value;
			}
		}

		public IConversionProcessHost ProcessHost
		{
			get
			{
				return processHost;
			}
			set
			{
				processHost = value;
			}
		}

		public WizardPageCollection PluginPages
		{
			get
			{
				return pluginPages;
			}
			set
			{
				pluginPages = value;
			}
		}
			
		#endregion

		#region Privates

		protected override void Dispose(bool disposing)
		{
			foreach (WizardPage wizardPage in wizardPages)
			{
				wizardPage.Dispose();
			}
			// The plug-in's pages are its own: it disposes them, and the next wizard shows them again.
			if (disposing && pluginPages != null)
			{
				foreach (WizardPage pluginPage in pluginPages)
				{
					pluginPage.Parent = null;
				}
			}

			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}
		
		protected override void InitPage(WizardPage page)
		{			
			base.InitPage(page);
			// Localization keys come from the page key. A page keyed "SummaryPage" reads
			// "SummaryPage.title" and "SummaryPage.description".
			page.Title = Localization.GetString(page.Key + ".title");
			page.Description = Localization.GetString(page.Key + ".description");
		}		
		
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_SYSCOMMAND)
			{
				// Matches the menu item id given to AppendMenu in SetSystemMenu. The message is
				// still passed to base afterwards.
				if ((int)m.WParam == ABOUTBOX_ID)
				{
					About aboutDialog = new About();
					aboutDialog.ShowDialog();
				}
			}
		
			base.WndProc(ref m);
		}	
		
		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ConversionWizard
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(609, 405);
			this.Name = "ConversionWizard";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);

		}

		private void SetSystemMenu()
		{
			IntPtr systemMenuHandle = GetSystemMenu(Handle, false);		

			// Flag 0 is MF_STRING, which appends a plain text item at the end of the window's
			// system menu.
			AppendMenu(systemMenuHandle, 0, ABOUTBOX_ID, (Localization.GetString("About")) + "...");
		}

		/// <summary>
		/// WM_SYSCOMMAND is the Win32 message for system-menu commands. ABOUTBOX_ID must match
		/// between AppendMenu and WndProc.
		/// </summary>
		const UInt32 WM_SYSCOMMAND = 0x0112;
		const int ABOUTBOX_ID = 111;

		/// <summary>
		/// With bRevert false, this returns the window's own copy of the system menu so it can be
		/// modified.
		/// </summary>
		[DllImport("user32.dll")]
		static private extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

		[DllImport("user32.dll")]
		static extern bool AppendMenu(IntPtr hMenu, UInt32 uFlags, UInt32 uIDNewItem, string lpNewItem);

		#endregion
	}
}
