/*
 * Acts as the root of the client object model. It creates its Connections, Termbases and
 * PluginManager on first access and returns the same instance after that. It passes itself to
 * Connections and Termbases, so a connection can reach the termbase list through it, for example
 * to refresh it on login.
 */
using System.IO;
using System.Reflection;
using Drarovex.Interop;
using Drarovex.Interop.MtCatalog;
using Drarovex.Interop.MtServerConnector;
using Drarovex.Interop.MtTermbaseDefinition;
using Drarovex.MultiTerm.Plugins;


namespace Drarovex.MultiTerm.Client
{
	public class Application
	{
		private Connections connections;
		private Termbases termbases;
		private PluginManager pluginManager;
		private Assembly mainAssembly;
		internal static string sErrorResourceId = "Drarovex.MultiTerm.Client.Resource.Strings";
		public Application()
		{
			mainAssembly = Assembly.GetExecutingAssembly();
		}

		public Connections Connections 
		{
			get {
				if(connections == null) {
					connections = new Connections(this);
				}
				return connections;
			}
		}

		public Termbases Termbases 
		{
			get {
				if(termbases == null) {
					termbases = new Termbases(this);
				}
				return termbases;
			}
		}

		public PluginManager PluginManager
		{
			get 
			{
				if (pluginManager == null)
				{
					pluginManager = new PluginManager();
					// Plugins are filtered by this single interface name.
					pluginManager.FilterInterfaceNames = new string[] {"Drarovex.MultiTerm.Plugins.IPlugin"};

					// The plugin folder is a directory named Plugins next to the executing
					// assembly's file, so it moves with the installation.
					FileInfo mainAssemblyInfo = new FileInfo(mainAssembly.Location);
					pluginManager.PluginsFolder = Path.Combine(mainAssemblyInfo.DirectoryName, "Plugins");
				}
				return pluginManager;
			}
		}
	}
}
