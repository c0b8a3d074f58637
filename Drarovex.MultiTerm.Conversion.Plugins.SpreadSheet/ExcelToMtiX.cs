/*
 * Sets up the spreadsheet conversion for Excel workbooks. It opens an ExcelReader on the input
 * file and offers only the header and definition wizard pages, with no delimiter step. InitReader
 * reopens the reader when the input file name changes and sets the dirty flags that the base
 * class's page-show handlers check. The definition and the page list are each created once, on
 * first access.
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
	[GuidAttribute("F7440218-0268-458e-802F-97A62D8F1B00")]
	public class ExcelToMtiX : SpreadSheetToMtiX, IWizardPagesHost
	{
		public ExcelToMtiX()
		{
		}
        
		/// <summary>
		/// Unlike the CSV version, creating the first reader also marks both pages dirty. A reused
		/// reader is replaced and marked dirty only when the input file name differs.
		/// </summary>
		public override void InitReader()
		{
			isDirtyHeader = false;
			isDirtyDefinition = false;

			if (reader == null)
			{
				reader = new ExcelReader(ConversionDefinition.InputFileName);
				isDirtyHeader = true;
				isDirtyDefinition = true;
			}
			else
			{
				if (reader.FileName != ConversionDefinition.InputFileName)
				{
					reader.Close();
					reader = new ExcelReader(ConversionDefinition.InputFileName);
					isDirtyHeader = true;
					isDirtyDefinition = true;
				}
			}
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
                // These resource keys carry the plugin1 prefix, which keeps them apart from the
                // CSV plugin's keys.
                return Localization.GetString("plugin1InputFilter");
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
				return Localization.GetString("plugin1Name");
			}
		}

		public override String Description
		{
			get
			{
				return Localization.GetString("plugin1Description");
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
					spreadSheetDefinition = new ExcelDefinition(this);
				}
				return spreadSheetDefinition;
			}
		}
	}
}
