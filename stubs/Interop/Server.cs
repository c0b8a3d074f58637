// Stand-in for the terminology server's COM interop (Drarovex.Interop.*), which cannot be had
// here: the server connection (login, users, the termbase list and termbase creation). The local
// and the remote connection are both served by this stand-in on this machine, from the data that
// Store.cs names; the remote server's name is the client's own registry value and only names it.

using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

namespace Drarovex.Interop.MtServerConnector
{
	public interface IServerConnector
	{
		/// <summary>0 selects the remote server, 1 the local one.</summary>
		void ConnectServer(int location);
		mtPriviledge LogIn(string user, string password, bool flag);
		void LogOut();
		void SetPassword(string oldPassword, string newPassword);
		/// <summary>root/tb/name for each termbase the user can see.</summary>
		string Termbases { get; }
		/// <summary>schema is the definition's Schema/Schema element.</summary>
		ITermbaseConnector Create(string name, string description, string path, string schema);
		ITermbaseConnector Connect(string name, ref int encoding);
		void AttachJetTermbase(string path, string name, string description);
		void DetachJetTermbase(string name, string destinationPath);
		void Delete(string name);
	}

	public class MtServerConnectorClass : IServerConnector
	{
		private bool serverConnected;
		private XmlElement user;

		public void ConnectServer(int location)
		{
			serverConnected = true;
		}

		/// <summary>
		/// An unknown user or a wrong password answers mtUnauthorized.
		/// </summary>
		public mtPriviledge LogIn(string user, string password, bool flag)
		{
			if (!serverConnected)
				throw new COMException("Not connected to a server.");
			this.user = FindUser(TermbaseStore.Users(), user);
			if (this.user == null || this.user.GetAttribute("password") != password)
			{
				this.user = null;
				return mtPriviledge.mtUnauthorized;
			}
			return Priviledge;
		}

		public void LogOut()
		{
			user = null;
		}

		public void SetPassword(string oldPassword, string newPassword)
		{
			CheckLoggedIn();
			XmlDocument users = TermbaseStore.Users();
			XmlElement stored = FindUser(users, user.GetAttribute("name"));
			if (stored.GetAttribute("password") != oldPassword)
				throw new COMException("The old password is wrong.");
			stored.SetAttribute("password", newPassword);
			TermbaseStore.SaveUsers(users);
			user = stored;
		}

		public string Termbases
		{
			get
			{
				CheckLoggedIn();
				XmlDocument list = new XmlDocument();
				list.LoadXml("<termbases/>");
				foreach (string name in TermbaseStore.Names())
				{
					XmlElement tb = list.CreateElement("tb");
					tb.AppendChild(list.CreateElement("name")).InnerText = name;
					list.DocumentElement.AppendChild(tb);
				}
				return list.OuterXml;
			}
		}

		/// <summary>
		/// Stores a new termbase with its schema; the client then puts the whole definition into
		/// its catalog.
		/// </summary>
		public ITermbaseConnector Create(string name, string description, string path, string schema)
		{
			CheckSuper();
			if (TermbaseStore.Load(name) != null)
				throw new COMException("A termbase named '" + name + "' already exists.");
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<termbase><schema/><definition/><entryClasses default=\"1\"><entryClass id=\"1\" name=\"Default\"/></entryClasses>"
				+ "<entries next=\"1\"/><objects next=\"1\"/></termbase>");
			doc.DocumentElement.SetAttribute("name", name);
			doc.DocumentElement.SetAttribute("description", description);
			doc.DocumentElement.SetAttribute("path", path == null ? "" : path);
			doc.DocumentElement.SetAttribute("created", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
			doc.DocumentElement["schema"].InnerText = schema;
			TermbaseStore.Save(doc);
			int encoding = 0;
			return Connect(name, ref encoding);
		}

		public ITermbaseConnector Connect(string name, ref int encoding)
		{
			CheckLoggedIn();
			Load(name);
			return new TermbaseConnectorClass(name, int.Parse(user.GetAttribute("id")), user.GetAttribute("name"), Priviledge);
		}

		/// <summary>
		/// path is a termbase file written by DetachJetTermbase, or the folder holding it.
		/// </summary>
		public void AttachJetTermbase(string path, string name, string description)
		{
			CheckSuper();
			if (Directory.Exists(path))
			{
				string[] files = Directory.GetFiles(path, "*.tb.xml");
				path = files.Length == 1 ? files[0] : path;
			}
			if (!File.Exists(path))
				throw new COMException("There is no termbase at '" + path + "'.");
			if (TermbaseStore.Load(name) != null)
				throw new COMException("A termbase named '" + name + "' already exists.");
			XmlDocument doc = new XmlDocument();
			doc.Load(path);
			doc.DocumentElement.SetAttribute("name", name);
			doc.DocumentElement.SetAttribute("description", description);
			doc.DocumentElement.SetAttribute("path", Path.GetDirectoryName(Path.GetFullPath(path)));
			TermbaseStore.Save(doc);
		}

		/// <summary>
		/// Moves the termbase's file into destinationPath and drops it from the server's list.
		/// </summary>
		public void DetachJetTermbase(string name, string destinationPath)
		{
			CheckSuper();
			XmlDocument doc = Load(name);
			Directory.CreateDirectory(destinationPath);
			doc.Save(Path.Combine(destinationPath, Path.GetFileName(TermbaseStore.FileOf(name))));
			TermbaseStore.Delete(name);
		}

		public void Delete(string name)
		{
			CheckSuper();
			Load(name);
			TermbaseStore.Delete(name);
		}

		private mtPriviledge Priviledge
		{
			get { return (mtPriviledge)int.Parse(user.GetAttribute("privilege")); }
		}

		private static XmlElement FindUser(XmlDocument users, string name)
		{
			foreach (XmlElement candidate in users.DocumentElement.SelectNodes("users/user"))
			{
				if (candidate.GetAttribute("name") == name)
					return candidate;
			}
			return null;
		}

		private XmlDocument Load(string name)
		{
			XmlDocument doc = TermbaseStore.Load(name);
			if (doc == null)
				throw new COMException("There is no termbase named '" + name + "'.");
			return doc;
		}

		private void CheckLoggedIn()
		{
			if (user == null)
				throw new COMException("Not logged in.");
		}

		private void CheckSuper()
		{
			CheckLoggedIn();
			if (Priviledge != mtPriviledge.mtSuper)
				throw new COMException("Only a super user may do this.");
		}
	}
}
