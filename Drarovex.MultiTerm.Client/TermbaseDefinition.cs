/*
 * Reads a termbase's structure: the descriptive fields at entry, index and term level, the
 * language indexes with their permissions, and the entry classes. Init fills these in a fixed
 * order and, as a side effect, sets the termbase's default source and target indexes. Content and
 * Schema are not cached and fetch fresh XML on each read. Editing and saving the definition are
 * handed to a TermbaseObject that is built last.
 */
using System;
using System.Xml;

using Drarovex.Interop.MtCatalog;

using General = Drarovex.MultiTerm.Utility.General;

namespace Drarovex.MultiTerm.Client
{
	/// <summary>
	/// Summary description for TermbaseDefinition.
	/// </summary>
	public class TermbaseDefinition
	{
		private Termbase termbase;
		private TermbaseIndexes indexes;
		private DescriptiveFields entryFields;
		private DescriptiveFields indexFields;
		private DescriptiveFields termFields;
		private EntryClasses entryClasses;
        private TermbaseObject definition;

		internal TermbaseDefinition(Termbase termbase)
		{
			this.termbase = termbase;
			this.Init();
		}

        public void EditWithWizard(string fileName)
        {
            this.definition.EditWithWizard(fileName);
        }

        public void EditWithWizard()
        {
            this.definition.EditWithWizard();
        }

        public void SaveToFile(string fileName)
        {
            this.definition.SaveToFile(fileName);
        }

		public TermbaseIndexes Indexes
		{
			get { return this.indexes; }
		}

		public DescriptiveFields EntryFields
		{
			get { return this.entryFields; }
		}

		public DescriptiveFields IndexFields
		{
			get { return this.indexFields; }
		}

		public DescriptiveFields TermFields
		{
			get { return this.termFields; }
		}

		public EntryClasses EntryClasses
		{
			get { return this.entryClasses; }
		}

		public XmlDocument Content
		{
			get 
			{ 
				XmlDocument xmlContent = new XmlDocument();
				xmlContent.LoadXml(this.termbase.CatalogConnector.GetTBDefinition());

				return xmlContent; 
			}
		}

		/// <summary>
		/// Each read returns a new document, so the two Schema reads in Entries.MtCommon make two
		/// server calls.
		/// </summary>
		public XmlDocument Schema
		{
			get 
			{ 
				XmlDocument xmlSchema = new XmlDocument();
				xmlSchema.LoadXml(this.termbase.TermbaseConnector.Definition);

				return xmlSchema; 
			}
		}

		public bool CanDeleteEntry
		{
			get { return this.termbase.TermbaseConnector.CanDeleteEntry(); }
		}

		public bool CanChangeEntryClass
		{
			get { return this.termbase.TermbaseConnector.CanChangeEntryClass(); }
		}

		internal Termbase Termbase
		{
			get { return this.termbase; }
		}

		private void Init()
		{
			this.InitFields();
			this.InitIndexes();
			this.InitEntryClasses();

            this.definition = new TermbaseObject(this);
		}

		/// <summary>
		/// Uses its own catalog object, initialised with the termbase connector. The three
		/// InitLevel calls chain: the NodeType 0 node is found under Tree, the NodeType 2 node
		/// inside it, and the NodeType 3 node inside that. Each level's fields are its child Nodes
		/// with NodeType 1.
		/// </summary>
		private void InitFields()
		{
			XmlDocument xmlDefinition = new XmlDocument();
			ICatalog catalog = new MTCatalogClass();
			catalog.Init(this.termbase.TermbaseConnector);
			xmlDefinition.LoadXml(catalog.GetTBDefinition());

			XmlElement xmlEntryLevelTree = (XmlElement)xmlDefinition.DocumentElement.SelectSingleNode("Object/Tree");
			XmlElement xmlAllFields = (XmlElement)xmlDefinition.DocumentElement.SelectSingleNode("Object/TerminologyFields");

			xmlEntryLevelTree = this.InitLevel(xmlEntryLevelTree, xmlAllFields, 0);
			xmlEntryLevelTree = this.InitLevel(xmlEntryLevelTree, xmlAllFields, 2);
			xmlEntryLevelTree = this.InitLevel(xmlEntryLevelTree, xmlAllFields, 3);
		}

		/// <summary>
		/// Needs at least one language, because index 0 is read. With only one language, the target
		/// index is the same object as the source.
		/// </summary>
		private void InitIndexes()
		{
			XmlDocument xmlIndexes = new XmlDocument();
			xmlIndexes.LoadXml(this.termbase.TermbaseConnector.GetLanguages());
			this.indexes = new TermbaseIndexes(this.termbase, xmlIndexes);	

			//set default indexes
			this.termbase.SourceIndex = this.indexes[0];
			this.termbase.TargetIndex = (this.indexes.Count > 1) ? this.indexes[1] : this.indexes[0];
		}

		/// <summary>
		/// Returns the container so the next level is searched beneath it. A missing container
		/// throws on SelectNodes; a levelId other than 0, 2 or 3 selects fields but stores none.
		/// </summary>
		private XmlElement InitLevel(XmlElement xmlParent, XmlElement xmlFieldDefs, int levelId)
		{
			XmlElement xmlContainer = (XmlElement)xmlParent.SelectSingleNode("Node[NodeType/text() = '" + levelId + "']");
			XmlNodeList xmlFields = xmlContainer.SelectNodes("Node[NodeType/text() = '1']");

			switch(levelId)
			{
				case 0:
					this.InitEntryLevel(xmlFields, xmlFieldDefs);
					break;
				case 2:
					this.InitIndexLevel(xmlFields, xmlFieldDefs);
					break;
				case 3:
					this.InitTermLevel(xmlFields, xmlFieldDefs);
					break;
			}

			return xmlContainer;
		}

		/// <summary>
		/// Entry-level permission comes from the server, and each flag counts as granted only when
		/// it equals 1. Index and term fields are always ReadWrite.
		/// </summary>
		private void InitEntryLevel(XmlNodeList xmlFields, XmlElement xmlFieldDefs)
		{
            bool readAccessOK = (this.termbase.TermbaseConnector.GetConceptRead() == 1);
            bool writeAccessOK = (this.termbase.TermbaseConnector.GetConceptWrite() == 1);
            this.entryFields = new DescriptiveFields(xmlFields, xmlFieldDefs, Level.Entry, DataTypes.GetPermissionType(readAccessOK, writeAccessOK));
		}

		private void InitIndexLevel(XmlNodeList xmlFields, XmlElement xmlFieldDefs)
		{
            this.indexFields = new DescriptiveFields(xmlFields, xmlFieldDefs, Level.Index, PermissionTypes.ReadWrite);
		}

		private void InitTermLevel(XmlNodeList xmlFields, XmlElement xmlFieldDefs)
		{
            this.termFields = new DescriptiveFields(xmlFields, xmlFieldDefs, Level.Term, PermissionTypes.ReadWrite);
		}

		/// <summary>
		/// When the returned root has no inner XML, EntryClasses stays null.
		/// </summary>
		private void InitEntryClasses()
		{
			XmlDocument xmlEntryClasses = new XmlDocument();
			xmlEntryClasses.LoadXml(this.termbase.TermbaseConnector.GetEntryClassesUnknown());
			
			if (xmlEntryClasses.DocumentElement.InnerXml != "")
			{
				this.entryClasses = new EntryClasses(xmlEntryClasses.DocumentElement);
			}
		}
	}
}
