/*
 * Round-trips a conversion definition through a file. The session plug-in's settings are saved
 * with it, cleared, and restored by loading the document into a new definition. The new definition
 * also selects the same plug-in instance from the collection.
 */
using System.IO;
using System.Xml;
using Drarovex.MultiTerm.Conversion.Api;
using Drarovex.MultiTerm.Plugins;
using Xunit;

namespace Drarovex.MultiTerm.Tests
{
	public class DataHelperTests
	{
		[Fact]
		public void NestedAndAnonymousEntriesSurviveSaveAndLoad()
		{
			PluginCollection plugins = TestPlugins.Manager()["Drarovex.MultiTerm.Conversion.Api.IConversionPlugin"];
			SessionPlugin plugin = (SessionPlugin)plugins[0];
			plugin.Separator = "\t";
			plugin.Count = 5;
			plugin.Picklist = new[] { "Law", "Medicine" };
			ConversionDefinition definition = new ConversionDefinition();
			definition.ConversionPlugins = plugins;
			definition.ConversionPlugin = plugin;
			definition.InputFileName = "terms.csv";

			string file = Path.GetTempFileName();
			definition.Content.Save(file);
			// Clearing the fields shows that the asserted values come from the loaded file,
			// including the nested picklist whose values are stored without names.
			plugin.Separator = null;
			plugin.Count = 0;
			plugin.Picklist = new string[0];
			XmlDocument document = new XmlDocument();
			document.Load(file);
			ConversionDefinition loaded = new ConversionDefinition();
			loaded.ConversionPlugins = plugins;
			loaded.Content = document;

			Assert.Equal("terms.csv", loaded.InputFileName);
			Assert.Same(plugin, loaded.ConversionPlugin);
			Assert.Equal("\t", plugin.Separator);
			Assert.Equal(5, plugin.Count);
			Assert.Equal(new[] { "Law", "Medicine" }, plugin.Picklist);
		}
	}
}
