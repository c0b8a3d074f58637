/*
 * A wizard page where the user builds an entry structure as a tree. The root entry node holds
 * field nodes and index nodes, and each index node holds field nodes plus a "Term" node with its
 * own fields. The available fields come from the parent's definition builder, and each added
 * node's Tag stores that field's position in the list. LoadFromSession rebuilds the tree from the
 * definition's stored helper. OnNext writes the tree back into a new helper and calls Create on
 * the definition. The load and save pairs walk the nested "fields", "indexes" and "term" layout
 * that SpreadSheetDefinition.Create reads.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Drarovex.MultiTerm.Builders.TermbaseDefinition;
using Drarovex.MultiTerm.Utility;
using Drarovex.MultiTerm.Wizard;

namespace Drarovex.MultiTerm.Conversion.Plugins.SpreadSheet.Gui
{
	[HelpAttribute(110,"MTConvert1033.chm")]
	internal class DefinitionPluginPage : WizardPage
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TreeView definitionTree;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListBox fieldsList;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Button button2;

		private		SpreadSheetToMtiX		parent;

		/// <summary>
		/// This is the tree root, created by LoadDefinitionTree. The click handlers and the save
		/// path compare against it to recognise the entry level.
		/// </summary>
		private		TreeNode							entryNode;
		/// <summary>
		/// Holds the index nodes under the entry node, in stored order. Membership is tested by
		/// reference, so IsIndexNode and the save methods depend on LoadIndexes or the setter
		/// having filled this array.
		/// </summary>
		private		TreeNode[]							indexNodes;

		
		public		DefinitionPluginPage							(SpreadSheetToMtiX parent)
		{
			this.parent	=	parent;

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			Localization.AddLocalizableForm(this);
		}

		public override void		Init										()
		{
			base.Init ();

			Title		= Localization.GetString("definitionPageTitle");
			Description	= Localization.GetString("definitionPageDescription");
		}

		public override void		OnShow										()
		{
			base.OnShow();

			parent.OnDefinitionPageShow();

			fieldsList.Items.Clear();

			Builder		builder=parent.DefinitionBuilder;

			// The list is filled in the builder's DescriptiveFields order, so a list position
			// stored as a node's Tag also serves as an index into that collection.
			for(int i=0; i<builder.DescriptiveFields.Count; i++)
			{
				fieldsList.Items.Add(
					builder.DescriptiveFields[i].Label
					);
			}

			// Nodes[0] is the entry node, so the tree must already have been built through
			// LoadFromSession.
			definitionTree.SelectedNode=definitionTree.Nodes[0];
			if (fieldsList.Items.Count>0)
				fieldsList.SelectedIndex=0;
			definitionTree.ExpandAll();
		}

		public void					LoadFromSession							()
		{
			LoadDefinitionTree(parent.Definition.DefinitionTree);
		}

		public override bool		OnNext									()
		{
			// The session's tree helper is rebuilt from the nodes on every Next before the entry
			// structure is created. The page always lets the wizard move on.
			DataHelper		treeHelper=new DataHelper();
			SaveDefinitionTree(treeHelper);
			
			parent.Definition.DefinitionTree=treeHelper;
			parent.Definition.Create();

			return true;
		}

		public TreeView				DefinitionTree							
		{
			get
			{
				return definitionTree;
			}
		}
		
		public TreeNode				EntryNode								
		{
			get
			{
				return entryNode;
			}
			set
			{
				entryNode=value;
			}
		}

		public TreeNode[]			IndexNodes								
		{
			get
			{
				return indexNodes;
			}
			set
			{
				indexNodes=value;
			}
		}

		#region Window Designer generated code
		/// <summary>
		/// This method is required for Windows.Forms Designer support.
		/// Do not change the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.definitionTree = new System.Windows.Forms.TreeView();
			this.label1 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.button2 = new System.Windows.Forms.Button();
			this.addButton = new System.Windows.Forms.Button();
			this.panel3 = new System.Windows.Forms.Panel();
			this.fieldsList = new System.Windows.Forms.ListBox();
			this.label2 = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.definitionTree);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel1.Location = new System.Drawing.Point(14, 7);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(233, 271);
			this.panel1.TabIndex = 0;
			// 
			// definitionTree
			// 
			this.definitionTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.definitionTree.FullRowSelect = true;
			this.definitionTree.ImageIndex = -1;
			this.definitionTree.Location = new System.Drawing.Point(0, 16);
			this.definitionTree.Name = "definitionTree";
			this.definitionTree.SelectedImageIndex = -1;
			this.definitionTree.Size = new System.Drawing.Size(233, 255);
			this.definitionTree.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(233, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "&Entry definition:";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.button2);
			this.panel2.Controls.Add(this.addButton);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel2.Location = new System.Drawing.Point(247, 7);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(121, 271);
			this.panel2.TabIndex = 1;
			// 
			// button2
			// 
			this.button2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button2.Location = new System.Drawing.Point(23, 48);
			this.button2.Name = "button2";
			this.button2.TabIndex = 1;
			this.button2.Text = "&Remove >>";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// addButton
			// 
			this.addButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.addButton.Location = new System.Drawing.Point(23, 16);
			this.addButton.Name = "addButton";
			this.addButton.TabIndex = 0;
			this.addButton.Text = "<< &Add";
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.fieldsList);
			this.panel3.Controls.Add(this.label2);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(368, 7);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(218, 271);
			this.panel3.TabIndex = 2;
			// 
			// fieldsList
			// 
			this.fieldsList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fieldsList.Location = new System.Drawing.Point(0, 16);
			this.fieldsList.Name = "fieldsList";
			this.fieldsList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.fieldsList.Size = new System.Drawing.Size(218, 251);
			this.fieldsList.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Dock = System.Windows.Forms.DockStyle.Top;
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(218, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "Available &fields:";
			// 
			// DefinitionPluginPage
			// 
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.DockPadding.Bottom = 7;
			this.DockPadding.Left = 14;
			this.DockPadding.Right = 14;
			this.DockPadding.Top = 7;
			this.Name = "DefinitionPluginPage";
			this.Size = new System.Drawing.Size(600, 285);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void addButton_Click(object sender, System.EventArgs e)
		{
			TreeNode	additionNode=null;
			// Fields added at entry level go before the first index node, and fields added to an
			// index go before its Term node. This keeps fields ahead of the structural children.
			// For any other selected node the new fields are appended.
			if(definitionTree.SelectedNode==entryNode)
			{
				additionNode=indexNodes[0];
			}
			else if(IsIndexNode(definitionTree.SelectedNode))
			{
				additionNode=GetTermNode(definitionTree.SelectedNode);
			}

			for(int i=0; i<fieldsList.SelectedIndices.Count; i++)
			{
				int			index=fieldsList.SelectedIndices[i];

				String		text=(String)fieldsList.Items[index];

				TreeNode	node = new TreeNode(text);
				node.Tag=index;

				if(additionNode!=null)
				{
					// Inserting at the marker's current position preserves selection order. For
					// example, with the first index at position 2, field A goes to 2, the index
					// moves to 3, and field B then goes to 3.
					definitionTree.SelectedNode.Nodes.Insert(additionNode.Index,node);
				}
				else
				{
					definitionTree.SelectedNode.Nodes.Add(node);
				}
			}
		
			definitionTree.SelectedNode.Expand();
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			//We can't remove the entry node.
			if(definitionTree.SelectedNode==entryNode)
				return;

			//We can't remove an index node.
			if(IsIndexNode(definitionTree.SelectedNode))
				return;
			
			//We can not delete term nodes.
			if(definitionTree.SelectedNode.Text=="Term")
				return;

			// Any node reaching this point is a field node; removing it also drops every field
			// nested under it.
			definitionTree.SelectedNode.Remove();
		}
		private bool				IsIndexNode							(TreeNode node)
		{
			foreach(TreeNode indexNode in indexNodes)
			{
				if(indexNode==node)
					return true;
			}
			return false;
		}

		/// <summary>
		/// The term node is found by its text, and the first child labelled "Term" is the one
		/// returned.
		/// </summary>
		private TreeNode			GetTermNode						(TreeNode node)
		{
			foreach(TreeNode child in node.Nodes)
			{
				if(child.Text=="Term")
					return child;
			}
			return null;
		}

		private bool				IsInSet						(TreeNode node, TreeNode[] nodeSet)
		{
			for(int i=0; i<nodeSet.Length; i++)
			{
				if(nodeSet[i]==node)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Rebuilds field nodes recursively from a "fields" helper. Each entry's label becomes the
		/// node text and its tag goes back into Tag as an int, mirroring SaveFields.
		/// </summary>
		private void				LoadFields					(DataHelper dataHelper, TreeNode parentNode)
		{
			DataHelper	fieldsHelper;
			dataHelper.GetProperty("fields",out fieldsHelper);

			foreach(String s in fieldsHelper)
			{
				DataHelper		fieldHelper;
				string			fieldLabel;
				int				fieldTag;
				fieldsHelper.GetProperty(s,out fieldHelper);
				fieldHelper.GetProperty("label", out fieldLabel);
				fieldHelper.GetProperty("tag",out fieldTag);
				
				TreeNode		node = new TreeNode(fieldLabel);
				node.Tag=fieldTag;
				parentNode.Nodes.Add(node);

				LoadFields(fieldHelper, node);
			}
		}
		/// <summary>
		/// Writes only field children: index nodes and the Term node are skipped here and written
		/// by SaveIndexes and SaveTerm. Keys use the child's position, so they stay unique but may
		/// skip numbers.
		/// </summary>
		private void				SaveFields					(DataHelper dataHelper, TreeNode parentNode)
		{
			DataHelper		fieldsHelper = new DataHelper();

			for(int i=0;i<parentNode.Nodes.Count; i++)
			{
				TreeNode		child = parentNode.Nodes[i];
				if(!IsInSet(child,indexNodes) &&
					child!=GetTermNode(parentNode))
				{
					DataHelper		fieldHelper = new DataHelper();
					fieldHelper.SetProperty("label",child.Text);
					// Every field node must carry an int Tag; both addButton_Click and LoadFields
					// set one.
					fieldHelper.SetProperty("tag",((int)child.Tag).ToString());
					SaveFields(fieldHelper, child);
					fieldsHelper.SetProperty("field"+i.ToString(),fieldHelper);
				}
			}

			dataHelper.SetProperty("fields",fieldsHelper);
		}

		/// <summary>
		/// Each stored index becomes a child of the entry node, with its fields first and its Term
		/// node last. indexNodes is then replaced by the newly built nodes in stored order.
		/// </summary>
		private void				LoadIndexes					(DataHelper dataHelper, TreeNode parentNode)
		{
			DataHelper	indexesHelper;
			dataHelper.GetProperty("indexes",out indexesHelper);

			ArrayList	nodeList=new ArrayList();

			foreach(String s in indexesHelper)
			{
				DataHelper		indexHelper;
				string			indexLabel;

				indexesHelper.GetProperty(s,out indexHelper);
				indexHelper.GetProperty("label",out indexLabel);
				
				TreeNode		node = new TreeNode(indexLabel);
				nodeList.Add(node);

				entryNode.Nodes.Add(node);
				LoadFields(indexHelper, node);
				LoadTerm(indexHelper, node);
			}

			indexNodes=(TreeNode[])nodeList.ToArray(typeof(TreeNode));
		}
		private void				SaveIndexes					(DataHelper dataHelper, TreeNode parentNode)
		{
			DataHelper		indexesHelper = new DataHelper();

			for(int i=0;i<parentNode.Nodes.Count; i++)
			{
				TreeNode		child = parentNode.Nodes[i];

				// Only index nodes are written here; the entry node's field children were already
				// saved by SaveFields.
				if(IsInSet(child,indexNodes))
				{
					DataHelper		indexHelper = new DataHelper();
					indexHelper.SetProperty("label",child.Text);
					SaveFields(indexHelper, child);
					SaveTerm(indexHelper, child);
					indexesHelper.SetProperty(null,indexHelper);
				}
			}

			dataHelper.SetProperty("indexes",indexesHelper);
		}
		private void				LoadTerm					(DataHelper dataHelper, TreeNode parentNode)
		{
			// A Term node is always created for each index, so GetTermNode and addButton_Click can
			// find one under every loaded index.
			TreeNode		node = parentNode.Nodes.Add("Term");

			DataHelper		termHelper;
			dataHelper.GetProperty("term",out termHelper);

			LoadFields(termHelper, node);
		}
		private void				SaveTerm					(DataHelper dataHelper, TreeNode parentNode)
		{
			TreeNode		child = GetTermNode(parentNode);

			DataHelper		dh = new DataHelper();
			SaveFields(dh,child);

			dataHelper.SetProperty("term",dh);
		}

		/// <summary>
		/// Writes the layout LoadDefinitionTree reads: entry fields under "fields", then indexes
		/// under "indexes", each with its own "fields" and "term".
		/// </summary>
		private void				SaveDefinitionTree						(DataHelper treeHelper)
		{
			SaveFields(treeHelper, entryNode);
			SaveIndexes(treeHelper, entryNode);
		}
		private void				LoadDefinitionTree						(DataHelper treeHelper)
		{
			// Clearing first allows the session to be reloaded. The new root becomes entryNode,
			// and LoadIndexes resets indexNodes.
			definitionTree.Nodes.Clear();

			entryNode=definitionTree.Nodes.Add("Entry level");
			LoadFields(treeHelper,entryNode);
			LoadIndexes(treeHelper,entryNode);
		}
	}
}
