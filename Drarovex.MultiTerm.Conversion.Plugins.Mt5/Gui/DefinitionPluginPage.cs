/*
 * A wizard page that lets the user build an entry structure as a tree: the entry level, one node
 * per index under it, and a single Term node in each index, with descriptive fields nestable at
 * every level. Each node's Tag holds the DescriptiveFields collection its children belong to, so
 * adding or removing nodes edits the EntryBuilder model in step with the tree. OnShow fills the
 * available-field list from the DefinitionBuilder and rebuilds the tree. OnNext turns the edited
 * structure into the definition. The Advanced button edits the history and index-locale flags held
 * on the shared Mt5Definition.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Drarovex.MultiTerm.Builders;
using Drarovex.MultiTerm.Builders.TermbaseDefinition;
using Drarovex.MultiTerm.Wizard;
using Drarovex.MultiTerm.Utility;

namespace Drarovex.MultiTerm.Conversion.Plugins.Mt5.Gui
{
	[Help( 106, "MTConvert1033.chm" )]
	internal class DefinitionPluginPage : WizardPage
	{
		/// <summary>
		/// Owner of the EntryBuilder, the DefinitionBuilder and the Mt5Definition; every read and
		/// edit on this page goes through it.
		/// </summary>
		private Mt5ToMtiX parent;
		private TreeNode entryNode;
		/// <summary>
		/// entryNode is the tree root and indexNodes holds the index nodes in collection order.
		/// Both are rebuilt by CreateTree on every OnShow and are used to block removal of
		/// structural nodes and to choose where inserted fields go.
		/// </summary>
		private TreeNode[] indexNodes;

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TreeView definitionTree;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Button removeButton;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.ListBox fieldList;

		public DefinitionPluginPage( Mt5ToMtiX parent )
		{
			this.parent = parent;
			InitializeComponent();
			Localization.AddLocalizableForm( this );
		}

		// This method is an implementation of the Init() virtual method as provided in the
		// Drarovex.MultiTerm.Wizard.WizardPage base class.
		public override void Init()
		{
			base.Init ();

			Title		= Localization.GetString( "definitionPageTitle" );
			Description	= Localization.GetString( "definitionPageDescription" );
		}


		// This method is an implementation of the OnShow() virtual method as provided in the
		// Drarovex.MultiTerm.Wizard.WizardPage base class.
		public override void OnShow ()
		{
			base.OnShow ();

			fieldList.Items.Clear();
			Builder builder = parent.DefinitionBuilder;
			for( int i=0; i<builder.DescriptiveFields.Count; i++ )
			{
				fieldList.Items.Add( builder.DescriptiveFields[i].Label );
			}

			CreateTree();
			// Selecting item 0 in the field list requires at least one descriptive field in the
			// DefinitionBuilder, because SelectedIndex 0 on an empty ListBox throws.
			definitionTree.SelectedNode = definitionTree.Nodes[0];
			fieldList.SelectedIndex = 0;
			definitionTree.ExpandAll();
		}

		// This method is an implementation of the OnNext() virtual method as provided in the
		// Drarovex.MultiTerm.Wizard.WizardPage base class.
		public override bool OnNext ()
		{
			// Rebuilds the DefinitionBuilder from the EntryBuilder edited here; returning true
			// lets the wizard advance.
			parent.Definition.Create();
			return true;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.definitionTree = new System.Windows.Forms.TreeView();
			this.label1 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.button1 = new System.Windows.Forms.Button();
			this.removeButton = new System.Windows.Forms.Button();
			this.addButton = new System.Windows.Forms.Button();
			this.panel3 = new System.Windows.Forms.Panel();
			this.fieldList = new System.Windows.Forms.ListBox();
			this.label2 = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.definitionTree,
																				 this.label1});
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
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.button1,
																				 this.removeButton,
																				 this.addButton});
			this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel2.Location = new System.Drawing.Point(247, 7);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(121, 271);
			this.panel2.TabIndex = 1;
			// 
			// button1
			// 
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button1.Location = new System.Drawing.Point(8, 248);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(104, 23);
			this.button1.TabIndex = 2;
			this.button1.Text = "A&dvanced...";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// removeButton
			// 
			this.removeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.removeButton.Location = new System.Drawing.Point(8, 140);
			this.removeButton.Name = "removeButton";
			this.removeButton.Size = new System.Drawing.Size(104, 23);
			this.removeButton.TabIndex = 1;
			this.removeButton.Text = "&Remove >>";
			this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
			// 
			// addButton
			// 
			this.addButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.addButton.Location = new System.Drawing.Point(8, 108);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(104, 23);
			this.addButton.TabIndex = 0;
			this.addButton.Text = "<< &Add";
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// panel3
			// 
			this.panel3.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.fieldList,
																				 this.label2});
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(368, 7);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(218, 271);
			this.panel3.TabIndex = 2;
			// 
			// fieldList
			// 
			this.fieldList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fieldList.Location = new System.Drawing.Point(0, 16);
			this.fieldList.Name = "fieldList";
			this.fieldList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.fieldList.Size = new System.Drawing.Size(218, 251);
			this.fieldList.TabIndex = 1;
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
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel3,
																		  this.panel2,
																		  this.panel1});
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

		/// <summary>
		/// Rebuilds the tree entirely from EntryBuilder, which keeps earlier edits across visits to
		/// the page. An empty root collection is created when none exists. The entry's indexes are
		/// first assigned from the DefinitionBuilder, and the index nodes are then built from them.
		/// </summary>
		private void CreateTree()
		{
			definitionTree.Nodes.Clear();

			if( parent.EntryBuilder.Fields == null )
				parent.EntryBuilder.Fields = new DescriptiveFields();

			entryNode = new TreeNode("Entry level");
			entryNode.Tag = parent.EntryBuilder.Fields;
			definitionTree.Nodes.Add( entryNode );
			CreateFields( entryNode, parent.EntryBuilder.Fields );

			parent.EntryBuilder.Indexes = parent.DefinitionBuilder.Indexes;
			CreateIndexes( entryNode, parent.EntryBuilder.Indexes );
		}

		/// <summary>
		/// Adds one node per field, depth first. Any field without children gets an empty
		/// collection, and that collection's ParentField is pointed back at the field, because
		/// removeButton_Click uses this back-link to find the field it deletes.
		/// </summary>
		private void CreateFields( TreeNode parentNode, DescriptiveFields fields )
		{
			foreach( DescriptiveField field in fields )
			{
				if( field.Fields == null )
					field.Fields = new DescriptiveFields();

				TreeNode fieldNode = new TreeNode(field.Label);
				fieldNode.Tag = field.Fields;
				field.Fields.ParentField = field;
				parentNode.Nodes.Add( fieldNode );
				CreateFields( fieldNode, field.Fields );
			}
		}

		/// <summary>
		/// Each index node holds the index's own fields followed by a single Term node. An index
		/// with no terms gets one empty Term so that CreateTerms can read terms[0].
		/// </summary>
		private void CreateIndexes( TreeNode parentNode, Indexes indexes )
		{
			ArrayList indexNodeList = new ArrayList();

			foreach( Index index in indexes )
			{
				if( index.Fields == null )
					index.Fields = new DescriptiveFields();

				TreeNode indexNode = new TreeNode(index.Label);
				indexNode.Tag = index.Fields;
				indexNodeList.Add( indexNode );
				parentNode.Nodes.Add( indexNode );
				CreateFields( indexNode, index.Fields );

				if( index.Terms == null )
				{
					index.Terms = new Terms();
					index.Terms.Add( new Term() );
				}

				CreateTerms( indexNode, index.Terms );
			}

			indexNodes = (TreeNode[]) indexNodeList.ToArray( typeof( TreeNode ) );
		}

		/// <summary>
		/// Only the first term is shown, and its field collection stands for the term level of that
		/// index.
		/// </summary>
		private void CreateTerms( TreeNode parentNode, Terms terms )
		{
			if( terms[0].Fields == null )
				terms[0].Fields = new DescriptiveFields();

			TreeNode termNode = new TreeNode( "Term" );
			termNode.Tag = terms[0].Fields;
			parentNode.Nodes.Add( termNode );
			CreateFields( termNode, terms[0].Fields );
		}

		private bool IsIndexNode( TreeNode node )
		{
			foreach( TreeNode indexNode in indexNodes )
			{
				if( indexNode == node )
					return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the first child whose text is "Term", or null.
		/// </summary>
		private TreeNode GetTermNode( TreeNode node )
		{
			foreach( TreeNode childNode in node.Nodes )
			{
				if( childNode.Text == "Term" )
					return childNode;
			}

			return null;
		}

		private bool IsInSet( TreeNode node, TreeNode[] nodeSet )
		{
			for( int i=0; i<nodeSet.Length; i++ )
			{
				if( node == nodeSet[ i ] )
					return true;
			}
			return false;
		}

		private void addButton_Click(object sender, System.EventArgs e)
		{
			InsertNodes( fieldList );
		}

		/// <summary>
		/// Entry, index and Term nodes form the structure and are never removed; only field nodes
		/// pass these three checks.
		/// </summary>
		private void removeButton_Click(object sender, System.EventArgs e)
		{
			if( definitionTree.SelectedNode == entryNode )
				return;

			if( IsIndexNode( definitionTree.SelectedNode ) )
				return;

			if( definitionTree.SelectedNode.Text == "Term" )
				return;

			// The parent node's Tag is the collection holding the selected field. The selected
			// node's Tag is the field's own child collection, whose ParentField leads back to the
			// field to remove.
			DescriptiveFields parentFields = definitionTree.SelectedNode.Parent.Tag as DescriptiveFields;
			DescriptiveFields selectedFields = definitionTree.SelectedNode.Tag as DescriptiveFields;
			parentFields.Remove( selectedFields.ParentField );
			definitionTree.SelectedNode.Remove();
		}

		/// <summary>
		/// When the entry is selected, new fields go before the first index node; when an index is
		/// selected, they go before its Term node. This keeps a level's fields above its
		/// sub-levels. For any other node, new fields are appended. Each list item is built from
		/// the DefinitionBuilder field at the same position, which works because OnShow fills the
		/// list in that order.
		/// </summary>
		private void InsertNodes( ListBox listBox )
		{
			TreeNode insertNode = null;
			
			if( definitionTree.SelectedNode == entryNode )
			{
				// The before-node's position is re-read on each insert. For example, with Entry
				// selected and X and Y chosen, X lands just before the first index node and Y just
				// after X, so list order is kept.
				insertNode = indexNodes[ 0 ];
			}
			else if( IsIndexNode( definitionTree.SelectedNode ) )
			{
				insertNode = GetTermNode( definitionTree.SelectedNode );
			}

			for( int i = 0; i < listBox.SelectedIndices.Count; i++ )
			{
				int index = listBox.SelectedIndices[ i ];
				string curText = (string) listBox.Items[ index ];
				TreeNode curNode = InsertNode( insertNode, curText, index );

				// The model and the tree are updated together. The field joins the selected node's
				// collection, and the new node's Tag is the field's own child collection, so later
				// adds under that node nest inside this field.
				DescriptiveFields selectedFields = (DescriptiveFields)definitionTree.SelectedNode.Tag;
				DescriptiveField field = new DescriptiveField( parent.DefinitionBuilder.DescriptiveFields[ index ] );
				field.Fields = new DescriptiveFields();
				field.Fields.ParentField = field;
				selectedFields.Add( field );
				curNode.Tag = field.Fields;
			}

			definitionTree.SelectedNode.Expand();
		}

		private TreeNode InsertNode( TreeNode beforeNode, string curText, int curIndex )
		{
			TreeNode curNode = new TreeNode( curText );
			curNode.Text = curText;

			if( beforeNode != null )
			{
				definitionTree.SelectedNode.Nodes.Insert( beforeNode.Index, curNode );
			}
			else
			{
				definitionTree.SelectedNode.Nodes.Add( curNode );
			}

			return curNode;
		}

		/// <summary>
		/// Changes are written back only on OK. The form is disposed explicitly because a form
		/// shown with ShowDialog is not disposed on close.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			AdvancedForm advancedForm = new AdvancedForm();
			advancedForm.KeepHistory	= parent.Definition.KeepHistory;
			advancedForm.UseIndexLocale = parent.Definition.UseIndexLocale;
			if( advancedForm.ShowDialog() == DialogResult.OK )
			{
			    parent.Definition.KeepHistory	= advancedForm.KeepHistory;
			    parent.Definition.UseIndexLocale = advancedForm.UseIndexLocale;
			}
			advancedForm.Dispose();
		}
	}
}
