/*
 * Checks string lookup order once both tables are registered. A key in Core.Tests.Strings wins,
 * other keys fall back to the conversion API's table, and unknown keys give null.
 */
using Drarovex.MultiTerm.Conversion.Api;
using Drarovex.MultiTerm.Utility;
using Xunit;

namespace Drarovex.MultiTerm.Tests
{
	public class LocalizationTests
	{
		[Fact]
		public void OwnTableComesFirstThenTheOthers()
		{
			// Main registers the conversion API's table; this assembly then registers its own.
			new Main(TestPlugins.Manager()["Drarovex.MultiTerm.Conversion.Api.IConversionPlugin"]);
			Localization.InitLocalization("Core.Tests.Strings");

			Assert.Equal("Own title", Localization.GetString("applicationTitle"));
			Assert.Equal("entries converted.", Localization.GetString("entriesConverted"));
			Assert.Null(Localization.GetString("noSuchKey"));
		}
	}
}
