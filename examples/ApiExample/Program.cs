using System;
using System.Xml;
using Drarovex.MultiTerm.Conversion.Api;
using Drarovex.MultiTerm.Plugins;

namespace ApiExample
{
	/// <summary>
	/// Converts a session file saved by the conversion wizard without any window:
	/// Main.Create on the session document, then Main.Process.
	/// </summary>
	public class Program
	{
		[STAThread]
		static int Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.Error.WriteLine("usage: ApiExample.exe <session file>");
				return 2;
			}

			XmlDocument session = new XmlDocument();
			session.Load(args[0]);

			// The plug-ins are found as the host finds them: in Plugins next to the client assembly.
			PluginManager pluginManager = new Drarovex.MultiTerm.Client.Application().PluginManager;
			Main api = new Main(pluginManager["Drarovex.MultiTerm.Conversion.Api.IConversionPlugin"]);

			ConversionDefinition definition = api.Create(session);
			api.Process(definition);

			Console.WriteLine(definition.EntryCount + " entries converted");
			Console.WriteLine("MtiX file: " + definition.OutputFileName);
			Console.WriteLine("Termbase definition file: " + definition.DefinitionFileName);
			pluginManager.Dispose();
			return 0;
		}
	}
}
