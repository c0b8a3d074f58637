/*
 * Holds a spreadsheet conversion's field setup. Fields holds DescriptiveField and Index objects,
 * Locales maps stored locale values, and DefinitionTree holds the entry structure edited on the
 * definition page. PreCreate fills the parent's definition builder from Fields, adding numbered
 * copies for headers such as "Label #1". Create then walks DefinitionTree, whose field tags index
 * into that builder's DescriptiveFields, to fill the parent's entry builder and pass it to the
 * definition builder. Save and Load persist Fields and the tree under fixed keys.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;

using Drarovex.MultiTerm.Builders.TermbaseDefinition;
using Drarovex.MultiTerm.Utility;

namespace Drarovex.MultiTerm.Conversion.Plugins.SpreadSheet
{
	public class SpreadSheetDefinition
	{
		/// <summary>
		/// Keyed by a running int counter, with values that are DescriptiveField or Index objects.
		/// </summary>
		private ListDictionary		fields;
		private ListDictionary		locales;

		// This holds the entry level fields for the current session.
		private DataHelper			definitionDataHelper;

		private	SpreadSheetToMtiX	parent;

		public SpreadSheetDefinition(SpreadSheetToMtiX parent)
		{
			this.parent = parent;
		}

		/// <summary>
		/// Sets up the indexes and descriptive fields of the definition
		/// builder from the field list and the spread sheet headers,
		/// and determines whether the definition is valid to create.
		/// </summary>
		public bool		PreCreate													()
		{
			// Both collections are replaced, so each call rebuilds the builder's lists from
			// scratch.
			parent.DefinitionBuilder.Indexes			= new Indexes();
			parent.DefinitionBuilder.DescriptiveFields	= new DescriptiveFields();

			string[]				headers = parent.Reader.GetHeaderFields();

			//Loop on FIELDS
			foreach(Object o in Fields.Values)
			{
				//This is a descriptive field
				if(o.GetType()==typeof(DescriptiveField))
				{
					DescriptiveField	df = new DescriptiveField((DescriptiveField)o);
					// A return of 1 means no numbered header was found, so the plain copy is
					// added; otherwise only the numbered copies are kept.
					if (CheckDuplicateFields(headers,df,parent.DefinitionBuilder)==1)
						parent.DefinitionBuilder.DescriptiveFields.Add(df);
				}
				//This is an index;
				else
				{
					Index		index	= new Index((Index)o);
					// The stored locale is replaced by its Locales entry; a missing key yields
					// null.
					index.Locale		= (string)locales[index.Locale];
					if(CheckDuplicateIndexes(headers,index, parent.DefinitionBuilder)==1)
					parent.DefinitionBuilder.Indexes.Add(index);
				}
			}
			// The definition counts as creatable only when at least one index was produced.
			return (parent.DefinitionBuilder.Indexes.Count>0);
		}

		/// <summary>
		/// This function ends up creating the MTBuilder object.  
		/// </summary>
		public void		Create														()
		{
			parent.EntryBuilder.Fields					= new DescriptiveFields();
			// This shares the definition builder's Indexes object, so the loop below sets fields
			// and terms on those same indexes.
			parent.EntryBuilder.Indexes					= parent.DefinitionBuilder.Indexes;

			AddFieldsToCollection(definitionDataHelper,parent.EntryBuilder.Fields,parent.DefinitionBuilder);

			DataHelper		indexes;
			definitionDataHelper.GetProperty("indexes",out indexes);

			// The counter pairs the n-th stored index with the n-th builder index, so the tree's
			// index order must match the order produced by PreCreate.
			int			counter = 0;

			foreach(string s in indexes)
			{
				DataHelper		term,index;
				
				indexes.GetProperty(s,out index);
				
				parent.EntryBuilder.Indexes[counter].Fields=new DescriptiveFields();
				parent.EntryBuilder.Indexes[counter].Terms=new Terms();

				AddFieldsToCollection(index,parent.EntryBuilder.Indexes[counter].Fields, parent.DefinitionBuilder);
				index.GetProperty("term",out term);

				// Each index receives exactly one term, carrying the fields stored under "term".
				Term	t = new Term();
				t.Fields=new DescriptiveFields();
				AddFieldsToCollection(term,t.Fields, parent.DefinitionBuilder);
				
				parent.EntryBuilder.Indexes[counter].Terms.Add(t);
				counter++;
			}

			parent.DefinitionBuilder.CreateFromEntryBuilder(parent.EntryBuilder);
		}

		/// <summary>
		/// Saves the settings to the DataHelper.
		/// </summary>
		public virtual void			Save												(DataHelper dataHelper)
		{
			// Fields are written under "fields" and the tree under "definition", the same keys
			// Load reads.
			SaveFields(dataHelper);
			
			dataHelper.SetProperty("definition",definitionDataHelper);
		}

		/// <summary>
		/// Loads the setting from the DataHeper.
		/// </summary>
		public virtual void			Load												(DataHelper dataHelper)
		{
			LoadFields(dataHelper);

			dataHelper.GetProperty("definition",out definitionDataHelper);
		}

		public ListDictionary		Fields												
		{
			get	
			{ 
				if(fields==null)
				{
					fields=new ListDictionary();
				}
				return fields;
			}
		}
		public ListDictionary		Locales												
		{
			get
			{
				if(locales==null)
				{
					locales=new ListDictionary();
				}

				return locales;
			}
		}
		public DataHelper			DefinitionTree										
		{
			get
			{
				return definitionDataHelper;
			}
			set
			{
				definitionDataHelper=value;
			}
		}

		/// <summary>
		/// Scans the headers for "Label #1", "Label #2" and so on, adding one numbered copy per
		/// match. The counter moves only on a match, so numbers are found only in ascending header
		/// order. For example, headers "Note #1", "Note", "Note #2" add two copies and return 3,
		/// while "Note #2", "Note #1" add only "Note #1" and return 2.
		/// </summary>
		private int					CheckDuplicateFields								(string[] originalFields, DescriptiveField descField, Builder builder)
		{
			int					counter=1;
			//Loop through our terms defined in the spreadsheet
			for(int i=0; i<originalFields.Length;i++)
			{
				if((descField.Label+" #"+counter.ToString())==originalFields[i])
				{
					DescriptiveField			df = new DescriptiveField(descField);
					df.Label					=descField.Label+" #"+counter.ToString();
					builder.DescriptiveFields.Add(df);
					counter++;
				}
			}
			return counter;
		}

		/// <summary>
		/// Uses the same numbering as CheckDuplicateFields, but adds Index copies to
		/// builder.Indexes.
		/// </summary>
		private int					CheckDuplicateIndexes								(string[] originalFields, Index index, Builder builder)
		{
			int					counter=1;
			//Loop through our terms defined in the spreadsheet
			for(int i=0; i<originalFields.Length;i++)
			{
				if((index.Label+" #"+counter.ToString())==originalFields[i])
				{
					Index		ind = new Index(index);

					ind.Label=index.Label+" #"+counter.ToString();
					builder.Indexes.Add(ind);
					counter++;
				}
			}

			return counter;
		}

		/// <summary>
		/// Walks a "fields" helper recursively, where each stored tag is an index into
		/// builder.DescriptiveFields. A field already in target under the same label is reused, so
		/// nested fields under repeated labels merge into one field.
		/// </summary>
		private	void		AddFieldsToCollection								(DataHelper dataHelper, DescriptiveFields target, Builder builder)
		{
			DataHelper		fieldsHelper;

			dataHelper.GetProperty("fields",out fieldsHelper);

			foreach(string s in fieldsHelper)
			{
				DataHelper		fieldHelper;
				string			fieldLabel;
				int				fieldTag;
				
				fieldsHelper.GetProperty(s,out fieldHelper);
				fieldHelper.GetProperty("label",out fieldLabel);
				fieldHelper.GetProperty("tag",out fieldTag);

				DescriptiveField	df = target[fieldLabel];

				if(df==null)
				{
					df = new DescriptiveField(builder.DescriptiveFields[fieldTag]);
					// Shares the definition builder's picklist, so the values met in the data reach
					// the termbase definition.
					df.PicklistValues = builder.DescriptiveFields[fieldTag].PicklistValues;
					target.Add(df);
				}
				
				// Every field gets a child collection before the recursion, even when no nested
				// fields are stored.
				if(df.Fields==null)
				{
					df.Fields=new DescriptiveFields();

				}
				AddFieldsToCollection(fieldHelper,df.Fields,builder);

			}
		}

		/// <summary>
		/// Loads the fields for this definition.
		/// </summary>
		private void		LoadFields											(DataHelper dataHelper)
		{
			DataHelper		dh;
			dataHelper.GetProperty("fields",out dh);

			int				counter=0;

			Fields.Clear();

			// Keys starting with "field" become DescriptiveFields and all other keys become
			// Indexes. Fields is renumbered from 0 in the helper's enumeration order.
			foreach(string s in dh)
			{
				DataHelper		dh2;
				dh.GetProperty(s,out dh2);

				Object		o;

				if(s.StartsWith("field"))
				{
					DescriptiveField		df= new DescriptiveField();
					df.Load(dh2);
					o=df;
				}
				else
				{
					Index		index = new Index();
					index.Load(dh2);
					o=index;
				}
				Fields.Add(counter++,o);
				

			}
		}

		/// <summary>
		/// Saves the fields for this definition.
		/// </summary>
		private void		SaveFields											(DataHelper dataHelper)
		{
			DataHelper		dh = new DataHelper();
			int				counter=0;
			// A single counter spans both kinds, so keys such as field0, index1, field2 stay
			// unique. LoadFields tells them apart only by the "field" prefix.
			foreach(Object o in Fields.Values)
			{
				DataHelper		dh2= new DataHelper();

				if(o.GetType()==typeof(DescriptiveField))
				{
					DescriptiveField		df=(DescriptiveField)o;
					df.Save(dh2);
					dh.SetProperty("field"+counter.ToString(),dh2);
				}
				else
				{
					Index		index=(Index)o;
					index.Save(dh2);
					dh.SetProperty("index"+counter.ToString(),dh2);
				}
				counter++;
			}

			dataHelper.SetProperty("fields",dh);
		}

	}
}
