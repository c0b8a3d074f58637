using System;
using System.Collections;

namespace Drarovex.MultiTerm.Plugins {

	/// <summary>A collection of initialized plug-ins.</summary>
	/// <remarks>This collection is the base result set of <see cref="Drarovex.MultiTerm.Plugins.PluginManager" />. You can fill this collection only by means of a call to
	/// a <see cref="Drarovex.MultiTerm.Plugins.PluginManager" /> instance and access all items of it with an enumerator
	/// or indexer property.</remarks>
	public class PluginCollection : IEnumerable {
		private ArrayList items;

		internal PluginCollection() {	
			items = new ArrayList();
		}

		/// <summary>
		/// Only PluginManager can add items, so every entry is an IPlugin.
		/// </summary>
		internal void Add(IPlugin plugin) {	
			items.Add(plugin);
		}

		/// <summary>Returns an enumerator that can iterate through all collections items.</summary>
		/// <returns>An <see cref="System.Collections.IEnumerator" /> object which returns the items of the collection
		/// when the MoveNext method is called. 
		/// </returns>
		public IEnumerator GetEnumerator() {	
			return items.GetEnumerator();
		}

		/// <summary>Gets the number of items in collection.</summary>
		public int Count {
			get { return items.Count; }
		}

		/// <summary>Gets the plug-in at the specified index.</summary>
		public IPlugin this[int index] {
			// An index outside 0 to Count-1 throws ArgumentOutOfRangeException from the ArrayList.
			get { return (IPlugin)items[index]; }
		}

		/// <summary>Gets the plug-in with the specified name.</summary>
		/// <remarks>Name is the name of the plug-in in Plug-ins.xml</remarks>
		public IPlugin this[string name] {
			get {
				for(int i=0; i<items.Count; i++) {
					IPlugin plugin = (IPlugin)items[i];
					// The name match is ordinal and case-sensitive, and the first match wins, so a
					// later plug-in with the same name is never returned here.
					if(plugin.Name == name) return plugin;
				}

				// An unknown name yields null rather than an exception, so callers must check the
				// result.
				return null;
			}
		}

		/// <summary>Gets the plug-in with the specified <see cref="System.Guid" />.</summary>
		/// <remarks> A <see cref="System.Guid" /> is a unique ID string that is returned by the plug-in instance.</remarks>
		public IPlugin this[Guid uniqueId] {
			get {
				for(int i=0; i<items.Count; i++) {
					IPlugin plugin = (IPlugin)items[i];
					// The first plug-in reporting this id wins, just as with the name lookup.
					if(plugin.UniqueId == uniqueId) return plugin;
				}

				return null;
			}
		}
	}
}
