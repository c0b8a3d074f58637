using System;
using Drarovex.MultiTerm.Conversion.Api;
using Drarovex.MultiTerm.Plugins;

namespace Drarovex.MultiTerm.Conversion.Host
{
	/// <summary>
	/// Application main entry point class.
	/// </summary>
	public class AppMain
	{
		// Drarovex.MultiTerm.Conversion.Api main class instance.
		private Main apiMain;

		private PluginManager pluginMgr;

		public AppMain()
		{
			Drarovex.MultiTerm.Client.Application application = new Drarovex.MultiTerm.Client.Application();
			pluginMgr = application.PluginManager;
		}

		/// <summary>
		/// Main application method.
		/// </summary>
		public void Init()
		{
			// Create Api.Main class instance. 
			// Get reference to its implementation first through Plugin Manager.
			apiMain = new Main(pluginMgr["Drarovex.MultiTerm.Conversion.Api.IConversionPlugin"]);

			// Create new with wizard
			apiMain.CreateWithWizard(ProcessStyles.PerformProcess);
		}

		public void Dispose()
		{
			pluginMgr.Dispose();
		}

		/// <summary>
		/// The wizard UI runs on this thread, so the entry point needs a single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main()
		{
			AppMain app = new AppMain();
			app.Init();
			// Runs only after Init returns, so the plug-in system is released once the wizard call
			// finishes.
			app.Dispose();
		}
	}
}
