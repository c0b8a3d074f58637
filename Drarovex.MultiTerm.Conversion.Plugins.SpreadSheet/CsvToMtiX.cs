/*
 * Sets up the spreadsheet conversion for delimited text input. It opens a CsvReader on the input
 * file and copies the separator, column count and consecutive-separator options from its
 * CsvDefinition onto that reader. It offers three wizard pages: delimiter, header and definition.
 * InitReader sets the dirty flags that the base class's page-show handlers check, so a changed
 * input file makes the Header and Definition pages rebuild on their next show. The definition and
 * the page list are each created once, on first access.
 */
using System;
using System.Runtime.InteropServices;
using Drarovex.MultiTerm.Conversion.Api;
using Drarovex.MultiTerm.Conversion.Plugins.SpreadSheet;
using Drarovex.MultiTerm.Conversion.Plugins.SpreadSheet.Gui;
using Drarovex.MultiTerm.Utility;
using Drarovex.MultiTerm.Wizard;

namespace Drarovex.MultiTerm.Conversion.Plugins.SpreadSheet
{
	[GuidAttribute("DAAF00D1-B04A-43c7-8D27-5B1A0B5FA530")]
	public class CsvToMtiX : SpreadSheetToMtiX, IWizardPagesHost
	{
		public CsvToMtiX()
		{
			// Registers the resource set that the Localization lookups in this class read from.
			Localization.InitLocalization("Drarovex.MultiTerm.Conversion.Plugins.SpreadSheet.Resource.Strings");
		}

		/// <summary>
		/// The first call only creates the reader and leaves both dirty flags false, because each
		/// page's first show reads its content anyway. A later call with a new input file name
		/// closes the old reader, opens the new file and marks both pages dirty. With the same
		/// name, it only clears the flags.
		/// </summary>
		public override void InitReader()
		{
			isDirtyHeader = false;
			isDirtyDefinition = false;
            
			if (reader == null)
			{
				this.reader = new CsvReader(ConversionDefinition.InputFileName);
				// Reading Definition here creates the CsvDefinition if needed, so the reader has
				// the delimiter options before any header is read.
				SetReaderSettings(false);
				return;
			}
			
			if (reader.FileName != ConversionDefinition.InputFileName)
			{
				reader.Close();
				reader = new CsvReader(ConversionDefinition.InputFileName);
				SetReaderSettings(false);
                isDirtyHeader = true;
                isDirtyDefinition = true;
            }
		}

		/// <summary>
		/// Hands the definition's delimiter settings to the reader. Changed settings make the
		/// Header page read the header line again when it shows next.
		/// </summary>
		internal void SetReaderSettings(bool changed)
		{
			CsvReader csvReader = (CsvReader)reader;
			CsvDefinition csvDefinition = (CsvDefinition)Definition;
			csvReader.Separator = csvDefinition.Separators;
			csvReader.ColumnCount = csvDefinition.ColumnCount;
			csvReader.ConsecutiveAsOne = csvDefinition.ConsecutiveAsOne;
			// The OR keeps a flag that InitReader already set when this call passes false.
			isDirtyHeader = isDirtyHeader || changed;
		}

		public override ISpreadSheetReader Reader
		{
			get { return reader; }
		}

        public override ConversionDefinition ConversionDefinition
        {
            get
            {
                return conversionDefinition;
            }
            set
            {
                conversionDefinition = value;
            }
        }
        
        public override string InputFileFilter
        {
            get
            {
                return Localization.GetString("pluginInputFilter");
            }
        }
        
        public override string OutputFileFilter
        {
            get
            {
                // this a one way plugin
                return null;
            }
        }
	    
        
        public override String Name
		{
			get
			{
				return Localization.GetString("pluginName");
			}
		}

		public override String Description
		{
			get
			{
				return Localization.GetString("pluginDescription");
			}
		}

		public WizardPageCollection Pages
		{
			get 
			{
				if (wizardPages == null)
				{
					WizardPage[] pages =
						{
							new DelimiterPluginPage(this),
							new HeaderPluginPage(this),
							new DefinitionPluginPage(this)
						};
					wizardPages = new WizardPageCollection();
					wizardPages.AddRange(pages);
				}
				return wizardPages;
			}
		}

		public override SpreadSheetDefinition Definition
		{
			get
			{
				if (spreadSheetDefinition == null)
				{
					spreadSheetDefinition = new CsvDefinition(this);
				}
				return spreadSheetDefinition;
			}
		}
	}
}
