/*
 * Declares what a conversion plug-in exposes: a settable conversion definition and read-only
 * filters for input and output files.
 */
using Drarovex.MultiTerm.Plugins;

namespace Drarovex.MultiTerm.Conversion.Api
{
    /// <summary>
    /// Support conversion functionality.
    /// </summary>
    public interface IConversionPlugin
    {
        ConversionDefinition ConversionDefinition { get; set; }
        
        string InputFileFilter { get; }

        string OutputFileFilter { get; }
    }
}
