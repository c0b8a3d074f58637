/*
 * Holds the settings of one conversion run: the file names, the chosen conversion plugin, the
 * plugins it can be chosen from, the session flags and an entry count. The Content property turns
 * the settings into an XmlDocument through DataHelper and back. Reading it writes the four file
 * names and the plugin's GUID, then lets the plugin add its own data. Assigning it reads those
 * back, looks the GUID up in ConversionPlugins, lets that plugin load and makes it the current
 * plugin. So ConversionPlugins must be set before Content is assigned, and a plugin before Content
 * is read. The session fields and EntryCount are not stored in Content.
 */
using System;
using System.Xml;
using Drarovex.MultiTerm.Utility;
using Drarovex.MultiTerm.Plugins;

namespace Drarovex.MultiTerm.Conversion.Api
{
	public class ConversionDefinition
	{
		#region Variables

		private string inputFileName;
		private string outputFileName;
		private string definitionFileName;
		private string logFileName;
		/// <summary>
		/// The selected plugin. Its setter hands the plugin a reference back to this definition.
		/// </summary>
		private IConversionPlugin conversionPlugin;	
		/// <summary>
		/// Lookup table that Load uses to turn the stored GUID back into a plugin instance.
		/// </summary>
		private PluginCollection conversionPlugins;

		private string sessionFileName;
		private bool loadFromSession;
		private bool saveSession;

		/// <summary>
		/// Not part of Content. FinishPage writes it to the log.
		/// </summary>
		public int EntryCount;

		#endregion

		#region Publics

		public ConversionDefinition()
		{
		}

		public void Dispose()
		{
		}

		/// <summary>
		/// Each read builds a fresh document from the current state. Each write overwrites the file
		/// names and replaces the plugin.
		/// </summary>
		public XmlDocument Content
		{
			get
			{
				DataHelper dataHelper = new DataHelper();
				Save(dataHelper);
				return dataHelper.Content;
			}
			set
			{
				DataHelper dataHelper = new DataHelper();
				dataHelper.Content = value;
				Load(dataHelper);
			}
		}

		public string InputFileName
		{
			get
			{
				return inputFileName;
			}
			set
			{
				inputFileName = value;
			}
		}

		public string OutputFileName
		{
			get
			{
				return outputFileName;
			}
			set
			{
				outputFileName = value;
			}
		}		

		public string DefinitionFileName
		{
			get
			{
				return definitionFileName;
			}
			set
			{
				definitionFileName = value;
			}
		}

		public string LogFileName
		{
			get
			{
				return logFileName;
			}
			set
			{
				logFileName = value;
			}
		}
	
		public IConversionPlugin ConversionPlugin
		{
			get
			{
				return conversionPlugin;
			}
			set
			{
				conversionPlugin = value;
				// Gives the plugin access to these settings. Assigning null throws here, because
				// the back-reference is set on the new value.
				conversionPlugin.ConversionDefinition = this;
			}
		}

		public PluginCollection ConversionPlugins
		{
			get
			{
				return conversionPlugins;
			}
			set
			{
				conversionPlugins = value;
			}
		}

		public string SessionFileName
		{
			get
			{
				return sessionFileName;
			}
			set
			{
				sessionFileName = value;
			}
		}

		public bool LoadFromSession
		{
			get
			{
				return loadFromSession;
			}
			set
			{
				loadFromSession = value;
			}
		}

		public bool SaveSession
		{
			get
			{
				return saveSession;
			}
			set
			{
				saveSession = value;
			}
		}

		#endregion
		
		#region Privates

		private void Save(DataHelper dataHelper)
		{			
			dataHelper.SetProperty("inputFileName", inputFileName);
			dataHelper.SetProperty("outputFileName", outputFileName);
			dataHelper.SetProperty("definitionFileName", definitionFileName);
			dataHelper.SetProperty("logFileName", logFileName);

			// The conversion plugin must also implement IPlugin, or this cast throws
			// InvalidCastException.
			IPlugin plugin = (IPlugin)conversionPlugin;
			dataHelper.SetProperty("conversionPlugin", plugin.UniqueId.ToString());
			// The plugin writes into the same DataHelper after the core properties, so one
			// document holds both.
			plugin.Save(dataHelper);
		}

		private void Load(DataHelper dataHelper)
		{						
			dataHelper.GetProperty("inputFileName", ref inputFileName);
			dataHelper.GetProperty("outputFileName", ref outputFileName);
			dataHelper.GetProperty("definitionFileName", ref definitionFileName);
			dataHelper.GetProperty("logFileName", ref logFileName);

			string guid = null;
			dataHelper.GetProperty("conversionPlugin", ref guid);
			// If the property is absent and guid stays null, the Guid constructor throws.
			Guid conversionPluginID = new Guid(guid);
			IPlugin plugin = conversionPlugins[conversionPluginID];
			// The plugin loads its settings before it is assigned, so they are in place when the
			// setter links it to this definition. If the plugin is not an IConversionPlugin, "as"
			// yields null and the setter throws.
			plugin.Load(dataHelper);
			ConversionPlugin = plugin as IConversionPlugin;
		}

		#endregion
	}
}
