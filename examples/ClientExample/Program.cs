using System;
using System.IO;
using System.Xml;
using Drarovex.MultiTerm.Client;

namespace ClientExample
{
	/// <summary>
	/// Uses the termbase client as a calling program would:
	///   ClientExample.exe definitionFile [user] [password] [termbaseName] [mtixFile]
	/// logs in on the local connection, creates the termbase from the definition file (unless it is
	/// already there), and lists the termbases with their indexes and fields. Each step is one
	/// method called from Main, in order.
	/// </summary>
	class Program
	{
		static int Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.WriteLine("Usage: ClientExample.exe definitionFile [user] [password] [termbaseName] [mtixFile]");
				return 2;
			}
			string definitionFile = Path.GetFullPath(args[0]);
			string user = args.Length > 1 ? args[1] : "super";
			string password = args.Length > 2 ? args[2] : "super";
			string name = args.Length > 3 ? args[3] : Path.GetFileNameWithoutExtension(definitionFile);
			try
			{
				Application app = new Application();
				Connection connection = Login(app, user, password);
				Termbase termbase = CreateTermbase(app, connection, name, definitionFile);
				ListTermbases(app);
				if (args.Length > 4)
					UseEntries(termbase, Path.GetFullPath(args[4]));
				connection.Logout();
				Console.WriteLine("Logged out.");
				return 0;
			}
			catch (Exception e)
			{
				Console.WriteLine("Error: " + e.Message);
				return 1;
			}
		}

		static Connection Login(Application app, string user, string password)
		{
			Connection connection = app.Connections[0];
			connection.UserName = user;
			connection.Password = password;
			connection.Login();
			Console.WriteLine("Logged in as " + user + " on " + connection.Location + ".");
			return connection;
		}

		/// <summary>
		/// Creates the termbase next to the definition file; one that is already listed is used as
		/// it is.
		/// </summary>
		static Termbase CreateTermbase(Application app, Connection connection, string name, string definitionFile)
		{
			foreach (Termbase listed in app.Termbases)
			{
				if (listed.Information.Name == name)
				{
					Console.WriteLine("Termbase " + name + " exists already.");
					return listed;
				}
			}
			Termbase termbase = app.Termbases.Create(connection, name, "Created from " + Path.GetFileName(definitionFile), definitionFile, Path.GetDirectoryName(definitionFile));
			Console.WriteLine("Created termbase " + termbase.Information.Name + " from " + definitionFile + ".");
			return termbase;
		}

		static void ListTermbases(Application app)
		{
			Console.WriteLine(app.Termbases.Count + " termbase(s):");
			foreach (Termbase termbase in app.Termbases)
			{
				TermbaseInformation info = termbase.Information;
				Console.WriteLine("  " + info.FullName + ": " + info.Description + ", " + info.Size + ", created " + info.CreationDate + ", " + info.EntryCount + " entries");
				foreach (TermbaseIndex index in termbase.Definition.Indexes)
					Console.WriteLine("    index " + index.Label + " (" + index.Locale + "), " + info.GetTermCountPerIndex(index) + " terms");
				ListFields("entry", termbase.Definition.EntryFields, "    ");
				ListFields("index", termbase.Definition.IndexFields, "    ");
				ListFields("term", termbase.Definition.TermFields, "    ");
			}
		}

		static void ListFields(string level, DescriptiveFields fields, string indent)
		{
			if (fields == null)
				return;
			foreach (DescriptiveField field in fields)
			{
				Console.Write(indent + level + " field " + field.Label + ": " + field.Type + (field.IsMandatory ? ", mandatory" : "") + (field.IsMultiple ? ", multiple" : ""));
				if (field.PicklistValues != null)
					foreach (string value in field.PicklistValues)
						Console.Write(" [" + value + "]");
				Console.WriteLine();
				ListFields("sub", field.DescriptiveFields, indent + "  ");
			}
		}

		/// <summary>
		/// With an MtiX file (as the conversion wizard writes it): imports it into a termbase that
		/// has no entries yet, searches its first term (normal and fuzzy), browses around it,
		/// updates and deletes an entry, and lists the termbase objects.
		/// </summary>
		static void UseEntries(Termbase termbase, string mtixFile)
		{
			if (termbase.Information.EntryCount == 0)
			{
				termbase.Import(GetObject(termbase.ImportDefinitions, "Import " + Path.GetFileName(mtixFile), "File", mtixFile));
				Console.WriteLine("Imported " + termbase.Information.EntryCount + " entries from " + mtixFile + ".");
			}
			XmlDocument mtix = new XmlDocument();
			mtix.Load(mtixFile);
			string term = mtix.SelectSingleNode("mtf/conceptGrp/languageGrp[language/@type = '" + termbase.SourceIndex.Label + "']/termGrp/term").InnerText;

			Search search = termbase.Search;
			search.Expression = term.Substring(0, Math.Min(3, term.Length));
			HitTerms hits = search.Execute();
			PrintHits("Normal search for '" + search.Expression + "'", hits);
			search.Type = SearchType.Fuzzy;
			search.Expression = term.Substring(0, term.Length - 1) + "x";
			PrintHits("Fuzzy search for '" + search.Expression + "'", search.Execute());
			termbase.Browse.StartTerm = term;
			termbase.Browse.StartTermPosition = TermPosition.Middle;
			termbase.Browse.MaximumHits = 10;
			PrintHits("Browse around '" + term + "'", termbase.Browse.Execute());

			Entry entry = hits[0].Entry;
			entry.Lock();
			XmlElement termGrp = (XmlElement)entry.Content.SelectSingleNode("//languageGrp[language/@type = '" + termbase.SourceIndex.Label + "']/termGrp");
			termGrp.ParentNode.AppendChild(termGrp.CloneNode(true))["term"].InnerText = term + " (updated)";
			entry.Update();
			Console.WriteLine("Updated entry " + entry.Id + " (locked by " + entry.LockInfo.LockedBy + "):");
			entry.Unlock();
			Console.Write(termbase.Entries.GetEntry(entry.Id).ApplyLayout(GetObject(termbase.LayoutDefinitions, "Plain", "Indexes", "all")));

			int last = 0;
			termbase.Entries.Iterator.Reset();
			while (termbase.Entries.Iterator.MoveNext())
				last = termbase.Entries.Iterator.CurrentEntry.Id;
			termbase.Entries.GetEntry(last).Delete();
			Console.WriteLine("Deleted entry " + last + "; " + termbase.Information.EntryCount + " entries left.");

			TermbaseObjects[] lists = { termbase.FilterDefinitions, termbase.LayoutDefinitions, termbase.InputModelDefinitions, termbase.ImportDefinitions, termbase.ExportDefinitions };
			string[] kinds = { "filters", "layouts", "input models", "import definitions", "export definitions" };
			for (int i = 0; i < lists.Length; i++)
			{
				Console.Write("  " + kinds[i] + ":");
				foreach (TermbaseObject item in lists[i])
					Console.Write(" " + item.Name);
				Console.WriteLine();
			}
		}

		static void PrintHits(string title, HitTerms hits)
		{
			Console.WriteLine(title + ": " + hits.Count + " hit(s)");
			foreach (HitTerm hit in hits)
				Console.WriteLine("  " + hit.Term + (hit.Score != 0 ? " (score " + hit.Score + ")" : "") + ", entry " + hit.Entry.Id);
		}

		/// <summary>
		/// The object of that name, added from a document when it is not there (its Output element
		/// holds one setting: see the server stand-in's Common.cs).
		/// </summary>
		static TermbaseObject GetObject(TermbaseObjects objects, string name, string setting, string value)
		{
			if (objects[name] != null)
				return objects[name];
			XmlDocument xmlObject = new XmlDocument();
			xmlObject.LoadXml("<object><name/><description/><Output/></object>");
			xmlObject.DocumentElement["Output"].AppendChild(xmlObject.CreateElement(setting)).InnerText = value;
			return objects.Add(name, "added by ClientExample", xmlObject);
		}
	}
}
