using System.IO;
using Drarovex.MultiTerm.Conversion.Api;
using Drarovex.MultiTerm.Plugins;
using Drarovex.MultiTerm.Utility;

namespace Drarovex.MultiTerm.Tests
{
	/// <summary>
	/// Plug-ins found by PluginManager in this test assembly, as the program finds them in Plugins.
	/// </summary>
	public static class TestPlugins
	{
		public static PluginManager Manager()
		{
			PluginManager manager = new PluginManager();
			manager.FilterInterfaceNames = new string[] { "Drarovex.MultiTerm.Plugins.IPlugin" };
			manager.PluginsFolder = Path.GetDirectoryName(typeof(TestPlugins).Assembly.Location);
			manager.PluginsExtension = Path.GetFileName(typeof(TestPlugins).Assembly.Location);
			return manager;
		}
	}

	/// <summary>
	/// A plug-in type that PluginManager cannot create: it has no parameterless constructor. It comes
	/// first, before the plug-ins that can be created.
	/// </summary>
	public class BrokenPlugin : OtherPlugin
	{
		public BrokenPlugin(string name) { }
	}

	/// <summary>
	/// A conversion plug-in whose settings hold a value, a number and a nested list of anonymous values.
	/// </summary>
	public class SessionPlugin : IPlugin, IConversionPlugin
	{
		public string Separator;
		public int Count;
		public string[] Picklist = new string[0];
		private ConversionDefinition definition;

		public void Init() { }
		public void Dispose() { }
		public string Name { get { return "Session test"; } }
		public string Description { get { return "Keeps settings in a session."; } }
		public System.Guid UniqueId { get { return new System.Guid("0b2f6a8e-3c41-4d7e-9a55-1f0c2d3e4b5a"); } }
		public ConversionDefinition ConversionDefinition { get { return definition; } set { definition = value; } }
		public string InputFileFilter { get { return "Text|*.txt"; } }
		public string OutputFileFilter { get { return "MtiX|*.xml"; } }

		public void Save(DataHelper dataHelper)
		{
			DataHelper values = new DataHelper();
			foreach (string value in Picklist)
				values.SetProperty(null, value);
			dataHelper.SetProperty("separator", Separator);
			dataHelper.SetProperty("count", Count.ToString());
			dataHelper.SetProperty("picklist", values);
		}

		public void Load(DataHelper dataHelper)
		{
			DataHelper values;
			dataHelper.GetProperty("separator", out Separator);
			dataHelper.GetProperty("count", ref Count);
			dataHelper.GetProperty("picklist", out values);
			System.Collections.ArrayList read = new System.Collections.ArrayList();
			foreach (string key in values)
			{
				string value = null;
				values.GetProperty(key, ref value);
				read.Add(value);
			}
			Picklist = (string[])read.ToArray(typeof(string));
		}
	}

	/// <summary>
	/// A plug-in that is not a conversion plug-in.
	/// </summary>
	public class OtherPlugin : IPlugin
	{
		public void Init() { }
		public void Dispose() { }
		public string Name { get { return "Other"; } }
		public string Description { get { return ""; } }
		public System.Guid UniqueId { get { return System.Guid.Empty; } }
		public void Save(DataHelper dataHelper) { }
		public void Load(DataHelper dataHelper) { }
	}

	/// <summary>
	/// A plug-in from MtiX to another format.
	/// </summary>
	public class ExportPlugin : OtherPlugin, IPlugin, IMtiXToOther
	{
		public new string Name { get { return "Export"; } }
		public void Execute(System.Xml.XmlDocument xmlEntry) { }
	}
}
