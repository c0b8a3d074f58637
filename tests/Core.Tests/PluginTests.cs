using Drarovex.MultiTerm.Plugins;
using Xunit;

namespace Drarovex.MultiTerm.Tests
{
	public class PluginTests
	{
		[Fact]
		public void ManagerListsOnlyPluginsWithTheInterface()
		{
			PluginManager manager = TestPlugins.Manager();

			PluginCollection conversion = manager["Drarovex.MultiTerm.Conversion.Api.IConversionPlugin"];
			PluginCollection all = manager["Drarovex.MultiTerm.Plugins.IPlugin"];

			Assert.Equal(1, conversion.Count);
			Assert.IsType<SessionPlugin>(conversion[0]);
			// The Other and Export plug-ins; BrokenPlugin, which cannot be created, is passed over.
			Assert.Equal(3, all.Count);
			Assert.Same(conversion[0], all["Session test"]);
		}
	}
}
