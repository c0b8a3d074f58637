using System;
using System.Xml;
using Drarovex.Interop.MtServerConnector;
using Drarovex.Interop.MtCatalog;
using Drarovex.Interop.MtTermbaseDefinition;
using Drarovex.MultiTerm.Utility;


namespace Drarovex.MultiTerm.Client
{

	/// <summary>
	/// Summary description for Termbase.
	/// </summary>
	public class Termbase
	{
		private TermbaseInformation termbaseInfo;
		private ITermbaseConnector termbaseConnector;
		private Connection connection;
		private TermbaseIndex sourceIndex;
		private TermbaseIndex targetIndex;
		private TermbaseDefinition definition;
		private TermbaseObject activeFilter;
		private Search search;
		private Browse browse;
		private Entries entries;
		private TermbaseObjects filterDefinitions;
		private TermbaseObjects inputModelDefinitions;
		private TermbaseObjects importDefinitions;
		private TermbaseObjects exportDefinitions;
		private TermbaseObjects layoutDefinitions;
		private	EntryClass defaultEntryClass;
		private ICatalogServerConnector catalogServerConnector;
		private ICatalog catalogConnector;
		private bool activated;

		/// <summary>
		/// Construction does no server work; the connection is opened on first use by Activate.
		/// </summary>
		internal Termbase(string name, Connection connection)
		{
			Init(name, connection,null);
		}

		internal Termbase(string name, Connection connection, ITermbaseConnector termbaseConnector)
		{
			Init(name, connection, termbaseConnector);
		}

		// Methods

		/// <summary>
		/// Performs a reorgnisation of the termbase
		/// </summary>
		public void Reorganise()
		{
			TermbaseConnector.Reorganize();
		}

		/// <summary>
		/// Performs an Import of the termbase using the import definition passed in as a parameter
		/// </summary>
		/// <param name="importDefinition">The import definition to be used</param>
		public void Import(TermbaseObject importDefinition)
		{
			Process(TermbaseObjectTypes.Import, importDefinition);
		}

		/// <summary>
		/// Performs an Export of the termbase using the export definition passed in as a parameter
		/// </summary>
		/// <param name="exportDefinition">The export definition to be used</param>
		public void Export(TermbaseObject exportDefinition)
		{
			Process(TermbaseObjectTypes.Export, exportDefinition);
		}
		/// <summary>
		/// Refreshes termbase internal collections
		/// </summary>
		public void Refresh()
		{
			importDefinitions.Refresh();
			exportDefinitions.Refresh();
			inputModelDefinitions.Refresh();
			layoutDefinitions.Refresh();
			filterDefinitions.Refresh();
			GC.Collect();
			// Refresh also drops the active filter, so callers must set it again.
			activeFilter = null;
		}

		/// <summary>
		/// Returns the default entry of an Input Model definition
		/// </summary>
		/// <param name="inputModelDefinition">The Input Model definition </param>
		public XmlDocument GetDefaultEntry(TermbaseObject inputModelDefinition)
		{
			XmlDocument entry = new XmlDocument();
			entry.XmlResolver = null;
			XmlDocument xmlIMContent = inputModelDefinition.Content;
			// The input model must hold an EmptyEntry element with at least one child, whose first
			// child becomes the new document root. Otherwise NullReferenceException is thrown.
			entry.LoadXml(xmlIMContent.DocumentElement.SelectSingleNode("EmptyEntry").FirstChild.OuterXml);
			return entry;

		}

		// Properties
		/// <summary>
		/// The collection of entries which belong to this termbase
		/// </summary>
		public Entries Entries	{ get { return entries; } }

		public TermbaseDefinition Definition 
		{ 
			get 
			{ 
				Activate();
				return definition; 
			}
		}

		/// <summary>
		/// Search and Browse are created once per termbase and reused, so their settings and paging
		/// cursor persist between calls.
		/// </summary>
		public Search Search { get { if (search == null) search = new Search(this); return search; } }

		public Browse Browse { get { if (browse == null) browse = new Browse(this); return browse; } }

		public TermbaseInformation Information { get { return termbaseInfo; } }

		public TermbaseObjects FilterDefinitions { get { return filterDefinitions; } }

		public TermbaseObjects InputModelDefinitions { get { return inputModelDefinitions; } }

		public TermbaseObjects ImportDefinitions { get { return importDefinitions; } }

		public TermbaseObjects ExportDefinitions { get { return exportDefinitions; } }

		public TermbaseObjects LayoutDefinitions { get { return layoutDefinitions; } }

		public TermbaseObject ActiveFilter  { get {	return activeFilter; } set { activeFilter = value; } }


		/// <summary>
		/// Activate assigns the default class only when the server names one. Otherwise it keeps
		/// the earlier value, null unless set.
		/// </summary>
		public EntryClass DefaultEntryClass 
		{ 
			get
			{ 
				Activate();
				return defaultEntryClass;
			} 
			set	
			{
				defaultEntryClass = value;
			}
		}

		/// <summary>
		/// The setters do not activate, and Activate assigns both indexes. Set them only after the
		/// termbase is active, or the value is replaced.
		/// </summary>
		public TermbaseIndex SourceIndex 
		{ 
			get 
			{
				Activate();
				return sourceIndex;
			} 
			set
			{
				sourceIndex = value;
			}
		}
		public TermbaseIndex TargetIndex 
		{ 
			get 
			{ 
				Activate();
				return targetIndex;
			} 
			set
			{
				targetIndex = value;
			}
		}

		public Connection Connection { get { return connection; } }

		/// <summary>
		/// Activates first, since the connector is obtained only there.
		/// </summary>
		public bool IsReadOnly { get { Activate();  return (termbaseConnector.IsReadOnly()); } }



		// Privates


		internal ITermbaseConnector TermbaseConnector { get { Activate(); return termbaseConnector; } }

		internal ICatalog CatalogConnector
		{
			get
			{
				// Built once from the activated connector and reused for the life of this
				// termbase.
				if (catalogConnector == null)
				{ 
					ITermbaseConnector termbaseConnector = TermbaseConnector;
					catalogConnector = new Drarovex.Interop.MtCatalog.MTCatalogClass();
					catalogConnector.Init(termbaseConnector);
				}
				return catalogConnector;
			}
		}

		internal ICatalogServerConnector CatalogServerConnector
		{ 
			get 
			{
				if (catalogServerConnector == null)
				{
					ITermbaseConnector termbaseConnector = TermbaseConnector;
					catalogServerConnector = termbaseConnector.GetCatalog();
				}
				return catalogServerConnector;
			}
		}


		private void Activate()
		{
			if (activated)
				return;

			// Activate the termbase
			int encoding = 0;
			// activated is set before the definition is built. Code that reads Termbase properties
			// while the definition is built therefore returns at once from Activate instead of
			// reconnecting. If Connect or the definition throws, the next access retries.
			termbaseConnector = connection.ServerConnector.Connect(termbaseInfo.Name, ref encoding);
			activated = true;
		
			try
			{
				definition = new TermbaseDefinition(this);

				int entryClassIndex = 0;
				string defaultEntryClassName = termbaseConnector.GetDefaultEntryClass(ref entryClassIndex);
				// A non-empty name means entryClassIndex indexes a real entry class.
				if (defaultEntryClassName != "")
					defaultEntryClass = definition.EntryClasses[entryClassIndex];

				sourceIndex = definition.Indexes[0];
				// Indexes must hold at least one entry. The target is the second index when there are
				// two or more, else the same as the source.
				targetIndex = definition.Indexes[definition.Indexes.Count > 1 ? 1 : 0];
			}
			catch
			{
				activated = false;
				throw;
			}
		}

		private void Init(string name, Connection connection, ITermbaseConnector termbaseConnector)
		{
			termbaseInfo = new TermbaseInformation(this, name);
			this.termbaseConnector = termbaseConnector;
			this.connection = connection;
			activeFilter = null;

			entries = new Entries(this);
			filterDefinitions = new TermbaseObjects(this, TermbaseObjectTypes.Filter);
			inputModelDefinitions = new TermbaseObjects(this, TermbaseObjectTypes.InputModel );
			importDefinitions = new TermbaseObjects(this, TermbaseObjectTypes.Import);
			exportDefinitions = new TermbaseObjects(this, TermbaseObjectTypes.Export);
			layoutDefinitions = new TermbaseObjects(this, TermbaseObjectTypes.Layout);
			definition = null;
			activated = false;
		}

		private void Process(TermbaseObjectTypes objectType, TermbaseObject termbaseObject)
		{
			// Check that the object type is the same as the process type
			if (!termbaseObject.CheckObjectType(objectType))
				throw new Exception(General.GetStringFromResource(Application.sErrorResourceId, "ErrorEntryApplyObject"));

			IMtCommonAccess processor = TermbaseObjects.CreateTermbaseObject(objectType);
			processor.Init(TermbaseConnector, et_Processing.et_Processing_Execution);
			processor.InitObject(termbaseObject.Content.InnerXml);
			processor.ShowWizard();
		}

	}
}
