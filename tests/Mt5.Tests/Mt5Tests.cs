using System;
using System.IO;
using System.Xml;
using Drarovex.MultiTerm.Conversion.Api;
using Drarovex.MultiTerm.Conversion.Plugins.Mt5;
using Drarovex.MultiTerm.Wizard;
using Xunit;

namespace Drarovex.MultiTerm.Tests
{
	public class Mt5Tests
	{
		const string Export =
@"<fontGrp>
<font type=""English"">Arial</font>
<font type=""German"">Arial</font>
</fontGrp>
<fieldGrp>
<textField>Definition</textField>
<attrField>Subject</attrField>
<picklist>Law</picklist>
<picklist>Medicine</picklist>
<attrField>Created by</attrField>
<picklist>CrU</picklist>
</fieldGrp>
<conceptEntry>
<transacGrp>
<date>24.12.1999 - 10:30:00</date>
<transac type=""origination"">ALICE</transac>
</transacGrp>
<transacGrp>
<date>05.01.2000 - 08:15:00</date>
<transac type=""modification"">BOB</transac>
</transacGrp>
<system type=""entryClass"">1</system>
<descrip type=""Graphic""></descrip>
<concept>1</concept>
<descrip type=""Definition"">a building</descrip>
<descrip type=""Subject"">Law</descrip>
<language type=""English"">
<term>house</term>
<descrip type=""Created by"">CAROL</descrip>
</languageGrp>
<language type=""German"">
<term>Haus</term>
</languageGrp>
</conceptEntry>
<conceptEntry>
<transacGrp>
<date>01.02.2001 - 09:00:00</date>
<transac type=""origination"">ALICE</transac>
</transacGrp>
<transacGrp>
<date>02.02.2001 - 10:00:00</date>
<transac type=""modification"">ALICE</transac>
</transacGrp>
<system type=""entryClass"">1</system>
<descrip type=""Graphic""></descrip>
<concept>2</concept>
<descrip type=""Definition"">a remedy</descrip>
<descrip type=""Subject"">Medicine</descrip>
<language type=""English"">
<term>drug</term>
</languageGrp>
<language type=""German"">
<term>Arznei</term>
</languageGrp>
</conceptEntry>
";

		/// <summary>
		/// The wizard's steps from the Input page on: the plug-in's pages are added to a controller,
		/// Init reads the export through the converter tool, the Header page picks the locales.
		/// </summary>
		static Mt5ToMtiX Start(string export, bool manual)
		{
			string dir = Path.Combine(Path.GetTempPath(), "mt5-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			ConversionDefinition definition = new ConversionDefinition();
			definition.InputFileName = Path.Combine(dir, "export.txt");
			definition.OutputFileName = Path.Combine(dir, "out.xml");
			definition.DefinitionFileName = Path.Combine(dir, "out.xdt");
			File.WriteAllText(definition.InputFileName, export);
			Mt5ToMtiX plugin = new Mt5ToMtiX();
			definition.ConversionPlugin = plugin;
			WizardController controller = new WizardController();
			foreach (WizardPage page in plugin.Pages)
			{
				page.WizardController = controller;
				page.Init();
				controller.Pages.Add(page);
			}
			plugin.Init();
			plugin.Definition.Manual = manual;
			plugin.Pages["HeaderPluginPage"].OnShow();
			Assert.True(plugin.Pages["HeaderPluginPage"].OnNext());
			return plugin;
		}

		/// <summary>As Main.Process: PreProcess, Execute until null, PostProcess, definition.</summary>
		static XmlDocument[] Process(Mt5ToMtiX plugin, out XmlDocument termbaseDefinition)
		{
			while (plugin.PreProcess()) { }
			System.Collections.ArrayList entries = new System.Collections.ArrayList();
			XmlDocument entry;
			while ((entry = plugin.Execute()) != null) entries.Add(entry);
			while (plugin.PostProcess()) { }
			termbaseDefinition = plugin.CreateTermbaseDefinition();
			plugin.Dispose();
			return (XmlDocument[])entries.ToArray(typeof(XmlDocument));
		}

		[Fact]
		public void MassModeWritesTheEntriesAsRead()
		{
			XmlDocument xdt;
			XmlDocument[] entries = Process(Start(Export, false), out xdt);
			foreach (XmlDocument e in entries) Console.WriteLine(e.OuterXml);
			Console.WriteLine(xdt.OuterXml);
		}
	}
}
