using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;

using Drarovex.MultiTerm.Utility;
using Drarovex.MultiTerm.Plugins;
using Drarovex.MultiTerm.Builders.IO;
using Drarovex.MultiTerm.Conversion.Wizard;

namespace Drarovex.MultiTerm.Conversion.Api
{
    /// <summary>
    /// Stages of the conversion process.
    /// </summary>
    public enum ProcessStages
    {
        PreProcess,
        Process,
        PostProcess
    }

    /// <summary>
    /// Progress handler - use to notify users of conversion progress.
    /// </summary>
    public delegate void ConversionProgressHandler( int percentage, ProcessStages processStage );

    public enum ProcessStyles
    {
        /// <summary>
        /// Don't convert the data, just do some checks and validations.
        /// </summary>
        NoProcess,
        /// <summary>
        /// Convert the data and do checks.
        /// </summary>
        PerformProcess,
        /// <summary>
        /// Just convert the data, no fancy wizards/checks.
        /// </summary>
        PerformProcessOnly
    }

    public interface IConversionProcessHost
    {
        void Process( ConversionDefinition definition );

        ProcessStyles ProcessStyle
        {
            get;
            set;
        }

        event ConversionProgressHandler Progress;
    }

    public class Main : IConversionProcessHost
    {
        /// <summary>
        /// Creates an instance of the conversion comms.
        /// </summary>
        /// <param name="plugins">The collection of conversion plugins.</param>
        public Main( PluginCollection plugins )
        {
            // Must run before the count check, which reads its error text from these resources.
            Localization.InitLocalization( "Drarovex.MultiTerm.Conversion.Api.Resource.Strings" );

            // An empty collection is rejected before it is stored.
            if ( plugins.Count == 0 )
            {
                throw new System.Exception( Localization.GetString( "noPluginsInstalled" ) );
            }

            this.plugins = plugins;
        }

        /// <summary>
        /// Create a conversion definition.
        /// </summary>
        /// <param name="xmlContent">The existing xml settings, could be null.</param>
        public ConversionDefinition Create( XmlDocument xmlContent )
        {
            ConversionDefinition definition = new ConversionDefinition();
            definition.ConversionPlugins = this.plugins;
            definition.Content = xmlContent;
            // What the Option page's session load and the Input page's Next do in the wizard.
            definition.LoadFromSession = true;
            ( (IPlugin)definition.ConversionPlugin ).Init();

            return definition;
        }

        /// <summary>
        /// Create a new conversion definition using a wizard.
        /// </summary>
        /// <param name="processStyle">Style of process required on completion of the wizard.</param>
        /// <returns>The ConversionDefinition defined in the wizard, returns null if the wizard was cancelled.</returns>
        public ConversionDefinition CreateWithWizard( ProcessStyles processStyle )
        {
            ConversionDefinition definition = new ConversionDefinition();
            definition.ConversionPlugins = this.plugins;

            ConversionWizard wizard = new ConversionWizard();
            wizard.Definition = definition;
            wizard.ProcessHost = this;
            // The style is kept on this host; the wizard reaches it through ProcessHost.
            this.processStyle = processStyle;
            wizard.Init();

            DialogResult dr = wizard.ShowWizard();

            // Any result other than OK discards the definition and returns null.
            if ( dr == DialogResult.OK )
            {
                wizard.SaveSession();
            }
            else
            {
                definition = null;
            }

            wizard.Dispose();

            return definition;
        }

        /// <summary>
        /// Edit an existing conversion definition using a wizard.
        /// </summary>
        /// <param name="definition">An existing conversion definition and its associated data.</param>
        /// <param name="processStyle">Style of process required on completion of the wizard.</param>
        public void EditWithWizard( ConversionDefinition definition, ProcessStyles processStyle )
        {
            ConversionWizard wizard = new ConversionWizard();
            wizard.Definition = definition;
            wizard.ProcessHost = this;
            this.processStyle = processStyle;
            wizard.Init();

            // Restored only on Cancel; any other result keeps whatever the wizard left in Content.
            XmlDocument originalContent = definition.Content;

            DialogResult dr = wizard.ShowWizard();

            if ( dr == DialogResult.Cancel )
            {
                definition.Content = originalContent;
            }

            wizard.Dispose();
        }

        /// <summary>
        /// Process the converion details by the style set in Create/Edit.
        /// </summary>
        /// <param name="definition">The conversion definition to use.</param>
        public void ProcessWithWizard( ConversionDefinition definition )
        {
            ConversionWizard wizard = new ConversionWizard();
            wizard.Definition = definition;
            wizard.ProcessHost = this;
            // Overwrites the style set by Create or Edit: the Option page then skips the Plug-ins
            // and Input pages, and the saved definition is converted as it is.
            this.processStyle = ProcessStyles.PerformProcessOnly;
            wizard.Init();

            wizard.ShowWizard();

            wizard.Dispose();
        }

        /// <summary>
        /// Process the converion details.
        /// </summary>
        /// <param name="definition">The conversion definition to use.</param>
        public void Process( ConversionDefinition definition )
        {
            // Plugins without IOtherToMtiX skip every stage but still receive the final 100%
            // report.
            if ( definition.ConversionPlugin.GetType().GetInterface( "Drarovex.MultiTerm.Plugins.IOtherToMtiX" ) != null )
            {
                IOtherToMtiX plugin = (IOtherToMtiX)definition.ConversionPlugin;
                plugin.ActionProgress += new ActionProgressHandler( this.OnActionProgress );

                // The 0% report is tagged PreProcess explicitly, since currentStage has not been
                // set yet at this point.
                if ( this.progress != null ) this.progress( 0, ProcessStages.PreProcess );
                this.currentStage = ProcessStages.PreProcess;
                // PreProcess is called repeatedly until it returns false; the loop has no body.
                while ( plugin.PreProcess() )
                {
                }

                // Reset so the count reflects only documents written in this run.
                definition.EntryCount = 0;

                this.currentStage = ProcessStages.Process;
                XmlDocument mtiX = null;
                MtiXWriter writer = new MtiXWriter( definition.OutputFileName );

                try
                {
                    // Execute yields one document per call; null ends the stream.
                    while ( ( mtiX = plugin.Execute() ) != null )
                    {
                        // A document element with no child nodes is neither written nor counted.
                        if ( mtiX.DocumentElement.FirstChild != null )
                        {
                            writer.Write( mtiX );
                            ++definition.EntryCount;
                        }
                    }
                }
                catch ( Exception e )
                {
                    // A failure stops reading but is only shown, so the writer is still closed and
                    // post-processing still runs.
                    MessageBox.Show( e.Message, Localization.GetString( "applicationTitle" ) );
                }

                writer.Close();

                this.currentStage = ProcessStages.PostProcess;
                while ( plugin.PostProcess() )
                {
                }
                plugin.ActionProgress -= new ActionProgressHandler( this.OnActionProgress );

                // A null result means no definition file is written.
                XmlDocument termbaseDefinition = plugin.CreateTermbaseDefinition();
                if ( termbaseDefinition != null )
                {
                    // Overwrites any existing file at this path.
                    StreamWriter fileStream = File.CreateText( definition.DefinitionFileName );
                    fileStream.Write( termbaseDefinition.InnerXml );
                    fileStream.Close();
                }
            }

            // Sent even when nothing was converted or a write failed.
            if ( this.progress != null ) this.progress( 100, ProcessStages.PostProcess );
        }

        public ProcessStyles ProcessStyle
        {
            get
            {
                return this.processStyle;
            }
            set
            {
                processStyle = value;
            }
        }

        public event ConversionProgressHandler Progress
        {
            add
            {
                this.progress += value;
            }
            remove
            {
                this.progress -= value;
            }
        }

        #region Private
        /// <summary>
        /// Null while nobody subscribes, hence the null checks before every report.
        /// </summary>
        private ConversionProgressHandler progress = null;
        private PluginCollection plugins = null;
        private ProcessStages currentStage;
        /// <summary>
        /// NoProcess until a wizard method or the setter changes it.
        /// </summary>
        private ProcessStyles processStyle = ProcessStyles.NoProcess;

        /// <summary>
        /// Plugins report only a percentage; the stage comes from currentStage.
        /// </summary>
        private void OnActionProgress( int percentage )
        {
            if ( this.progress != null ) this.progress( percentage, this.currentStage );
        }
        #endregion
    }
}
