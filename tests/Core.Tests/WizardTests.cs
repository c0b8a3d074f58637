/*
 * Tests the conversion wizard's page list using the test plug-ins. Wizard builds an initialised
 * wizard over the plug-ins that have a given interface. Keys copies page keys in order so that
 * whole sequences can be compared.
 */
using System.Collections.Generic;
using System.Windows.Forms;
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
			ConversionWizard wizard = Wizard("Drarovex.MultiTerm.Conversion.Api.IConversionPlugin");
			WizardPageCollection pages = new WizardPageCollection();
			pages.Add(new WizardPage());
			pages[0].Name = "HeaderPage";
			pages.Add(new WizardPage());
			pages[1].Name = "DefinitionPage";

			wizard.InsertPluginPages(pages);
			string[] inserted = Keys(wizard.Pages);
			// Passing null removes the pages inserted before and leaves the base sequence; Keys
			// has already copied the order from the first call.
			wizard.InsertPluginPages(null);

			Assert.Equal(new[] { "IntroPage", "OptionPage", "PluginsPage", "InputPage", "HeaderPage", "DefinitionPage",
				"SummaryPage", "ProcessPage", "FinishPage" }, inserted);
			Assert.Equal(new[] { "IntroPage", "OptionPage", "PluginsPage", "InputPage", "SummaryPage", "ProcessPage",
				"FinishPage" }, Keys(wizard.Pages));
			wizard.Dispose();
		}

		[Fact]
		public void PluginsPageSelectsAFromMtiXPluginWhenNoOtherIsInstalled()
		{
			ConversionWizard wizard = Wizard("Drarovex.MultiTerm.Plugins.IMtiXToOther");

			// With only the Export plug-in found, the first child of the first tree node is Export
			// and is expected to have image index 2.
			TreeNode node = ((TreeView)wizard.Pages["PluginsPage"].Controls.Find("treeView1", true)[0]).Nodes[0].Nodes[0];
			Assert.Equal("Export", node.Text);
			Assert.Equal(2, node.ImageIndex);
			wizard.Dispose();
		}

		/// <summary>
		/// An initialised wizard with the test plug-ins that have the interface.
		/// </summary>
		private static ConversionWizard Wizard(string interfaceName)
		{
			ConversionDefinition definition = new ConversionDefinition();
			definition.ConversionPlugins = TestPlugins.Manager()[interfaceName];
			ConversionWizard wizard = new ConversionWizard();
			wizard.Definition = definition;
			// A Main over the same plug-ins serves as ProcessHost; Definition and ProcessHost are
			// both set before Init.
			wizard.ProcessHost = new Main(definition.ConversionPlugins);
			wizard.Init();
			return wizard;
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
