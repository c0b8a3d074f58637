/*
 * Shared base for turning spreadsheet rows into termbase XML; the subclasses supply the reader,
 * the definition object and the wizard pages. During the wizard, the page-show handlers fill the
 * Header page's list and the Definition page's tree. They read either from the file or from a
 * loaded session, and use the initialized and dirty flags to decide when to rebuild. After that,
 * CreateTermbaseDefinition returns the definition XML, and Execute is called repeatedly, making
 * one entry document per row until the reader runs out.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

using TermbaseDefinition = Drarovex.MultiTerm.Builders.TermbaseDefinition;
using Entry = Drarovex.MultiTerm.Builders.Entry;
using Drarovex.MultiTerm.Builders.Entry;
using Drarovex.MultiTerm.Builders.TermbaseDefinition;
using Drarovex.MultiTerm.Conversion.Api;
using Drarovex.MultiTerm.Conversion.Plugins.SpreadSheet.Gui;
using Drarovex.MultiTerm.Plugins;
using Drarovex.MultiTerm.Utility;
using Drarovex.MultiTerm.Wizard;

namespace Drarovex.MultiTerm.Conversion.Plugins.SpreadSheet
{
	public abstract class SpreadSheetToMtiX : IOtherToMtiX, IPlugin, IConversionPlugin
	{
		private ActionProgressHandler actionProgressHandler;
		
		protected WizardPageCollection wizardPages;
		
		protected ISpreadSheetReader reader;
		
		protected TermbaseDefinition.Builder definitionBuilder;
		
		protected Entry.Builder entryBuilder;

		protected ArrayList headerFields;

		protected SpreadSheetDefinition spreadSheetDefinition;

        protected ConversionDefinition conversionDefinition;

		/// <summary>
		/// Subclasses set these when the input file or the reader settings change, so the next page
		/// show reads the file again.
		/// </summary>
		protected bool isDirtyHeader;

		protected bool isDirtyDefinition;

		/// <summary>
		/// False until the matching page has been shown once, because only that first show may read
		/// from the session.
		/// </summary>
		protected bool initializedHeader;

		protected bool initializedDefinition;

		public SpreadSheetToMtiX()
		{
			initializedHeader = false;
			initializedDefinition = false;
		}
		
		public void Init()
		{
			InitReader();
			// The Header page's Init lists the languages; a session loaded without the pages needs them too.
			if (Definition.Locales.Count == 0) ((IWizardPagesHost)this).Pages["HeaderPluginPage"].Init();
		}

		public virtual void InitReader()
		{
		}

		/// <summary>
		/// The first show reads the header from the file, or from the session when LoadFromSession
		/// is set. Later shows reread the file only if isDirtyHeader is set, for example after
		/// SetReaderSettings(true) on a changed delimiter.
		/// </summary>
		public void OnHeaderPageShow()
		{
			if (!initializedHeader)
			{
				if (!ConversionDefinition.LoadFromSession)
				{
					HeaderListReadFromFile();
				}
				else
				{
					HeaderListReadFromSession();
				}
			}
			else if (isDirtyHeader)
			{
				HeaderListReadFromFile();
			}
			isDirtyHeader = false;
			initializedHeader = true;
		}

		/// <summary>
		/// Unlike the header handler, every show after the first rebuilds the tree from
		/// DefinitionBuilder, whether or not isDirtyDefinition is set.
		/// </summary>
		public void OnDefinitionPageShow()
		{
			if (!initializedDefinition)
			{
				if (!ConversionDefinition.LoadFromSession)
				{
					DefinitionTreeFromFile();
				}
				else
				{
					DefinitionTreeFromSession();
				}
			}
			else 
			{
				DefinitionTreeFromFile();
			}
			isDirtyDefinition = false;
			initializedDefinition = true;
		}

		public void OnBeforeShow()
		{
		}
		public void OnAfterShow()
		{
		}
		/// <summary>
		/// Makes the builders from the settings, as the Header and Definition pages' OnNext do, so
		/// that a session loaded without the pages converts too.
		/// </summary>
		public bool PreProcess()
		{
			Definition.PreCreate();
			Definition.Create();
			return false;
		}
		public bool PostProcess()
		{
			return false;
		}
        public XmlDocument CreateTermbaseDefinition()
		{
		    // Reads the field rather than the lazily creating DefinitionBuilder property, so the
		    // builder has to exist already, as it does after a Definition page show.
		    return definitionBuilder.Content;
		}

        public XmlDocument Execute()
		{
			// Header names are cached on the first call and map each label to its column position
			// for every later row.
			if (headerFields == null)
			{
				headerFields = new ArrayList(Reader.GetHeaderFields());
			}
			string[] values = Reader.GetNextLine();
			// At the end of the rows, the cache is dropped so a later run reads the header again,
			// and null tells the caller to stop.
			if (values == null)
			{
				headerFields = null;
				return null;
			}
			SetFieldValues(entryBuilder.Fields, values);
			foreach (Index index in entryBuilder.Indexes)
			{
				// Each index fills only its first term, from the column whose header equals the
				// index label.
				Term term = index.Terms[0];
				int column = headerFields.IndexOf(index.Label);
				// Short rows give empty values. With headers English, German, Note and the row
				// house, Haus, the Note column is at position 2, which is not below the row length
				// of 2, so Note gets an empty string.
				term.Value = (column >= values.Length) ? "" : values[column];
				SetFieldValues(index.Fields, values);
				SetFieldValues(term.Fields, values);
			}
			if (actionProgressHandler != null)
			{
				actionProgressHandler(reader.CurrentPosition);
			}
            // The same entry builder serves every row, so its field and term values are
            // overwritten on each call.
            return entryBuilder.Content;
		}

		public void Dispose()
		{
			if (wizardPages != null)
			{
				foreach (WizardPage wizardPage in wizardPages)
				{
					wizardPage.Dispose();
				}
			}
			if (reader != null)
			{
				reader.Close();
			}
		}

		public event ActionProgressHandler ActionProgress
		{
			// Synchronized accessors lock the instance, so concurrent subscriptions cannot
			// overwrite each other's combined delegate.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				actionProgressHandler = (ActionProgressHandler)Delegate.Combine(actionProgressHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				actionProgressHandler = (ActionProgressHandler)Delegate.Remove(actionProgressHandler, value);
			}
		}

		/// <summary>
		/// Walks nested fields recursively and skips a null collection. A picklist field gains each
		/// value it does not list yet, so over the rows noun, verb, noun an empty picklist ends as
		/// noun, verb.
		/// </summary>
		private void SetFieldValues(TermbaseDefinition.DescriptiveFields fields, string[] values)
		{
			if (fields != null)
			{
				foreach (DescriptiveField field in fields)
				{
					int column = headerFields.IndexOf(field.Label);
					field.Value = (column >= values.Length) ? "" : values[column];
					if (field.Type == FieldTypes.Picklist && !field.PicklistValues.Contains(field.Value))
					{
						field.PicklistValues.Add(field.Value);
					}
					SetFieldValues(field.Fields, values);
				}
			}
		}
	
		public void Save(DataHelper dataHelper)
		{
			DataHelper attributesDataHelper = new DataHelper();
			Definition.Save(attributesDataHelper);
			// Load reads this same key, so the two names must stay equal.
			dataHelper.SetProperty("SpreadSheetToMtixPluginData", attributesDataHelper);  			
		}

		public void Load(DataHelper dataHelper)
		{
			DataHelper attributesDataHelper = null;
			dataHelper.GetProperty("SpreadSheetToMtixPluginData", ref attributesDataHelper);
			Definition.Load(attributesDataHelper);
		}

		private void HeaderListReadFromSession()
		{
			ListBox headerListBox = ((HeaderPluginPage) wizardPages["HeaderPluginPage"]).HeaderList;
			headerListBox.Items.Clear();

			foreach (object o in Definition.Fields.Values)
			{
				if (o is DescriptiveField)
					headerListBox.Items.Add(((DescriptiveField) o).Label);
				else
					headerListBox.Items.Add(((Index) o).Label);
			}
		}

		private void HeaderListReadFromFile()
		{
			ListBox headerListBox = ((HeaderPluginPage) wizardPages["HeaderPluginPage"]).HeaderList;
			string[] headers = Reader.GetHeaderFields(false);

			headerListBox.Items.Clear();
			// Clearing Fields discards the entries built from the previous header, so a reread
			// starts fresh.
			Definition.Fields.Clear();

			for (int i = 0; i < headers.Length; i++)
			{
				// Duplicate headers collapse into one entry. For example, headers A, B, A give
				// list items A, B and Fields keys 0 and 1, each key matching the item's list
				// position.
				int index = headerListBox.FindStringExact(headers[i]);
				if (index == -1)
				{
					int itemIndex = headerListBox.Items.Add(headers[i]);
					DescriptiveField field = new DescriptiveField(headers[i]);
					Definition.Fields.Add(itemIndex, field);
				}
			}
		}

		private void DefinitionTreeFromSession()
		{
			DefinitionPluginPage definitionPage = wizardPages["DefinitionPluginPage"] as DefinitionPluginPage;
			definitionPage.LoadFromSession();
		}

		private void DefinitionTreeFromFile()
		{
           
			// Builds a root node with one child per index in DefinitionBuilder and a Term node
			// under each. IndexNodes stays in the same order as the builder's Indexes.
			DefinitionPluginPage definitionPage = wizardPages["DefinitionPluginPage"] as DefinitionPluginPage;
			definitionPage.DefinitionTree.Nodes.Clear();
			definitionPage.EntryNode = definitionPage.DefinitionTree.Nodes.Add("Entry level");

            TermbaseDefinition.Builder definitionBuilder = this.DefinitionBuilder;
			definitionPage.IndexNodes = new TreeNode[definitionBuilder.Indexes.Count];
			for (int i = 0; i < definitionBuilder.Indexes.Count; i++)
			{
				definitionPage.IndexNodes[i] =
					definitionPage.EntryNode.Nodes.Add(definitionBuilder.Indexes[i].Label);
				definitionPage.IndexNodes[i].Nodes.Add("Term");
			}
		}
        
		public virtual ISpreadSheetReader Reader
		{
            get { return null; }
        }

        public virtual String Name
		{
			get
			{
				return null;
			}
		}

        public virtual String Description
        {
			get
			{
				return null;
			}
        }

        public virtual ConversionDefinition ConversionDefinition
        {
            get { return conversionDefinition; }
            set { conversionDefinition = value; }
        }

		public virtual String InputFileFilter
		{
			get
            {
                return null;
            }
		}
		public virtual String OutputFileFilter
		{
			get
            {
                return null;
            }
		}

		public Guid UniqueId
		{
			get 
			{
				object[] pluginAttributes =
					GetType().GetCustomAttributes(typeof(GuidAttribute), true);
				// Reads the GuidAttribute of the runtime type, so each subclass reports the GUID
				// on its own attribute.
				return new Guid(((GuidAttribute) pluginAttributes[0]).Value);
			}
		}

		public TermbaseDefinition.Builder DefinitionBuilder
		{
			get
			{
				if (definitionBuilder == null)
				{
					definitionBuilder = new TermbaseDefinition.Builder();
				}
				return definitionBuilder;
			}
		}

		/// <summary>
		/// Execute uses the entryBuilder field directly, so the builder must be created before any
		/// rows are converted.
		/// </summary>
		public Entry.Builder EntryBuilder
		{
			get
			{
				if (entryBuilder == null)
				{
					entryBuilder = new Entry.Builder();
				}
				return entryBuilder;
			}
		}

		public virtual SpreadSheetDefinition Definition
		{
			get
			{
				return null;
			}
		}
	}
} 
