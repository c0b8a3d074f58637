/*
 * Writes a termbase definition into a DataHelper property tree and restores it. This covers the
 * DefinitionBuilder's indexes, descriptive fields and history fields, the entry structure on the
 * EntryBuilder, and three boolean options. Save and Load walk the same keys: "indexes", "fields",
 * "historyFields", "definition", then the flags. Load must rebuild indexes first, because the
 * saved entry structure finds each index by label in that rebuilt collection. Field collections
 * nest recursively, with each field holding its own "fields" child.
 */
using System;

using Drarovex.MultiTerm.Utility;
using Drarovex.MultiTerm.Builders;
using Drarovex.MultiTerm.Builders.TermbaseDefinition;

namespace Drarovex.MultiTerm.Conversion.Plugins.Mt5
{
	/// <summary>
	/// Saves and Loads the MT5 definition.
	/// </summary>
	public class Mt5Definition
	{
		private DataHelper definitionDataHelper;
		private Mt5ToMtiX parent;

		public bool KeepHistory;
		public bool UseIndexLocale;
		public bool Manual;

		public Mt5Definition( Mt5ToMtiX parent )
		{
			this.parent = parent;
			// These defaults hold until Load overwrites them: history is kept, the index locale is
			// off, and Manual stays false.
			KeepHistory = true;
			UseIndexLocale = false;
		}

		public void Create()
		{
			parent.DefinitionBuilder.CreateFromEntryBuilder( parent.EntryBuilder );
		}

		public void Save( DataHelper dataHelper )
		{
			SaveIndexes( dataHelper );
			SaveFields( dataHelper, parent.DefinitionBuilder.DescriptiveFields );
			SaveHistoryFields( dataHelper, parent.DefinitionBuilder.HistoryFields );
			SaveDefinition( dataHelper );

			// Flags are stored as bool.ToString text and read back by reference in Load.
			dataHelper.SetProperty( "keepHistory", KeepHistory.ToString() );
			dataHelper.SetProperty( "useIndexLocale", UseIndexLocale.ToString() );
			dataHelper.SetProperty( "manual", Manual.ToString() );
		}

		public void Load( DataHelper dataHelper )
		{
			LoadIndexes( dataHelper );
			
			parent.DefinitionBuilder.DescriptiveFields = new DescriptiveFields();
			LoadFields( dataHelper, parent.DefinitionBuilder.DescriptiveFields );

			parent.DefinitionBuilder.HistoryFields = new HistoryFields();
			LoadHistoryFields( dataHelper, parent.DefinitionBuilder.HistoryFields );

			LoadDefinition( dataHelper );

			dataHelper.GetProperty( "keepHistory",		ref KeepHistory );
			dataHelper.GetProperty( "useIndexLocale",	ref UseIndexLocale );
			dataHelper.GetProperty( "manual",			ref Manual );
		}

		public DataHelper DefinitionTree
		{
			get
			{
				return definitionDataHelper;
			}
			set
			{
				definitionDataHelper = value;
			}
		}

		/// <summary>
		/// Replaces the definition's indexes with a fresh collection containing one Index per child
		/// of "indexes", loaded in enumeration order; indexDataHelper is reused as the ref target
		/// for each child.
		/// </summary>
		private void LoadIndexes( DataHelper dataHelper )
		{
			DataHelper indexesDataHelper = null;
			dataHelper.GetProperty( "indexes", ref indexesDataHelper );

			parent.DefinitionBuilder.Indexes = new Indexes();

			DataHelper indexDataHelper = null;
			foreach( string name in indexesDataHelper )
			{
				indexesDataHelper.GetProperty( name, ref indexDataHelper );
				Index curIndex = new Index();
				curIndex.Load( indexDataHelper );
				parent.DefinitionBuilder.Indexes.Add( curIndex );
			}
		}

		private void SaveIndexes( DataHelper dataHelper )
		{
			DataHelper indexesDataHelper = new DataHelper();
			
			DataHelper indexDataHelper;
			foreach( Index index in parent.DefinitionBuilder.Indexes )
			{
				indexDataHelper = new DataHelper();
				index.Save( indexDataHelper );
				// Indexes are stored without a key of their own, so LoadIndexes rebuilds them by
				// enumerating the names under "indexes" rather than by label.
				indexesDataHelper.SetProperty( null, indexDataHelper );
			}

			dataHelper.SetProperty( "indexes", indexesDataHelper );
		}

		/// <summary>
		/// When no "definition" entry is read and the helper stays null, EntryBuilder is left as it
		/// was. Otherwise the entry fields are rebuilt, and each saved index is matched by label to
		/// an index already loaded, with its fields and a single Term restored.
		/// </summary>
		private void LoadDefinition( DataHelper dataHelper )
		{
			DataHelper definitionDataHelper = null;
			dataHelper.GetProperty( "definition", ref definitionDataHelper );

			if( definitionDataHelper == null )
				return;

			parent.EntryBuilder.Fields = new DescriptiveFields();
			LoadFields( definitionDataHelper, parent.EntryBuilder.Fields );
			parent.EntryBuilder.Indexes = parent.DefinitionBuilder.Indexes;

			DataHelper indexesDataHelper = null;
			definitionDataHelper.GetProperty( "indexes", ref indexesDataHelper );

			DataHelper indexDataHelper = null;
			Index curIndex;
			Term curTerm;

			foreach( string name in indexesDataHelper )
			{
				indexesDataHelper.GetProperty( name, ref indexDataHelper );
				// The name is the key SaveDefinition wrote from index.Label.
				curIndex = parent.EntryBuilder.Indexes[ name ];
				curIndex.Fields = new DescriptiveFields();
				LoadFields( indexDataHelper, curIndex.Fields );

				curIndex.Terms = new Terms();
				curTerm = new Term();
				curIndex.Terms.Add( curTerm );
				LoadTerms( indexDataHelper, curIndex.Terms );
			}
		}

		/// <summary>
		/// Writes nothing when the entry structure was never built; LoadDefinition detects this
		/// case by the missing key. Indexes are keyed by label here, unlike in SaveIndexes, so that
		/// LoadDefinition can match them. For example, an index labelled English is saved under
		/// "English" with a "fields" child and a "terms" child.
		/// </summary>
		private void SaveDefinition( DataHelper dataHelper )
		{
			DataHelper definitionDataHelper = new DataHelper();

			if( parent.EntryBuilder.Fields == null )
				return;

			SaveFields( definitionDataHelper, parent.EntryBuilder.Fields );

			DataHelper indexesDataHelper = new DataHelper();
			DataHelper indexDataHelper;
			foreach( Index index in parent.EntryBuilder.Indexes )
			{
				indexDataHelper = new DataHelper();
				SaveFields( indexDataHelper, index.Fields );
				SaveTerms( indexDataHelper, index.Terms );
				indexesDataHelper.SetProperty( index.Label, indexDataHelper );
			}
			definitionDataHelper.SetProperty( "indexes", indexesDataHelper );

			dataHelper.SetProperty( "definition", definitionDataHelper );
		}

		/// <summary>
		/// Expects terms to already hold one Term. Only the first term's fields are kept, under
		/// "terms".
		/// </summary>
		private void LoadTerms( DataHelper dataHelper, Terms terms )
		{
			DataHelper curDataHelper = null;
			dataHelper.GetProperty( "terms", ref curDataHelper );
			terms[0].Fields = new DescriptiveFields();
			LoadFields( curDataHelper, terms[0].Fields );
		}

		
		private void SaveTerms( DataHelper dataHelper, Terms terms )
		{
			DataHelper curDataHelper = new DataHelper();
			SaveFields( curDataHelper, terms[0].Fields );
			dataHelper.SetProperty( "terms", curDataHelper );
		}

		/// <summary>
		/// Mirrors SaveFields by reading each field's own "fields" child into a fresh collection,
		/// so a Note field with a Source subfield comes back two levels deep. ParentField
		/// back-links are not set here; the page sets them when it builds its tree.
		/// </summary>
		private void LoadFields( DataHelper dataHelper, DescriptiveFields fields )
		{
			DataHelper fieldsDataHelper = null;
			dataHelper.GetProperty( "fields", ref fieldsDataHelper );

			DataHelper fieldDataHelper = null;
			DescriptiveField curField;
			foreach( string name in fieldsDataHelper )
			{
				fieldsDataHelper.GetProperty( name, ref fieldDataHelper );
				curField = new DescriptiveField();
				curField.Load( fieldDataHelper );
				fields.Add( curField );
				curField.Fields = new DescriptiveFields();
				LoadFields( fieldDataHelper, curField.Fields );
			}
		}

		
		/// <summary>
		/// Each field writes itself, then nests its children inside the same helper under "fields".
		/// An empty collection still writes an empty "fields" entry, which gives LoadFields
		/// something to read at every level.
		/// </summary>
		private void SaveFields( DataHelper dataHelper, DescriptiveFields fields )
		{
			DataHelper fieldsDataHelper = new DataHelper();

			DataHelper fieldDataHelper;
			foreach( DescriptiveField field in fields )
			{
				fieldDataHelper = new DataHelper();
				field.Save( fieldDataHelper );
				SaveFields( fieldDataHelper, field.Fields );
				fieldsDataHelper.SetProperty( null, fieldDataHelper );
			}

			dataHelper.SetProperty( "fields", fieldsDataHelper );
		}


		/// <summary>
		/// History fields are flat: unlike LoadFields, no nested "fields" are read.
		/// </summary>
		private void LoadHistoryFields( DataHelper dataHelper, HistoryFields fields )
		{
			DataHelper fieldsDataHelper = null;
			dataHelper.GetProperty( "historyFields", ref fieldsDataHelper );

			DataHelper fieldDataHelper = null;
			HistoryField curField;
			foreach( string name in fieldsDataHelper )
			{
				fieldsDataHelper.GetProperty( name, ref fieldDataHelper );
				curField = new HistoryField();
				curField.Load( fieldDataHelper );
				fields.Add( curField );
			}
		}

		
		private void SaveHistoryFields( DataHelper dataHelper, HistoryFields fields )
		{
			DataHelper fieldsDataHelper = new DataHelper();

			DataHelper fieldDataHelper;
			foreach( HistoryField field in fields )
			{
				fieldDataHelper = new DataHelper();
				field.Save( fieldDataHelper );
				fieldsDataHelper.SetProperty( null, fieldDataHelper );
			}

			dataHelper.SetProperty( "historyFields", fieldsDataHelper );
		}
	}
}
