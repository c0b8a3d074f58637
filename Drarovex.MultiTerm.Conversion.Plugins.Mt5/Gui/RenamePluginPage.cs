using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Drarovex.MultiTerm.Wizard;
using Drarovex.MultiTerm.Utility;
using Drarovex.MultiTerm.Builders;
using TermbaseDefinition = Drarovex.MultiTerm.Builders.TermbaseDefinition;



namespace Drarovex.MultiTerm.Conversion.Plugins.Mt5.Gui
{
	[HelpAttribute(107, "MTConvert1033.chm")]
    internal class RenamePluginPage : WizardPage
    {
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
		private Mt5ToMtiX parent;
		private string previousLabel;



		/// <summary>
		/// This pages of the wizard give some information about the files to convert.
		/// </summary>
        public RenamePluginPage (Mt5ToMtiX parent)
        {
			this.parent = parent;
			
			InitializeComponent();
			
			Localization.AddLocalizableForm( this );
			columnHeader1.Text = Localization.GetString("renameColumn2");
			columnHeader2.Text = Localization.GetString("renameColumn1");			
        }
		
		
		public override void Init()
		{			
			base.Init ();
		
			Title = Localization.GetString( "renamePageTitle" );
			Description = Localization.GetString( "renamePageDescription" );
		}
		

		public override void OnShow()
		{
			base.OnShow ();

			listView1.Items.Clear();
			
			foreach( TermbaseDefinition.Index idx in parent.DefinitionBuilder.Indexes )
			{
			    ListViewItem item = new ListViewItem( new string[]{ idx.RenamedLabel, idx.Label } );
			    item.Tag = idx;
				listView1.Items.Add( item );
			}
			
			listView1.Items.Add( new ListViewItem() );
			
			foreach( TermbaseDefinition.DescriptiveField fld in parent.DefinitionBuilder.DescriptiveFields )
			{
			    ListViewItem item = new ListViewItem( new string[]{ fld.RenamedLabel, fld.Label } );
			    item.Tag = fld;
				listView1.Items.Add( item );
			}
		}
		
		
		
		public override void OnHide()
		{
			foreach( ListViewItem item in listView1.Items )
			{
			    string renLabel = item.SubItems[0].Text;
			    
				if( item.Tag is TermbaseDefinition.Index )
				{
					((TermbaseDefinition.Index)item.Tag).RenamedLabel = renLabel;
				}

				if( item.Tag is TermbaseDefinition.DescriptiveField )
				{
					((TermbaseDefinition.DescriptiveField)item.Tag).RenamedLabel = renLabel;
				}
			}
		}



        private void InitializeComponent()
        {
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "aaa", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)))),
            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "dsds")}, -1);
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2,
            this.columnHeader1});
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            listViewItem1.StateImageIndex = 0;
            this.listView1.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1});
            this.listView1.LabelEdit = true;
            this.listView1.Location = new System.Drawing.Point(14, 7);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(572, 271);
            this.listView1.TabIndex = 1;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyDown);
            this.listView1.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listView1_AfterLabelEdit);
            this.listView1.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listView1_BeforeLabelEdit);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Renamed";
            this.columnHeader2.Width = 284;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Original";
            this.columnHeader1.Width = 284;
            // 
            // RenamePluginPage
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.listView1});
            this.DockPadding.Bottom = 7;
            this.DockPadding.Left = 14;
            this.DockPadding.Right = 14;
            this.DockPadding.Top = 7;
            this.Name = "RenamePluginPage";
            this.Size = new System.Drawing.Size(600, 285);
            this.ResumeLayout(false);

        }
		private void listView1_BeforeLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			previousLabel = listView1.Items[e.Item].Text;
			
			// do not edit the descriptive fields/indexes headers
			if( listView1.Items[e.Item].SubItems.Count == 1 )
			{
				// cancel edit
				e.CancelEdit = true;
			}
		}

		private void listView1_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			// e.Label is null if canceled
			if( e.Label != null )
			{
				string label = e.Label.Trim();
				
				// Empty strings are not allowed.
				if( label.Length == 0 )
				{
					e.CancelEdit = true;
				}				
				
				foreach( ListViewItem item in listView1.Items )
				{
					// No two indexes can have the same name.
					if( item.Tag is TermbaseDefinition.Index
					&& listView1.Items[e.Item].Tag is TermbaseDefinition.Index
					&& item.Index != e.Item
					&& item.Text == e.Label.Trim() )
					{
						e.CancelEdit = true;
					}
				
					// No two fields can have the same name.
					if( item.Tag is TermbaseDefinition.DescriptiveField
					&& listView1.Items[e.Item].Tag is TermbaseDefinition.DescriptiveField
					&& item.Index != e.Item
					&& item.Text == e.Label.Trim() )
					{
						e.CancelEdit = true;
					}
				}
			}
		}
		
		private void listView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F2 && listView1.SelectedItems.Count > 0)
			{
				listView1.SelectedItems[0].BeginEdit();
			}
		}
    }
}
