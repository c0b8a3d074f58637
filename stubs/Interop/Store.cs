// Stand-in for the terminology server's COM interop (Drarovex.Interop.*), which cannot be had
// here: where the server keeps its data. Users and privileges come from Drarovex.Interop.Server.xml
// (shipped next to this assembly); termbases are one XML file each in the folder that file's
// storage/@folder names, or the DRAROVEX_TERMBASES environment variable when it is set.

using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace Drarovex.Interop
{
	internal static class TermbaseStore
	{
		internal const string SettingsFileName = "Drarovex.Interop.Server.xml";
		private const string UsersFileName = "users.xml";
		private const string Extension = ".tb.xml";

		/// <summary>
		/// Read on every call, so a changed setting takes effect at once.
		/// </summary>
		internal static string Folder
		{
			get
			{
				string folder = Environment.GetEnvironmentVariable("DRAROVEX_TERMBASES");
				if (folder == null || folder == "")
				{
					XmlElement storage = (XmlElement)Settings().DocumentElement.SelectSingleNode("storage");
					folder = storage == null ? "" : Environment.ExpandEnvironmentVariables(storage.GetAttribute("folder"));
				}
				if (folder == "")
					folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Path.Combine("DRAROVEX", "Termbases"));
				Directory.CreateDirectory(folder);
				return folder;
			}
		}

		/// <summary>
		/// The shipped settings file next to this assembly.
		/// </summary>
		internal static XmlDocument Settings()
		{
			XmlDocument settings = new XmlDocument();
			settings.Load(Path.Combine(Path.GetDirectoryName(typeof(TermbaseStore).Assembly.Location), SettingsFileName));
			return settings;
		}

		/// <summary>
		/// The users: those saved in the storage folder once a password was changed, else the
		/// shipped ones (root/users/user with name, password, privilege and id).
		/// </summary>
		internal static XmlDocument Users()
		{
			string file = Path.Combine(Folder, UsersFileName);
			if (!File.Exists(file))
				return Settings();
			XmlDocument users = new XmlDocument();
			users.Load(file);
			return users;
		}

		internal static void SaveUsers(XmlDocument users)
		{
			users.Save(Path.Combine(Folder, UsersFileName));
		}

		/// <summary>
		/// The termbase document, or null when there is no such termbase.
		/// </summary>
		public static XmlDocument Load(string name)
		{
			string file = FileOf(name);
			if (!File.Exists(file))
				return null;
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			return doc;
		}

		/// <summary>
		/// Writes the file named after the document's root @name.
		/// </summary>
		public static void Save(XmlDocument doc)
		{
			doc.Save(FileOf(doc.DocumentElement.GetAttribute("name")));
		}

		public static string[] Names()
		{
			ArrayList names = new ArrayList();
			foreach (string file in Directory.GetFiles(Folder, "*" + Extension))
			{
				string fileName = Path.GetFileName(file);
				names.Add(Uri.UnescapeDataString(fileName.Substring(0, fileName.Length - Extension.Length)));
			}
			names.Sort(StringComparer.OrdinalIgnoreCase);
			return (string[])names.ToArray(typeof(string));
		}

		public static void Delete(string name)
		{
			File.Delete(FileOf(name));
		}

		internal static string FileOf(string name)
		{
			return Path.Combine(Folder, Uri.EscapeDataString(name) + Extension);
		}
	}
}
