using System;
using System.IO;
using System.Reflection;
using System.Collections;

namespace Drarovex.MultiTerm.Plugins {

	/// <summary>Initializes the correct plug-ins.</summary>
	/// <remarks>Locates and opens the plug-in assemblies and creates class instances.
	/// The instances are returned as a collection.</remarks>
	public class PluginManager {
		private ArrayList plugins;

		private string pluginsFolder;
		private string pluginsExtension;
		private string[] filterInterfaceNames;

		public PluginManager() {	
			pluginsExtension = "*.dll";
		}

		/// <summary>Use this method to clean up all references of initialized plug-ins.</summary>
		/// <remarks>Use this method to release resources held by plug-ins or database connections.</remarks>
		public void Dispose() {
			if(plugins != null) {
				for(int i=0; i<plugins.Count; i++) {
					IPlugin instance =(IPlugin)plugins[i];
					instance.Dispose();
				}
			}
		}

		/// <summary>Initializes the plug-ins again.</summary>
		public void Refresh() {	
			// The old instances are dropped without Dispose, so call Dispose first if they hold
			// resources. The next indexer access rescans the folder.
			plugins = null;
			GC.Collect();
		}

		/// <summary>Returns a <see cref="Drarovex.MultiTerm.Plugins.PluginCollection" /> instance with the filter of the interface name.</summary>
		/// <returns>A <see cref="Drarovex.MultiTerm.Plugins.PluginCollection" /> instance which can iterate through all plug-ins that support the specified interface.</returns>
		public PluginCollection this[string interfaceName] {
			get {
				// Loading is lazy. The first access scans the folder, and later accesses reuse the
				// same instances until Refresh clears them.
				if(plugins == null) InitPlugins();
				PluginCollection ret = new PluginCollection();
				for(int i=0; i<plugins.Count; i++) {
					// This only filters the loaded set by interface name, so collections from
					// different calls share the same plug-in objects.
					if(plugins[i].GetType().GetInterface(interfaceName) != null) {
						ret.Add((IPlugin)plugins[i]);
					}
				}
				
				return ret;
			}
		}

		/// <summary>Gets / sets the names of the interfaces that should be located.</summary>
		public string[] FilterInterfaceNames {
			get { return filterInterfaceNames; }
			set { filterInterfaceNames = value; }
		}

		/// <summary>Gets / sets the directory where the plug-ins are located.</summary>
		public string PluginsFolder {
			get { return pluginsFolder; }
			set { pluginsFolder = value; }
		}

		/// <summary>Gets / sets the file-extension of the plug-in files. Default = "*.dll"</summary>
		public string PluginsExtension {
			get { return pluginsExtension; }
			set { pluginsExtension = value; }
		}

		private void InitPlugins() {
			// The extension is a search pattern such as "*.dll", and only the top level of the
			// folder is searched.
			string[] dlls = Directory.GetFiles(pluginsFolder, pluginsExtension);
			plugins = new ArrayList();

			for(int i=0; i<dlls.Length; i++) {
				Assembly asm = null;
				try {
					asm = Assembly.LoadFrom(dlls[i]);
					ReadPluginInfo(asm);
				} catch(Exception) {
					// Files matching the pattern that cannot be loaded as assemblies, or whose types
					// cannot be read, are skipped, and the scan goes on with the next file.
					continue;
				}
			}
		}

		private void ReadPluginInfo(Assembly assembly) {
			Type[] types = assembly.GetTypes();
			
			for(int i=0; i<types.Length; i++) {
				if(CheckFilter(types[i])) {
					// Only concrete types can be created. CreateInstance needs a public
					// parameterless constructor; a type that cannot be created is skipped.
					if(!types[i].IsInterface && !types[i].IsAbstract) {
						try {
							plugins.Add(assembly.CreateInstance(types[i].FullName));
						} catch(Exception) {
						}
					}
				}
			}
		}

		private bool CheckFilter(Type type) {
			// A type passes only if it implements every listed name. An empty array lets every
			// concrete type through, and the array must be set before the first lookup.
			for(int i=0; i<filterInterfaceNames.Length; i++) {
				if(type.GetInterface(filterInterfaceNames[i]) == null) {
					return false;
				}
			}
			
			return true;
		}
		
	}
}
