using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Drarovex.MultiTerm.Builders.Entry;
using Drarovex.MultiTerm.Builders.TermbaseDefinition;
using Drarovex.MultiTerm.Conversion.Api;
using Drarovex.MultiTerm.Conversion.Plugins.Mt5.Gui;
using Drarovex.MultiTerm.Plugins;
using Drarovex.MultiTerm.Utility;
using Drarovex.MultiTerm.Wizard;
using Builder = Drarovex.MultiTerm.Builders.TermbaseDefinition.Builder;
using Entry = Drarovex.MultiTerm.Builders.Entry;

namespace Drarovex.MultiTerm.Conversion.Plugins.Mt5
{
	/// <summary>
	/// From Mt5 to MtiXml-Plugin Class
	/// </summary>
	[Guid("AF17F918-51C6-4aab-82A3-ED36C7EFE679")]
	public class Mt5ToMtiX : IOtherToMtiX, IConversionPlugin, IWizardPagesHost
	{
		private ActionProgressHandler	eventDelegate;
		private ConversionDefinition	conversionDefinition;
		private WizardPageCollection	wizardPages;
		private Builder					definitionBuilder;
		private Entry.Builder			entryBuilder;
		private Mt5Definition			definition;

		private Mt5Reader				reader;
		private bool initialized;

		private string mediaFolder;
		private string mediaOrigin;

		//-------------------------------------------------
		public Mt5ToMtiX()
		{
			// The resource base name must match the embedded string resources used by GetString.
			Localization.InitLocalization( "Drarovex.MultiTerm.Conversion.Plugins.Mt5.Resource.Strings" );
			initialized = false;
		}
		//-------------------------------------------------
		/// <summary>
		/// Initialize the reader
		/// </summary>
		public void Init()  
		{
			InitReader();
		}
		//-------------------------------------------------
		/// <summary>
		/// Close the reader
		/// </summary>
		public void Dispose() 
		{
			// The reader is null if Init never ran.
			if ( reader != null ) reader.Close();
		}
		//-------------------------------------------------
		/// <summary>
		/// Do something before.
		/// This method is called before PreProcess in DataMapper.
		/// Here Reader.Reset() is called to reset TIgLib for MassData.
		/// </summary>
		/// <returns>return false if PreProcess should not be executed</returns>
		public bool PreProcess()
		{
			if ( !reader.ReadTermsOnly() )
			{
				// This branch prepares the run and returns false; the progress branch returns
				// true.
				Reader.Reset();

				//--- Create Media-Folder in case there are any Media-Files required
				FileInfo inputFile = new FileInfo( conversionDefinition.InputFileName );
				FileInfo outputFile = new FileInfo( conversionDefinition.OutputFileName );
				// The trailing backslash is needed because CopyMediaFiles appends file names
				// directly.
				mediaOrigin = inputFile.DirectoryName+"\\";
				// For an output file "C:\out\terms.xml", pictures go to "C:\out\media_terms\".
				mediaFolder = outputFile.DirectoryName+"\\media_"+Path.GetFileNameWithoutExtension( outputFile.Name )+"\\";

				// Manual mode makes the levels from the entry structure, as the Definition page's
				// OnNext does, so that they are there for a session loaded without the pages too.
				if ( !definition.Manual ) this.ArrangeFields(); else this.definition.Create();

				try 
				{
					// A failure here is ignored; later copies then fail inside their own catch and
					// are skipped.
					if ( !Directory.Exists( mediaFolder ) ) Directory.CreateDirectory( mediaFolder );
				} 
				catch( Exception ) {}
				
				return false;
			}

			//--- Show Progress
			if ( eventDelegate != null )
			{
				int position = reader.CurrentPosition;
				// Progress is capped at 99 here, so it never shows as complete from this step.
				eventDelegate( position<100 ? position : 99 );
			}

			return true;
		}
		//-------------------------------------------------
		/// <summary>
		/// Nothing to do
		/// </summary>
		public bool PostProcess()  
		{
			return false;
		}
		//-------------------------------------------------
		/// <summary>
		/// Read TIG and create MtiXml
		/// </summary>
		/// <returns>MtiXml of one TIG entry</returns>
		public XmlDocument Execute()
		{
			// A null entry ends the conversion.
			XmlDocument xmlSourceDoc = reader.ReadEntry( definition.Manual );

			if ( xmlSourceDoc == null ) return null;

			if ( eventDelegate != null ) eventDelegate( reader.CurrentPosition );

			//--- Just copy entries for mass data mode
			if ( !definition.Manual ) 
			{
				CopyMediaFiles( xmlSourceDoc.DocumentElement );
				return xmlSourceDoc;
			}

			XmlElement xmlSource = xmlSourceDoc.DocumentElement;

			//--- Create and prepare XML-Target
			XmlDocument xmlTargetDoc = new XmlDocument();
			// Each converted entry gets a new document rooted at conceptGrp.
			xmlTargetDoc.LoadXml( "<conceptGrp/>" );
			XmlElement xmlTarget = xmlTargetDoc.DocumentElement;

			//--- Copy Header information
			this.CopyHeader( xmlTarget, xmlSource );

			//--- Set descriptive fields for entry
			this.SetFieldValues( xmlTarget, xmlSourceDoc.DocumentElement, this.entryBuilder.Fields );

			//--- Handle Indexes
			XmlNodeList nlLanguage = xmlSource.SelectNodes( "languageGrp" );
			foreach ( XmlElement language in nlLanguage )
			{
				XmlElement xmlLang = (XmlElement)language.SelectSingleNode( "language" );

				// The index is found by the source language type; the new languageGrp gets its
				// renamed label.
				Index index = this.EntryBuilder.Indexes[ xmlLang.GetAttribute( "type" ) ];

				XmlElement xmlNewIndex = this.CreateNewIndex( xmlTarget, index );
				XmlNodeList nlTerm = language.SelectNodes( "termGrp/term" );

				// Every term of an index uses the field definitions of the index's first term.
				DescriptiveFields fields = index.Terms[0].Fields;
				// Create new Term
				foreach ( XmlElement xmlTerm in nlTerm )
				{
					XmlElement xmlNewTerm = this.CreateNewTerm( xmlNewIndex, xmlTerm ); 

					// History is copied before the fields, so transacGrp elements precede
					// descripGrp elements in the new term group.
					if ( this.definition.KeepHistory ) this.SetHistory( xmlNewTerm, (XmlElement)xmlTerm.ParentNode );
					// The term's parent termGrp holds its descripGrp and transacGrp children.
					this.SetFieldValues( xmlNewTerm, (XmlElement)xmlTerm.ParentNode, fields );
				}
			}

			return xmlTargetDoc;
		}
		//-------------------------------------------------
		/// <summary>
		/// Get the termbase definition
		/// </summary>
		/// <returns>needed xml</returns>
		public XmlDocument CreateTermbaseDefinition()
		{
			return this.definitionBuilder.Content;
		}
		//-------------------------------------------------
		/// <summary>
		/// Save Properties
		/// </summary>
		/// <param name="dataHelper">Reference to dataHelper object</param>
		public void Save( DataHelper dataHelper )
		{
			DataHelper helperNew = new DataHelper();
			this.Definition.Save( helperNew );
			// The property key must match the one read in Load.
			dataHelper.SetProperty( "Mt5ToMtiXPluginData", helperNew );
		}
		//-------------------------------------------------
		/// <summary>
		/// Load Properties
		/// </summary>
		/// <param name="dataHelper">Reference to dataHelper object</param>
		public void Load( DataHelper dataHelper )
		{
			DataHelper helper;
			dataHelper.GetProperty( "Mt5ToMtiXPluginData", out helper );
			this.Definition.Load( helper );
		}
		//-------------------------------------------------
		/// <summary>
		/// Called before the wizard pages are shown
		/// </summary>
		public void OnBeforeShow() {}
		//-------------------------------------------------
		/// <summary>
		/// Called after the wizard pages are shown
		/// </summary>
		public void OnAfterShow() {}
		//-------------------------------------------------
		#region Properties
		//-------------------------------------------------
		/// <summary>
		/// Get Plugin Name
		/// </summary>
		public string Name
		{
			get{ return Localization.GetString( "pluginTitle" ); }
		}
		//-------------------------------------------------
		/// <summary>
		/// Get Plugin Description
		/// </summary>
		public string Description
		{
			get{ return Localization.GetString( "pluginDescription" ); }
		}
		//-------------------------------------------------
		/// <summary>
		/// Get Utility's Guid
		/// </summary>
		public Guid UniqueId
		{
			get
			{
				object[] attr = this.GetType().GetCustomAttributes( typeof( GuidAttribute ), true );
				// The Guid attribute on this class supplies the id, so attr[0] always exists.
				return new Guid( ((GuidAttribute)attr[0]).Value );
			}
		}
		//-------------------------------------------------
		/// <summary>
		/// Get/Set ConversionDefinition
		/// </summary>
		public ConversionDefinition ConversionDefinition
		{
			get{ return this.conversionDefinition; }
			set{ this.conversionDefinition = value; }
		}
		//-------------------------------------------------
		/// <summary>
		/// Get Input File Filter String.
		/// (Only for Convert-Plugins with File IO)
		/// </summary>
		public string InputFileFilter
		{
			get
			{
				return Localization.GetString( "pluginInputFilter" );
			}
		}
		//-------------------------------------------------
		/// <summary>
		/// Get Output File Filter String.
		/// (Only for Convert-Plugins with File IO)
		/// </summary>
		public string OutputFileFilter
		{
			get
			{
				return null;
			}
		}
		//-------------------------------------------------
		/// <summary>
		/// Current Reader.
		/// Used for dataMining in plugin.
		/// </summary>
		public Mt5Reader Reader
		{
			get{ return this.reader; }
		}
		//-------------------------------------------------
		#endregion

		//-------------------------------------------------
		#region IConversionPlugin Members
		//-------------------------------------------------
		/// <summary>
		/// Take care of pages handling
		/// </summary>
		public WizardPageCollection Pages
		{
			get
			{
				// Pages are created once and reused, in header, definition and rename order.
				if ( this.wizardPages == null )
				{
					WizardPage[] pages = new WizardPage[] 
					{
						new HeaderPluginPage( this ),
						new DefinitionPluginPage( this ),
						new RenamePluginPage( this )
					};

					this.wizardPages = new WizardPageCollection();
					this.wizardPages.AddRange( pages );
				}
				return this.wizardPages;
			}
		}
		//-------------------------------------------------
		/// <summary>
		/// Builder containing descriptive information about termbase
		/// </summary>
		public Builder DefinitionBuilder
		{
			get
			{
				if ( this.definitionBuilder == null ) this.definitionBuilder = new Builder();
				return this.definitionBuilder;
			}
		}
		//-------------------------------------------------
		/// <summary>
		/// Builder containing descriptive information about term entries 
		/// </summary>
		public Entry.Builder EntryBuilder
		{
			get { if ( this.entryBuilder == null ) this.entryBuilder = new Entry.Builder(); return this.entryBuilder; }
		}
		//-------------------------------------------------
		/// <summary>
		/// Definition Object
		/// </summary>
		public Mt5Definition Definition
		{
			get
			{ 
				if ( definition == null ) this.definition = new Mt5Definition( this );
				return this.definition;
			}
		}
		//-------------------------------------------------
		/// <summary>
		/// Multicast Delegate of Progress
		/// </summary>
		public event ActionProgressHandler ActionProgress
		{
			add{ this.eventDelegate += value; }
			remove{ this.eventDelegate -= value; }
		}
		#endregion
		//-------------------------------------------------

		#region Private Methods
		//-------------------------------------------------
		/// <summary>
		/// Create the reader for the input file and read indexes and fields
		/// </summary>
		private void InitReader()
		{
			// The same input file keeps the current reader and the definitions built from it.
			if ( this.reader != null && this.reader.FileName == this.conversionDefinition.InputFileName )
				return;

			if ( this.reader != null ) this.reader.Close();
			this.reader = new Mt5Reader( this.conversionDefinition.InputFileName, this );

			// On the first init, indexes and fields loaded from saved settings are kept; once
			// initialized, a new input file always re-reads them from that file.
			if ( this.DefinitionBuilder.Indexes == null || this.initialized ) this.IndexReadFromFile();
			if ( this.DefinitionBuilder.DescriptiveFields == null || this.initialized ) this.FieldsReadFromFile();

			this.initialized = true;
		}
		//-------------------------------------------------
		/// <summary>
		/// Fills DefinitionBuilder.Indexes
		/// </summary>
		private void IndexReadFromFile()
		{
			// Fill Indexes
			string[] sIndexes = this.reader.GetIndexes();
			
			this.DefinitionBuilder.Indexes = new Indexes();

			foreach ( string sIndex in sIndexes )
			{
				this.definitionBuilder.Indexes.Add( new Index( sIndex, "" ) );
			}
		}
		//-------------------------------------------------
		/// <summary>
		/// Fills DefinitionBuilder.DescriptiveFields and DefinitionBuilder.HistoryFields
		/// </summary>
		private void FieldsReadFromFile()
		{
			XmlDocument xmlListDoc = this.reader.GetFields();
			XmlNodeList nlItem = xmlListDoc.DocumentElement.SelectNodes( "item" );

			DescriptiveField currentField = null;

			this.DefinitionBuilder.DescriptiveFields = new DescriptiveFields();
			this.DefinitionBuilder.HistoryFields = new HistoryFields();

			//--- Create Fields
			for ( int i=0; i< nlItem.Count ; i++ )
			{
				XmlElement xmlChild = (XmlElement)nlItem[i];

				string attribute = xmlChild.GetAttribute( "name" );

				if ( attribute == "textField" )
				{
					DescriptiveField field = new DescriptiveField( xmlChild.GetAttribute( "value" ) );
					this.DefinitionBuilder.DescriptiveFields.Add( field );
				}
				if ( attribute == "attrField" ) 
				{
					// The item after an attrField decides its kind: a picklist whose value is CrU,
					// CrD, ChU or ChD makes a history field, anything else makes a combo field.
					XmlElement xmlNextChild = (XmlElement)nlItem[i+1];
					string nextAttribute = xmlNextChild.GetAttribute( "name" );
					string sHistoryType = xmlNextChild.GetAttribute( "value" );

					if ( nextAttribute == "picklist" && ( sHistoryType == "CrU" || sHistoryType == "CrD" || sHistoryType == "ChU" || sHistoryType == "ChD" ) )
					{
						HistoryField historyField = new HistoryField();
						historyField.Label = xmlChild.GetAttribute( "value" );
						historyField.SetTypeFromString( sHistoryType );
						this.DefinitionBuilder.HistoryFields.Add( historyField );
						// Clearing currentField keeps the history-type picklist item, reached on
						// the next pass, from being added as a value to an earlier combo field.
						currentField = null;
					}
					else
					{
						DescriptiveField field = new DescriptiveField( xmlChild.GetAttribute( "value" ) );
						field.Type = FieldTypes.Picklist;
						this.DefinitionBuilder.DescriptiveFields.Add( field );
						currentField = field;
					}
				}
				// Picklist items become values of the most recent combo field; those seen before
				// any combo field, or after a history field, are dropped.
				if ( attribute == "picklist" && currentField != null ) 
				{
					currentField.PicklistValues.Add( xmlChild.GetAttribute( "value" ) );
				}
			}

			//--- Create media Field manually
			DescriptiveField mediaField = new DescriptiveField( "Graphic" );
			mediaField.Type = FieldTypes.MultimediaFile;
			this.DefinitionBuilder.DescriptiveFields.Add( mediaField );
		}
		//-------------------------------------------------
		/// <summary>
		/// Set field values recursively
		/// </summary>
		/// <param name="xmlParent">Target element</param>
		/// <param name="xmlSourceParent">Source element (Descrip parent)</param>
		/// <param name="fields">Fields to set</param>
		private void SetFieldValues( XmlElement xmlParent, XmlElement xmlSourceParent, DescriptiveFields fields )
		{
			XmlNodeList nlDescrip = xmlSourceParent.SelectNodes( "descripGrp" );
			foreach ( XmlElement descripGrp in nlDescrip )
			{
				XmlElement xmlDescrip = (XmlElement)descripGrp.SelectSingleNode( "descrip" );

				// Fields with a type not in the given definitions are dropped, together with their
				// nested fields.
				DescriptiveField field = fields[ xmlDescrip.GetAttribute( "type" ) ];

				if ( field != null )
				{
					// The value is stored on the shared field definition and overwritten for each
					// entry; it is used right away by CreateNewDescrip. InnerXml keeps any markup
					// inside the value.
					field.Value = xmlDescrip.InnerXml;
					XmlElement current = this.CreateNewDescrip( xmlParent, field );

					if ( field.Label == "Graphic" ) this.CopyMediaFiles( field.Value );

					// The source descripGrp holds the transacGrp elements copied as history.
					if ( this.definition.KeepHistory ) this.SetHistory( current, (XmlElement)xmlDescrip.ParentNode );
					// Nested descripGrp elements are mapped with this field's child definitions.
					this.SetFieldValues( current, (XmlElement)xmlDescrip.ParentNode, field.Fields );
				}
			}
		}
		//-------------------------------------------------
		/// <summary>
		/// Set history values for XmlElement
		/// </summary>
		/// <param name="xmlParent">Target element</param>
		/// <param name="xmlSource">Source element containing transacGrp</param>
		private void SetHistory( XmlElement xmlParent, XmlElement xmlSource )
		{
			XmlNodeList nlDescrip = xmlSource.SelectNodes( "transacGrp" );
			foreach ( XmlElement transac in nlDescrip )
			{
				XmlUtility.CopyXmlElement( xmlParent, transac );
			}
		}
		//-------------------------------------------------
		/// <summary>
		/// Create a new Index-Element
		/// </summary>
		/// <param name="xmlParent">Conceptgrp</param>
		/// <param name="index">Index-Defintion</param>
		/// <returns>created XmlElement</returns>
		private XmlElement CreateNewIndex( XmlElement xmlParent, Index index )
		{
			XmlElement newLanguageGrp = xmlParent.OwnerDocument.CreateElement( "languageGrp" );
			XmlElement newLanguage = xmlParent.OwnerDocument.CreateElement( "language" );
			newLanguage.SetAttribute( "type", index.RenamedLabel );
			// The locale is written in upper case.
			newLanguage.SetAttribute( "lang", index.Locale.ToUpper() );
			newLanguageGrp.AppendChild( newLanguage );
			return (XmlElement)xmlParent.AppendChild( newLanguageGrp );
		}
		//-------------------------------------------------
		/// <summary>
		/// Create a new term xml element
		/// </summary>
		/// <param name="xmlParent">Target element</param>
		/// <param name="xmlRef">Source element containing term</param>
		/// <returns>the created xml element</returns>
		private XmlElement CreateNewTerm( XmlElement xmlParent, XmlElement xmlRef )
		{
			XmlElement newTermGrp = xmlParent.OwnerDocument.CreateElement( "termGrp" );
			XmlElement newTerm = xmlParent.OwnerDocument.CreateElement( "term" );
			// InnerText copies only the term text; markup inside the source term is not kept.
			newTerm.InnerText = xmlRef.InnerText;
			newTermGrp.AppendChild( newTerm );
			return (XmlElement)xmlParent.AppendChild( newTermGrp );
		}
		//-------------------------------------------------
		/// <summary>
		/// Create a new descrip xml element
		/// </summary>
		/// <param name="xmlParent">Target element</param>
		/// <param name="field">Field containing label and value</param>
		/// <returns>the created xml element</returns>
		private XmlElement CreateNewDescrip( XmlElement xmlParent, DescriptiveField field )
		{
			XmlElement newDescripGrp = xmlParent.OwnerDocument.CreateElement( "descripGrp" );
			XmlElement newDescrip = xmlParent.OwnerDocument.CreateElement( "descrip" );
			// The renamed label is looked up by source label in the top-level descriptive fields.
			string label = this.definitionBuilder.DescriptiveFields[ field.Label ].RenamedLabel;
			newDescrip.SetAttribute( "type", label );
			newDescrip.InnerXml = field.Value;
			newDescripGrp.AppendChild( newDescrip );
			return (XmlElement)xmlParent.AppendChild( newDescripGrp );
		}
		//-------------------------------------------------
		/// <summary>
		/// Copy header information
		/// </summary>
		/// <param name="xmlParent">Target element</param>
		/// <param name="xmlSource">Source element</param>
		private void CopyHeader( XmlElement xmlParent, XmlElement xmlSource )
		{
			XmlNodeList nlChild = xmlSource.SelectNodes( "*" );
			foreach ( XmlElement child in nlChild )
			{
				// Only children that come before the first descripGrp are treated as header and
				// copied.
				if ( child.Name == "descripGrp" ) break;
				XmlUtility.CopyXmlElement( xmlParent, child );
			}
		}
		//-------------------------------------------------
		/// <summary>
		/// Copy Media-Files if neccessary
		/// </summary>
		/// <param name="xmlRoot">Entry root element</param>
		private void CopyMediaFiles( XmlElement xmlRoot )
		{
			XmlElement xmlMedia = (XmlElement)xmlRoot.SelectSingleNode( "descripGrp/descrip[@type = 'Graphic']" );
			if ( xmlMedia != null )
			{
				this.CopyMediaFiles( xmlMedia.InnerText );
			}
		}
		//-------------------------------------------------
		/// <summary>
		/// Copy Media-File if needed
		/// </summary>
		/// <param name="fileName">Name to copy</param>
		private void CopyMediaFiles( string fileName )
		{
			// Surrounding blanks are trimmed; an empty name copies nothing.
			fileName = fileName.Trim();
			if ( fileName != "" )
			{
				try 
				{
					string sourcePath = Path.GetFullPath( this.mediaOrigin+fileName );
					string targetPath = Path.GetFullPath( this.mediaFolder+fileName );
					// Both resolved paths must stay under their folders, so an entry file name
					// like "..\x.bmp" or a rooted path is skipped instead of reading outside the
					// input folder or writing outside the media folder.
					if ( !IsInsideFolder( this.mediaOrigin, sourcePath ) || !IsInsideFolder( this.mediaFolder, targetPath ) ) return;
					// An existing picture in the media folder is overwritten; copy errors are
					// ignored so one missing picture does not stop the conversion.
					File.Copy( sourcePath, targetPath, true );
				} 
				catch ( Exception ) {}
			}
		}
		//-------------------------------------------------
		/// <summary>
		/// Check whether a full path lies within the given folder
		/// </summary>
		/// <param name="folder">Base folder</param>
		/// <param name="fullPath">Full path to check</param>
		/// <returns>true if the path is below the folder</returns>
		private static bool IsInsideFolder( string folder, string fullPath )
		{
			string root = Path.GetFullPath( folder );
			// The trailing separator stops "C:\out\media_a" from matching "C:\out\media_ab\x.bmp"
			// as a prefix.
			if ( !root.EndsWith( Path.DirectorySeparatorChar.ToString() ) ) root += Path.DirectorySeparatorChar;
			// Case is ignored, matching how Windows file paths compare.
			return fullPath.StartsWith( root, StringComparison.OrdinalIgnoreCase );
		}
		//-------------------------------------------------
		/// <summary>
		/// Re-Arrange fields according to our specification:
		/// Entry/Index/Term
		/// </summary>
		private void ArrangeFields()
		{
			this.DefinitionBuilder.EntryFields = new DescriptiveFields();
			this.DefinitionBuilder.IndexFields = new DescriptiveFields();
			this.DefinitionBuilder.TermFields = new DescriptiveFields();

			// Copy Fields to new Arrangement
			this.CopyFields( this.DefinitionBuilder.DescriptiveFields, this.DefinitionBuilder.EntryFields );
			this.CopyFields( this.DefinitionBuilder.DescriptiveFields, this.DefinitionBuilder.TermFields );
		}
		//-------------------------------------------------
		/// <summary>
		/// Copy field recursively
		/// </summary>
		/// <param name="sourceFields">Fields usually from DescriptiveFields</param>
		/// <param name="targetFields">Fields usually from EntryFields, IndexFields or TermFields</param>
		private void CopyFields( DescriptiveFields sourceFields, DescriptiveFields targetFields )
		{
			foreach ( DescriptiveField df in sourceFields )
			{
				DescriptiveField newField = new DescriptiveField( df );
				// Child fields are copied recursively into the new field.
				CopyFields( df.Fields, newField.Fields );
				targetFields.Add( newField );
			}
		}
		#endregion
	}
}
