using System.Collections.Generic;
using Drarovex.MultiTerm.Conversion.Api;
using Drarovex.MultiTerm.Conversion.Wizard;
using Drarovex.MultiTerm.Wizard;
using Xunit;

namespace Drarovex.MultiTerm.Tests
{
	public class WizardTests
	{
		[Fact]
		public void PluginPagesGoBeforeSummaryAndLeaveAgain()
		{
			ConversionDefinition definition = new ConversionDefinition();
			definition.ConversionPlugins = TestPlugins.Manager()["Drarovex.MultiTerm.Conversion.Api.IConversionPlugin"];
			ConversionWizard wizard = new ConversionWizard();
			wizard.Definition = definition;
			wizard.ProcessHost = new Main(definition.ConversionPlugins);
			wizard.Init();
			WizardPageCollection pages = new WizardPageCollection();
			pages.Add(new WizardPage());
			pages[0].Name = "HeaderPage";
			pages.Add(new WizardPage());
			pages[1].Name = "DefinitionPage";

			wizard.InsertPluginPages(pages);
			string[] inserted = Keys(wizard.Pages);
			wizard.InsertPluginPages(null);

			Assert.Equal(new[] { "IntroPage", "OptionPage", "PluginsPage", "InputPage", "HeaderPage", "DefinitionPage",
				"SummaryPage", "ProcessPage", "FinishPage" }, inserted);
			Assert.Equal(new[] { "IntroPage", "OptionPage", "PluginsPage", "InputPage", "SummaryPage", "ProcessPage",
				"FinishPage" }, Keys(wizard.Pages));
			wizard.Dispose();
		}

		private static string[] Keys(WizardPageCollection pages)
		{
			List<string> keys = new List<string>();
			foreach (WizardPage page in pages)
				keys.Add(page.Key);
			return keys.ToArray();
		}
	}
}
