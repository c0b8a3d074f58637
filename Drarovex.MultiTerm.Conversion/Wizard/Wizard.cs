/*
 * Three pages of a conversion wizard share one ConversionWizard, which each page gets by casting
 * WizardController during Init, so Init must run before OnShow or OnNext. OptionPage chooses a new
 * or existing session and writes the session file name and the save and load flags into the
 * wizard's Definition. PluginsPage lists Definition.ConversionPlugins in two groups, records the
 * chosen plugin in Definition and inserts that plugin's own pages. ProcessPage runs
 * ProcessHost.Process on a background thread, sends its progress reports to the UI thread, and
 * draws an animation from a third thread until the work reaches 100 percent.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Drarovex.MultiTerm.Conversion.Api;
using Drarovex.MultiTerm.Conversion;
using Drarovex.MultiTerm.Utility;
using Drarovex.MultiTerm.Plugins;
using Drarovex.MultiTerm.Wizard;

namespace Drarovex.MultiTerm.Conversion.Wizard
{
	/// <summary>
	/// Option selecting page.
	/// </summary>
	[Help(102, "MTConvert1033.chm")]
	internal class OptionPage : WizardPage
	{
		private System.Windows.Forms.Button existingBrowseButton;
		private System.Windows.Forms.TextBox existingSettingsText;
		private System.Windows.Forms.RadioButton editRadio;
		private System.Windows.Forms.RadioButton newRadio;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton processSessionRadio;
		private System.Windows.Forms.RadioButton editSessionRadio;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox saveSessionCheck;
		private System.Windows.Forms.Button settingsBrowseButton;
		private System.Windows.Forms.TextBox settingsText;
		/// <summary>
		/// Null until Init runs, and EnableControls calls EnableButtons through it, so no handler
		/// may call EnableControls before then.
		/// </summary>
		private ConversionWizard wizard;

		public OptionPage()
		{
			InitializeComponent();

			Localization.AddLocalizableForm(this);

			// Sets the default for an existing session to Edit rather than Process; OnNext copies
			// this choice into Definition.SaveSession.
			this.editSessionRadio.Checked = true;
		}

		public override void Init()
		{
			base.Init();
			
			this.wizard = (ConversionWizard)this.WizardController;
			
			// InitControls checks newRadio, which raises newRadio_CheckedChanged and so
			// EnableControls; that is why the wizard is assigned first.
			InitControls();
		}

		public override void OnShow()
		{
			base.OnShow();
			EnableControls();
		}

		public override bool OnNext()
		{
			// The host's style decides which pages follow.
			this.wizard.EnablePages();
			// Both values are cleared on every Next, so a name or save flag from an earlier pass
			// stays only if a branch below sets it again; a new session without saving leaves them
			// null and false.
			this.wizard.Definition.SessionFileName = null;
			this.wizard.Definition.SaveSession = false;

			// A new session that is saved takes its file name from settingsText, and
			// LoadFromSession is cleared so nothing is read from that file.
			if (this.newRadio.Checked && this.saveSessionCheck.Checked)
			{
				this.wizard.Definition.SessionFileName = this.settingsText.Text;
				this.wizard.Definition.LoadFromSession = false;
				this.wizard.Definition.SaveSession = true;
			}

			if (this.editRadio.Checked)
			{
				// Edit sets SaveSession to true and Process sets it to false.
				this.wizard.Definition.SaveSession = this.editSessionRadio.Checked;

				if (this.wizard.Definition.SessionFileName != this.existingSettingsText.Text)
				{
					this.wizard.Definition.SessionFileName = this.existingSettingsText.Text;

					// If the file is missing, a localized message is shown and false is returned,
					// which keeps the wizard on this page.
					if (!System.IO.File.Exists(this.wizard.Definition.SessionFileName))
					{
						MessageBox.Show(Localization.GetString("sessionNotExists"), this.wizard.Title);
						return false;
					}

					this.wizard.Definition.LoadFromSession = true;
					// LoadSession runs only after the existence check and after LoadFromSession
					// has been set.
					this.wizard.LoadSession();
				}
			}

			return true;
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.existingBrowseButton = new System.Windows.Forms.Button();
			this.existingSettingsText = new System.Windows.Forms.TextBox();
			this.editRadio = new System.Windows.Forms.RadioButton();
			this.newRadio = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.processSessionRadio = new System.Windows.Forms.RadioButton();
			this.editSessionRadio = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.settingsBrowseButton = new System.Windows.Forms.Button();
			this.settingsText = new System.Windows.Forms.TextBox();
			this.saveSessionCheck = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// existingBrowseButton
			// 
			this.existingBrowseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.existingBrowseButton.Location = new System.Drawing.Point(464, 160);
			this.existingBrowseButton.Name = "existingBrowseButton";
			this.existingBrowseButton.Size = new System.Drawing.Size(100, 23);
			this.existingBrowseButton.TabIndex = 14;
			this.existingBrowseButton.Text = "B&rowse";
			this.existingBrowseButton.Click += new System.EventHandler(this.existingBrowseButton_Click);
			// 
			// existingSettingsText
			// 
			this.existingSettingsText.Location = new System.Drawing.Point(32, 160);
			this.existingSettingsText.Name = "existingSettingsText";
			this.existingSettingsText.Size = new System.Drawing.Size(424, 20);
			this.existingSettingsText.TabIndex = 13;
			this.existingSettingsText.Text = "";
			this.existingSettingsText.TextChanged += new System.EventHandler(this.existingSettingsText_TextChanged);
			// 
			// editRadio
			// 
			this.editRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.editRadio.Location = new System.Drawing.Point(16, 136);
			this.editRadio.Name = "editRadio";
			this.editRadio.Size = new System.Drawing.Size(432, 24);
			this.editRadio.TabIndex = 12;
			this.editRadio.Text = "&Load existing conversion session:";
			this.editRadio.CheckedChanged += new System.EventHandler(this.editRadio_CheckedChanged);
			// 
			// newRadio
			// 
			this.newRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.newRadio.Location = new System.Drawing.Point(16, 16);
			this.newRadio.Name = "newRadio";
			this.newRadio.Size = new System.Drawing.Size(528, 24);
			this.newRadio.TabIndex = 9;
			this.newRadio.Text = "N&ew conversion session:";
			this.newRadio.CheckedChanged += new System.EventHandler(this.newRadio_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.processSessionRadio,
																					this.editSessionRadio});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(32, 192);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(304, 72);
			this.groupBox1.TabIndex = 17;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Options";
			// 
			// processSessionRadio
			// 
			this.processSessionRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.processSessionRadio.Location = new System.Drawing.Point(16, 40);
			this.processSessionRadio.Name = "processSessionRadio";
			this.processSessionRadio.Size = new System.Drawing.Size(280, 24);
			this.processSessionRadio.TabIndex = 18;
			this.processSessionRadio.Text = "&Process session";
			// 
			// editSessionRadio
			// 
			this.editSessionRadio.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.editSessionRadio.Location = new System.Drawing.Point(16, 16);
			this.editSessionRadio.Name = "editSessionRadio";
			this.editSessionRadio.Size = new System.Drawing.Size(280, 24);
			this.editSessionRadio.TabIndex = 17;
			this.editSessionRadio.Text = "&Edit session";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.settingsBrowseButton,
																					this.settingsText,
																					this.saveSessionCheck});
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(32, 40);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(536, 74);
			this.groupBox2.TabIndex = 18;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Options";
			// 
			// settingsBrowseButton
			// 
			this.settingsBrowseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.settingsBrowseButton.Location = new System.Drawing.Point(430, 40);
			this.settingsBrowseButton.Name = "settingsBrowseButton";
			this.settingsBrowseButton.Size = new System.Drawing.Size(100, 23);
			this.settingsBrowseButton.TabIndex = 13;
			this.settingsBrowseButton.Text = "Enregistrer sous...";
			this.settingsBrowseButton.Click += new System.EventHandler(this.settingsBrowseButton_Click);
			// 
			// settingsText
			// 
			this.settingsText.Location = new System.Drawing.Point(16, 40);
			this.settingsText.Name = "settingsText";
			this.settingsText.Size = new System.Drawing.Size(408, 20);
			this.settingsText.TabIndex = 12;
			this.settingsText.Text = "";
			this.settingsText.TextChanged += new System.EventHandler(this.settingsText_TextChanged);
			// 
			// saveSessionCheck
			// 
			this.saveSessionCheck.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.saveSessionCheck.Location = new System.Drawing.Point(16, 16);
			this.saveSessionCheck.Name = "saveSessionCheck";
			this.saveSessionCheck.Size = new System.Drawing.Size(400, 24);
			this.saveSessionCheck.TabIndex = 0;
			this.saveSessionCheck.Text = "Save session to file:";
			this.saveSessionCheck.CheckedChanged += new System.EventHandler(this.saveSessionCheck_CheckedChanged);
			// 
			// OptionPage
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox2,
																		  this.groupBox1,
																		  this.existingBrowseButton,
																		  this.existingSettingsText,
																		  this.editRadio,
																		  this.newRadio});
			this.Name = "OptionPage";
			this.Size = new System.Drawing.Size(613, 285);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The path is written only when the dialog returns OK; the text change then calls
		/// EnableControls again through existingSettingsText_TextChanged.
		/// </summary>
		private void existingBrowseButton_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = Localization.GetString("sessionOutputFilter");

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				this.existingSettingsText.Text = dialog.FileName;
			}
		}
		
		/// <summary>
		/// Runs on each Init and starts with a new session that is not saved, a state in which Next
		/// is already allowed.
		/// </summary>
		private void InitControls()
		{
			this.newRadio.Checked = true;
			this.saveSessionCheck.Checked = false;
		}
		
		/// <summary>
		/// Next is enabled in three cases: a new saved session with a non-blank path, a new unsaved
		/// session, or an existing session with a non-blank path. For example, a new saved session
		/// whose path is "  " trims to "" and leaves Next disabled.
		/// </summary>
		private void EnableControls()
		{					
			// New session-controls
			this.settingsText.Enabled = newRadio.Checked && 
				saveSessionCheck.Checked;
			
			this.settingsBrowseButton.Enabled = newRadio.Checked && 
				saveSessionCheck.Checked;
			
			// Edit options-controls
			this.existingSettingsText.Enabled = this.editRadio.Checked;
			this.existingBrowseButton.Enabled = this.editRadio.Checked;
			this.groupBox1.Enabled = editRadio.Checked;
			
			this.wizard.EnableButtons(WizardButtons.Next,
				(this.newRadio.Checked && this.saveSessionCheck.Checked && 
				   this.settingsText.Text.Trim() != "") 
				   || (this.newRadio.Checked && !this.saveSessionCheck.Checked) 
				   ||  ( editRadio.Checked && this.existingSettingsText.Text.Trim() != ""));
		}

		/// <summary>
		/// Each check and text handler below only calls EnableControls, so every change to the
		/// controls recomputes what is enabled.
		/// </summary>
		private void existingSettingsText_TextChanged(object sender, System.EventArgs e)
		{
			EnableControls();
		}

		private void newRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableControls();
		}

		private void editRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableControls();
		}

		private void saveSessionCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableControls();
		}

		private void settingsText_TextChanged(object sender, System.EventArgs e)
		{
			EnableControls();
		}

		/// <summary>
		/// Uses SaveFileDialog, so the user may name a file that does not exist yet; the filter is
		/// the same as in the open dialog.
		/// </summary>
		private void settingsBrowseButton_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Filter = Localization.GetString("sessionOutputFilter");
			
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				this.settingsText.Text = dialog.FileName;
			}
		}
	}

	/// <summary>
	/// Page for listing and selecting converion plugins.
	/// </summary>
	[Help(103,"MTConvert1033.chm")]
	internal class PluginsPage : WizardPage
	{
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// The two group headers: plugins that implement IMtiXToOther go under fromMtixNode and all
		/// others go under toMtixNode.
		/// </summary>
		private System.Windows.Forms.TreeNode toMtixNode;
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.Label pluginDescriptionLabel;
		private System.Windows.Forms.TreeNode fromMtixNode;
		/// <summary>
		/// The plugin node shown with the checked icon; OnNext reads its Tag to find the chosen
		/// plugin.
		/// </summary>
		private System.Windows.Forms.TreeNode selectedNode;
		private ConversionWizard conversionWizard;

		public PluginsPage()
		{
			InitializeComponent();
			Localization.AddLocalizableForm(this);
		}

		public override void Init()
		{
			base.Init();
			InitPluginsTree();
		}
		
		public override void OnShow()
		{
			base.OnShow();

			// Selects the node whose Tag is the same plugin instance as
			// Definition.ConversionPlugin; setting SelectedNode raises AfterSelect, which moves
			// selectedNode and the icons.
			IPlugin selectedPlugin = (IPlugin)this.conversionWizard.Definition.ConversionPlugin;

			if (selectedPlugin != null)
			{
				// Searches only the group given by the same interface test that AddPluginToTree
				// used.
				TreeNode node = IsMtiXToOtherPlugin(selectedPlugin) ? fromMtixNode : toMtixNode;
				
				for (int i = 0; i < node.Nodes.Count; i++)
				{
					if (node.Nodes[i].Tag == selectedPlugin)
					{
						this.treeView1.SelectedNode = node.Nodes[i];
					}
				}
			}
		}

		public override bool OnNext()
		{
			
			IPlugin plugin = (IPlugin)selectedNode.Tag;

			WizardPageCollection pages = null;

			// The interface is looked up by its full name; a plugin without it passes null pages
			// to InsertPluginPages.
			if (plugin.GetType().GetInterface("Drarovex.MultiTerm.Wizard.IWizardPagesHost") != null)
			{
				IWizardPagesHost host = (IWizardPagesHost)plugin;
				pages = host.Pages;
			}
			
			// Pages are inserted only on the first pass or when a different plugin instance is
			// chosen, so going back and pressing Next with the same plugin keeps the pages already
			// inserted.
			if (this.conversionWizard.PluginPages == null || 
				this.conversionWizard.Definition.ConversionPlugin != plugin)
			{
				this.conversionWizard.Definition.ConversionPlugin = 
					(IConversionPlugin)plugin;
				
				conversionWizard.InsertPluginPages(pages); 
			}

			return true;
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.pluginDescriptionLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Location = new System.Drawing.Point(7, 7);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(586, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "&Available conversion plugins:";
			// 
			// treeView1
			// 
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Top;
			this.treeView1.ImageIndex = -1;
			this.treeView1.Location = new System.Drawing.Point(7, 24);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = -1;
			this.treeView1.ShowLines = false;
			this.treeView1.ShowPlusMinus = false;
			this.treeView1.ShowRootLines = false;
			this.treeView1.Size = new System.Drawing.Size(586, 176);
			this.treeView1.TabIndex = 3;
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			// 
			// pluginDescriptionLabel
			// 
			this.pluginDescriptionLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pluginDescriptionLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pluginDescriptionLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.pluginDescriptionLabel.Location = new System.Drawing.Point(7, 200);
			this.pluginDescriptionLabel.Name = "pluginDescriptionLabel";
			this.pluginDescriptionLabel.Size = new System.Drawing.Size(586, 78);
			this.pluginDescriptionLabel.TabIndex = 4;
			// 
			// PluginsPage
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pluginDescriptionLabel,
																		  this.treeView1,
																		  this.label1});
			this.DockPadding.All = 7;
			this.Name = "PluginsPage";
			this.Size = new System.Drawing.Size(600, 285);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Also assigns conversionWizard, so OnShow and OnNext depend on Init having run.
		/// </summary>
		private void InitPluginsTree()
		{
			ImageList imageList = GetImageList();

			toMtixNode = new TreeNode(
				Localization.GetString("conversionToMtix")+"                 ");
			fromMtixNode = new TreeNode(
				Localization.GetString("conversionFromMtix")+"                 ");

			this.conversionWizard = (ConversionWizard)this.WizardController;
			
			PluginCollection plugins = conversionWizard.Definition.ConversionPlugins;
			
			for (int i = 0; i < plugins.Count; i++)
			{
				AddPluginToTree(plugins[i]);
			}
			
			// Select first node, from the "from" group when there is no "to" plugin
			selectedNode = toMtixNode.Nodes.Count > 0 ? toMtixNode.Nodes[0] : fromMtixNode.Nodes[0];
			// Marks the first node before the groups are added to treeView1, so no AfterSelect
			// event fires here.
			SelectTreeNode(true);
			
			// Applying treeView settings
			treeView1.ImageList = imageList;
			treeView1.Font = new Font("Tahoma", 10);
			toMtixNode.NodeFont = new Font("Tahoma", 10, FontStyle.Bold);
			fromMtixNode.NodeFont = new Font("Tahoma", 10, FontStyle.Bold);
			
			// A group that has no plugins is not added to the tree.
			if (toMtixNode.Nodes.Count > 0)
			{
				treeView1.Nodes.Add(toMtixNode);
			}
			if (fromMtixNode.Nodes.Count > 0)
			{
				treeView1.Nodes.Add(fromMtixNode);
			}
		
			// Expand all
			treeView1.ExpandAll();
		}

		/// <summary>
		/// The order of the images sets their indices: 0 is the icon, 1 is unchecked and 2 is
		/// checked, and SelectTreeNode and AddPluginToTree rely on 1 and 2.
		/// </summary>
		private ImageList GetImageList()
		{
			Bitmap bitmap = General.GetBitmapFromResource(
				  "Drarovex.MultiTerm.Conversion.Api.Resource.icon_small.BMP");
			Bitmap checkBitmap = General.GetBitmapFromResource(
				  "Drarovex.MultiTerm.Conversion.Api.Resource.Checked.bmp");
			Bitmap uncheckBitmap = General.GetBitmapFromResource(
				  "Drarovex.MultiTerm.Conversion.Api.Resource.Unchecked.bmp");
			
			ImageList list = new ImageList();
			list.Images.Add(bitmap);
			list.Images.Add(uncheckBitmap);
			list.Images.Add(checkBitmap);

			return list;
		}
		
		private void AddPluginToTree(IPlugin plugin)
		{
			// Each plugin node starts with the unchecked image (index 1) in both its normal and
			// selected states.
			TreeNode node = new TreeNode(plugin.Name, 1, 1);
			node.Tag = plugin;
			
			if (IsMtiXToOtherPlugin(plugin))
			{
				fromMtixNode.Nodes.Add(node);
			}
			else
			{
				toMtixNode.Nodes.Add(node);
			}
		}

		private bool IsMtiXToOtherPlugin(IPlugin plugin)
		{
			return plugin.GetType().GetInterface(
				"Drarovex.MultiTerm.Plugins.IMtiXToOther") != null;
		}

		private bool IsOtherToMtiXPlugin(IPlugin plugin)
		{
			return plugin.GetType().GetInterface(
				"Drarovex.MultiTerm.Plugins.IOtherToMtiX") != null;
		}

		// Selecting the new node
		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Clicks on group headers, which have no parent, are ignored, so selectedNode is
			// always a plugin node; the old node is given the unchecked image before selectedNode
			// changes.
			if (e.Node.Parent != null)
			{
				SelectTreeNode(false);
				selectedNode = e.Node;
				SelectTreeNode(true);
			}
		}

		// Select or deselect
		private void SelectTreeNode(bool select)
		{
			// select true gives index 2 (checked) and false gives index 1 (unchecked); the
			// description label always shows the plugin's text.
			selectedNode.ImageIndex = select ? 2 : 1;
			selectedNode.SelectedImageIndex = select ? 2 : 1;
			IPlugin plugin = (IPlugin)selectedNode.Tag;
			pluginDescriptionLabel.Text = plugin.Description;
		}

		private void propertiesButton_Click(object sender, System.EventArgs e)
		{
			IPlugin plugin = (IPlugin)selectedNode.Tag;
			ISettingsDialogHost dialogHost = (ISettingsDialogHost)plugin;
			dialogHost.ShowSettingsDialog();
		}
	}

	[Help(112, "MTConvert1033.chm")]
	internal class ProcessPage : WizardPage
	{
		private System.Windows.Forms.ProgressBar progressBar1;
		private ConversionWizard wizard;
		private System.Threading.Thread processThread;
		private System.Windows.Forms.PictureBox animationHolder;
		private System.Threading.Thread animationThread;
		private Bitmap[] frames;
		private System.Windows.Forms.Label processLabel;
		private bool runAnimation;
		/// <summary>
		/// Holds the last report forwarded to the UI thread; OnShow resets it to -1 so that the
		/// first report always passes.
		/// </summary>
		private int reportedPercentage;
		private ProcessStages reportedStage;

		public ProcessPage()
		{
			InitializeComponent();

			Localization.AddLocalizableForm(this);

			InitAnimationFrames();
		}

		public override void Init()
		{
			base.Init();
			
			wizard = (ConversionWizard)this.WizardController;
		}

		public override void OnShow()
		{
			base.OnShow();

			// Back and Next stay disabled while the conversion runs, and OnProgress enables Next
			// again at 100.
			this.WizardController.EnableButtons(WizardButtons.Back, false);
			this.WizardController.EnableButtons(WizardButtons.Next, false);
			progressBar1.Value = 0;
			reportedPercentage = -1;
			// The handler is added on each show and removed in OnHide; removing a new delegate
			// works because delegates match by target and method.
			wizard.ProcessHost.Progress +=new ConversionProgressHandler(OnProgress);
			
			this.processThread = new System.Threading.Thread(
				new System.Threading.ThreadStart(ProcessFunc));
			// The conversion thread uses the en-US culture whatever the UI culture is.
			processThread.IsBackground = true;
			processThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
			processThread.Start();

			this.animationThread = new System.Threading.Thread(
				new System.Threading.ThreadStart(AnimationFunc));

			// The flag is set before the thread starts, or the animation loop would exit at once.
			runAnimation = true;
			this.animationThread.Start();
		}

		public override void OnHide()
		{
			base.OnHide();
			wizard.ProcessHost.Progress -= new ConversionProgressHandler(OnProgress);
			runAnimation = false;
		}

		protected override void Dispose(bool disposing)
		{
			DisposeAnimationFrames();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.processLabel = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.animationHolder = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// processLabel
			// 
			this.processLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.processLabel.Location = new System.Drawing.Point(16, 136);
			this.processLabel.Name = "processLabel";
			this.processLabel.Size = new System.Drawing.Size(576, 16);
			this.processLabel.TabIndex = 0;
			this.processLabel.Text = "Progress:";
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(16, 152);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(576, 23);
			this.progressBar1.TabIndex = 1;
			// 
			// animationHolder
			// 
			this.animationHolder.Location = new System.Drawing.Point(152, 48);
			this.animationHolder.Name = "animationHolder";
			this.animationHolder.Size = new System.Drawing.Size(272, 56);
			this.animationHolder.TabIndex = 2;
			this.animationHolder.TabStop = false;
			// 
			// ProcessPage
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.animationHolder,
																		  this.progressBar1,
																		  this.processLabel});
			this.Name = "ProcessPage";
			this.Size = new System.Drawing.Size(613, 285);
			this.ResumeLayout(false);

		}
		#endregion

		private void OnProgress(int percentage, ProcessStages processStage)
		{
			// Reports come from the conversion thread; the controls are changed on the wizard's,
			// once for each new percentage or stage.
			if (this.InvokeRequired)
			{
				// Duplicate reports are dropped: (5, Process), (5, Process), (6, Process) cause
				// two Invoke calls. Invoke blocks the conversion thread until the UI thread has
				// handled the report.
				if (percentage != reportedPercentage || processStage != reportedStage)
				{
					reportedPercentage = percentage;
					reportedStage = processStage;
					this.Invoke(new ConversionProgressHandler(OnProgress), new object[] { percentage, processStage });
				}
				return;
			}

			switch (processStage)
			{
				case ProcessStages.PreProcess:
				{
					this.processLabel.Text = Localization.GetString("stagePreProcess");
					break;
				}
				case ProcessStages.Process:
				{
					this.processLabel.Text = Localization.GetString("stageProcess");
					break;
				}
				case ProcessStages.PostProcess:
				{
					this.processLabel.Text = Localization.GetString("stagePostProcess");
					break;
				}
			}

			// The designer leaves the bar at its default range of 0 to 100, so the percentage maps
			// directly to Value, and a value outside that range throws.
			progressBar1.Value = percentage;

			// At 100 the stage text is replaced by the number of converted entries.
			if (percentage == 100)
			{
				
				this.processLabel.Text = 
					this.wizard.Definition.EntryCount.ToString() + " " + 
					Localization.GetString("entriesConverted");
			}
			
			// Reaching 100 enables Next and clears runAnimation, which ends the animation loop on
			// its next check.
			this.WizardController.EnableButtons(WizardButtons.Next, percentage == 100);
			this.runAnimation = percentage != 100;
		}

		private void ProcessFunc()
		{
			this.wizard.ProcessHost.Process(this.wizard.Definition);
		}

		private void AnimationFunc()
		{
			int frameIndex = 0;
			
			try
			{
				while (runAnimation)
				{
					// Draws straight onto animationHolder from the animation thread: it clears the
					// area with the control color and then draws the next frame.
					Graphics graphics = animationHolder.CreateGraphics();
					graphics.FillRectangle(SystemBrushes.Control,0,0,animationHolder.Width,animationHolder.Height);
					graphics.DrawImage(frames[frameIndex++], 0, 0);
					graphics.Dispose();
				
					// Wraps at 10, the length of frames; at 200 ms per frame one full cycle takes
					// 2 seconds.
					if (frameIndex == 10)
						frameIndex = 0;
				
					// Animation speed
					System.Threading.Thread.Sleep(200);
				}
			}
			catch(Exception)
			{
			}
		}

		private void InitAnimationFrames()
		{
			frames = new Bitmap[10];

			for (int i=1; i<=10; i++)
			{
				Bitmap bitmap = General.GetBitmapFromResource(
					  "Drarovex.MultiTerm.Conversion.Api.Resource.animation"+i.ToString()+".BMP");
				// The colour of the top-left pixel becomes transparent; resources animation1 to
				// animation10 fill indices 0 to 9.
				bitmap.MakeTransparent(bitmap.GetPixel(0,0));
				frames[i-1] = bitmap;
			}
		}

		private void DisposeAnimationFrames()
		{
			// Frees the bitmaps loaded in the constructor when the page is disposed.
			foreach (Bitmap frame in frames)
			{
				frame.Dispose();
			}
		}
	}

}
