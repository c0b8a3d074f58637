namespace Drarovex.MultiTerm.Client
{
    using System;
    using Drarovex.MultiTerm.Client.Utility;
    using Drarovex.MultiTerm.Utility;
    using System.Xml;
    using System.Collections;
    using System.Runtime.InteropServices;

	/// <summary>
	/// Represents a collection termbases.
	/// </summary>
    public class Termbases : IEnumerable
    {
        private ArrayList items;
        private Application app;
        private Search search;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="app">application object</param>
        internal Termbases(Application app)
        {
            this.app = app;
            // The list starts empty and is filled only by Refresh, which rebuilds it from every
            // connected server.
            items = new ArrayList();
        }

		/// <summary>
		/// Creates a local or remote termbase.
		/// </summary>
		/// <param name="connection">connection name</param>
		/// <param name="name">termbase name</param>
		/// <param name="description">termbase description</param>
		/// <param name="definitionFile">definition file used by termbase</param>
		/// <returns>created termbase object</returns>
        public Termbase Create(Connection connection, string name, string description, string definitionFile)
        {
            return Create(connection, name, description, definitionFile, null);
        }

		/// <summary>
		/// Creates a local or remote termbase.
		/// </summary>
		/// <param name="connection">connection name</param>
		/// <param name="name">termbase name</param>
		/// <param name="description">termbase description</param>
		/// <param name="definitionFile">definition file used by termbase</param>
		/// <returns>created termbase object</returns>
		public Termbase Create(Connection connection, string name, string description, string definitionFile, string path)
		{
			if (!CheckInput(connection, path, name))
				return null;
			
			if (!CheckDefinitionFile(definitionFile))
				return null;
			
			XmlDocument	xmlDefinitionFile = new XmlDocument();
			// Load throws if the file is missing or is not well-formed XML.
			xmlDefinitionFile.Load(definitionFile);
			return Create(connection, name, description, xmlDefinitionFile, path);
		}

		/// <summary>
		/// Creates a local or remote termbase.
		/// </summary>
		/// <param name="connection">connection name</param>
		/// <param name="name">termbase name</param>
		/// <param name="description">termbase description</param>
		/// <param name="xmlDefinition">xml document representation of termbase definition file</param>
		/// <returns>created termbase object</returns>
        public Termbase Create(Connection connection, string name, string description, XmlDocument xmlDefinition)
        {
            return Create(connection, name, description, xmlDefinition, null);
        }

		/// <summary>
		/// Creates a local or remote termbase.
		/// </summary>
		/// <param name="connection">connection name</param>
		/// <param name="name">termbase name</param>
		/// <param name="description">termbase description</param>
		/// <param name="xmlDefinition">xml document representation of termbase definition file</param>
		/// <returns>created termbase object</returns>
		public Termbase Create(Connection connection, string name, string description, XmlDocument xmlDefinition, string path)
		{
			// A document with no root element yields null. This check must come before
			// ManageHeader, which appends under the root.
			if (xmlDefinition.DocumentElement == null)
				return null;
			// The header's name and description are overwritten with the arguments so the stored
			// definition matches the created termbase.
			ManageHeader(xmlDefinition, "name", name);
			ManageHeader(xmlDefinition, "description", description);
			return CreateTermbase(connection, xmlDefinition, name, description, path);
		}

		/// <summary>
		/// Creates a local or remote termbase using termbase wizard.
		/// </summary>
		/// <param name="connection">connection name</param>
		/// <returns></returns>
        public Termbase CreateWithWizard(Connection connection)
        {
            // Checked before any dialog so the user is not asked for a folder on a connection that
            // is down.
            if (connection.IsConnected == false)
                throw new Exception(General.GetStringFromResource(Application.sErrorResourceId, "ErrorTermbasesNotConnected"));

            
            string							path;
            Drarovex.MultiTerm.Client.Utility.OpenFolderDialog	folderDialog = new Drarovex.MultiTerm.Client.Utility.OpenFolderDialog();
            // The folder is chosen before the wizard runs. Cancelling it returns null without
            // showing the wizard.
            if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                path = folderDialog.FolderPath;
            else
                return null;

            Drarovex.Interop.MtTermbaseDefinition.IMtCommonAccess	commonAccess; 
            commonAccess = new Drarovex.Interop.MtTermbaseDefinition.MtTermBaseDefinitionClass();
            commonAccess.ShowWizard();
            string name = commonAccess.GetDefinitionName();
            string definition = commonAccess.GetObject();
            string description = commonAccess.GetDescription();
            XmlDocument xmlDefinition = new XmlDocument();
            xmlDefinition.LoadXml(definition);
			ManageHeader(xmlDefinition, "name", name);
			ManageHeader(xmlDefinition, "description", description);
			return CreateTermbase(connection, xmlDefinition, name, description, path);
        }


		/// <summary>
		/// Refresh termbase collection.
		/// </summary>
        public void Refresh()
        {
            InitTermbases();
        }

		/// <summary>
		/// Attaches a local termbase.
		/// </summary>
		/// <param name="path">termbase path</param>
		/// <param name="name">termbase name</param>
		/// <param name="description">termbase description</param>
		/// <returns>Termbase object</returns>
		public Termbase Attach(string path, string name, string description)
		{
			if ((path == null) || (path == ""))
				throw new Exception(General.GetStringFromResource(Application.sErrorResourceId, "ErrorTermbasesIllegalParams"));
			if ((name == null) || (name == ""))
				throw new Exception(General.GetStringFromResource(Application.sErrorResourceId, "ErrorTermbasesIllegalParams"));
			// Same limits as creation: name up to 50 characters, description up to 300.
			if (name.Length > 50 || description.Length > 300)
				throw new Exception(General.GetStringFromResource(Application.sErrorResourceId, "ErrorTermbasesIllegalParamLength"));
			// Attaching always goes through the first connection.
			app.Connections[0].ServerConnector.AttachJetTermbase(path, name, description);
			Refresh();
			return 
			this["tb://"+app.Connections[0].Location+"/"+name];
		}


		/// <summary>
		/// Detaches a local termbase.
		/// </summary>
		/// <param name="termbase">termbase object</param>
		/// <param name="destinationPath">destination path</param>
		public void Detach(Termbase termbase, string destinationPath)
		{
			if (termbase == null)
				throw new Exception(General.GetStringFromResource(Application.sErrorResourceId, "ErrorTermbasesIllegalParams"));
			// Only termbases on a local connection can be detached.
			if (termbase.Connection.IsRemote)
				throw new Exception(General.GetStringFromResource(Application.sErrorResourceId, "ErrorTermbasesRemoteTermbase"));
			// Enforces Super privilege and requires destinationPath, since the connection is local
			// here.
			if (CheckInput(termbase.Connection, destinationPath, termbase.Information.Name) == false)
				return;
			termbase.Connection.ServerConnector.DetachJetTermbase(termbase.Information.Name, destinationPath);
			Refresh();
		}

		/// <summary>
		/// Deletes by name on the termbase's own connection, then rebuilds the list, so the passed
		/// object is no longer listed.
		/// </summary>
		public void Delete(Termbase termbase)
		{
			if (termbase == null)
				throw new Exception(General.GetStringFromResource(Application.sErrorResourceId, "ErrorTermbasesIllegalParams"));
			termbase.Connection.ServerConnector.Delete(termbase.Information.Name);
			Refresh();
		}

		/// <summary>
		/// Returns an enumerator that supports simple iteration over a collection
		/// </summary>
		/// <returns>enumerator of CURRENT Termbases object</returns>
		public IEnumerator GetEnumerator()
		{

			return items.GetEnumerator();
		}


		/// <summary>
		/// Returns the number of termbases available (connected).
		/// </summary>
		public int Count
		{
			get
			{
				return items.Count;
			}
		}

		/// <summary>
		/// Getting a Termbase by its index. The index is zero-based.
		/// </summary>
        public Termbase this[int index]
        {
            get
            {
                return (Termbase)items[index];
            }
        }
		
		/// <summary>
		/// Getting a Termbase by its fully qualified name.
		/// </summary>
        public Termbase this[string fullName]
        {
            get
            {
                // Matching ignores surrounding whitespace and letter case. An unknown name throws
                // instead of returning null.
                fullName = fullName.Trim();
                foreach (Termbase tb in items)
                {
                    if (tb.Information.FullName.ToUpper() == fullName.ToUpper())
                    {
                        return tb;
                    }
                }
                throw  (new Exception("Invalid termbase name."));
            }
        }

		/// <summary>
		/// Retrieves a search object that is used for carrying out termbase searches.
		/// </summary>
        public Search Search
        {
            get
            {
                // Created once on first use and reused for the lifetime of this collection.
                if (search == null)
                {
                    search = new Search(this);
                }
                return search;
            }
        }

        internal Termbase[] Items
        {
            get
            {
                // Returns a new array, so changes to it do not alter the collection.
                return (Termbase[])items.ToArray(System.Type.GetType("Drarovex.MultiTerm.Client.Termbase"));
            }
        }


        private void InitTermbases()
        {
            XmlDocument xmlTermbases = new XmlDocument();
            // Cleared first so repeated refreshes do not duplicate entries. Disconnected
            // connections contribute nothing.
            items.Clear();
            for (int i = 0; i < app.Connections.Count; i++)
            {
                Connection conn = app.Connections[i];
                if (conn.IsConnected)
                {
                    // The same document is reused; LoadXml replaces its contents for each
                    // connection.
                    xmlTermbases.LoadXml(conn.ServerConnector.Termbases);
                    AddTermbasesToList(conn, xmlTermbases.DocumentElement);
                }
            }
        }

        private void AddTermbasesToList(Connection conn, XmlElement xmlParent)
        {
            // Each "tb/name" element under the root becomes one Termbase bound to this connection.
            XmlNodeList nodes = xmlParent.SelectNodes("tb/name");
            for (int i = 0; i < nodes.Count; i++)
            {
                items.Add(new Termbase(nodes[i].InnerText, conn));
            }
        }
 
		internal static void GetDefinitionFromObject(XmlDocument xmlObject, out string result)
		{
			// Only the nested "Schema/Schema" element is passed to the server. A definition
			// without it (the conversion wizard's .xdt has an empty Schema) is passed whole.
			XmlNode schema = xmlObject.DocumentElement.SelectSingleNode("Schema/Schema");
			result = (schema != null ? schema : xmlObject.DocumentElement).OuterXml;
		}

		/// <summary>
		/// Throws when the connection is down, the user lacks Super privilege, a local connection
		/// has no path, or the name is empty or over 50 characters.
		/// </summary>
		bool CheckInput(Connection connection, string path, string name)
		{
			if (connection.IsConnected == false)
				throw new Exception(General.GetStringFromResource(Application.sErrorResourceId, "ErrorTermbasesNotConnected"));
			if (connection.UserPriviledge != UserPriviledges.Super)
				throw new Exception(General.GetStringFromResource(Application.sErrorResourceId, "ErrorTermbasesNotSuperUser"));

			// A path is required only for local connections.
			if (!connection.IsRemote)
				if ((path == null) || (path == ""))
					throw new Exception(General.GetStringFromResource(Application.sErrorResourceId, "ErrorTermbasesIllegalParams"));
				
			if ((name == null) || (name == ""))
				throw new Exception(General.GetStringFromResource(Application.sErrorResourceId, "ErrorTermbasesIllegalParams"));
			if (name.Length > 50)
				throw new Exception(General.GetStringFromResource(Application.sErrorResourceId, "ErrorTermbasesIllegalParamLength"));

			return true;
		}

		bool CheckDefinitionFile(string definitionFile)
		{
			if ((definitionFile == null) || (definitionFile == ""))
				throw new Exception(General.GetStringFromResource(Application.sErrorResourceId, "ErrorTermbasesIllegalParams"));

			return true;
		}


		void ManageHeader(XmlDocument xmlParent, string nodeName, string nodeValue)
		{
			// Looks only among direct children of the root. A missing element is appended there;
			// an existing one is overwritten.
			XmlElement	node = xmlParent.DocumentElement[nodeName];
			if (node == null)
			{
				node = xmlParent.CreateElement(nodeName);
				node.InnerText = nodeValue;
				xmlParent.DocumentElement.AppendChild(node);
			}
			else
				node.InnerText = nodeValue;
		}


		Termbase CreateTermbase(Connection connection, XmlDocument xmlObject, string name, string description, string path)
		{
			string definition = null;
			// The description limit is checked here so every creation path enforces it, the wizard
			// included.
			if (description.Length > 300)
				throw new Exception(General.GetStringFromResource(Application.sErrorResourceId, "ErrorTermbasesIllegalParamLength"));
			GetDefinitionFromObject(xmlObject, out definition);
			Drarovex.Interop.MtServerConnector.ITermbaseConnector termbaseConnector = null;
			try
			{
				termbaseConnector = connection.ServerConnector.Create(name, description, path, definition);
			}
			catch (COMException ce)
			{
				throw new TermbaseException(ce, name, description, path, xmlObject);   
			}

			if (termbaseConnector == null)
				throw new Exception(General.GetStringFromResource(Application.sErrorResourceId, "ErrorTermbasesCreation"));
			// After creation, the whole definition is stored in the catalog as the termbase
			// definition and again as a system input model named "Default".
			Drarovex.Interop.MtServerConnector.ICatalogServerConnector catalog = termbaseConnector.GetCatalog();
			int connectedUser = termbaseConnector.ConnectedUser;
			catalog.PutObjectXMLRepresentation(connectedUser, (int)TermbaseObjectTypes.TermbaseDefinition, xmlObject.OuterXml);
			catalog.AddSystemObject("Default", xmlObject.OuterXml, (int)TermbaseObjectTypes.InputModel);
			// This instance keeps the new connector. Refresh builds separate Termbase objects for
			// the list, so the returned one is not an element of it.
			Termbase created = new Termbase(name, connection, termbaseConnector);
			Refresh();
			return created;
		}
    }

}
