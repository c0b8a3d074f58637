using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;

namespace Drarovex.MultiTerm.Conversion.Plugins.Mt5
{
	using Drarovex.MultiTerm.Builders;
	using Drarovex.MultiTerm.Builders.TermbaseDefinition;
	using Drarovex.MultiTerm.Utility;
	using TControlsLib;
	using Drarovex.MultiTerm.Conversion.Plugins.Mt5.Gui;

	/// <summary>
	/// Summary description for Mt5Reader.
	/// </summary>
	public class Mt5Reader
	{
		string fileName;
		string txtFileName;
		StreamReader entryReader;
		Mt5ToMtiX parent;
		ListDictionary indexTerms;
		bool manualDefinition = false;
		SmallProgressForm spForm;
		Process preConversionProcess;

		public Mt5Reader(string fileName, Mt5ToMtiX parent)
		{
			this.parent = parent;
			this.fileName = fileName;
			
			indexTerms = new ListDictionary();

			ConvertMtwToXml();
		}
		
		public void Close()
		{
			if (entryReader != null) entryReader.Close();
			File.Delete(txtFileName);
		}

		public void Reset()
		{
			// The next ReadEntry or ReadTermsOnly reopens the file from the start. This throws if
			// no reader is open.
			entryReader.Close();
			entryReader = null;
		}

		public string[] GetIndexes()
		{
			XmlDocument xmlDoc = ReadXmlFile("<fontGrp>", "</fontGrp>");
			
			XmlNodeList fonts = xmlDoc.DocumentElement.SelectNodes("item");
			
			ArrayList indexes = new ArrayList();

			foreach (XmlElement fontItem in fonts)
			{
				indexes.Add(fontItem.GetAttribute("type"));
			}

			return (string[])indexes.ToArray(typeof(string));
		}

		public XmlDocument GetFields()
		{
			return ReadXmlFile("<fieldGrp>", "</fieldGrp>");
		}

		public XmlDocument ReadEntry(bool manual)
		{
			manualDefinition = manual;

			XmlDocument xmlDoc = new XmlDocument();
			
			if (entryReader == null)
				entryReader = new StreamReader(txtFileName, Encoding.Default);
            
			if (entryReader.Peek() == -1)
				return null;
            
			// Go to first termEntry element. Closing lines after the last entry hold none.
			if (GoToElement("<conceptEntry>") == null)
				return null;

			XmlElement xmlRoot;

			xmlDoc.LoadXml("<conceptGrp/>");
			xmlRoot = xmlDoc.DocumentElement;
			
			
			// Cleared so entry-level fields use the field locale instead of the previous entry's
			// index.
			lastReadIndex = null;

			// Read entries.
			ReadTransacGrps(xmlRoot);
            
			string lastTag = ReadFields(xmlRoot);
            
			ReadIndexes(xmlRoot, lastTag);

			FillEmptyHistoryFields(xmlRoot);

			return xmlDoc;
		}

		public void ConvertMtwToXml()
		{
			//Locate the executable.
			Assembly myAssembly = Assembly.GetExecutingAssembly();
			FileInfo fileInfo = new FileInfo(myAssembly.Location);
			string executableString = fileInfo.DirectoryName+"\\MigrationToolSPMT.exe";
			string mdxFile = fileInfo.DirectoryName+"\\MigrationToolSPMT.mdx";
            
			// The output path is fixed: Temp\intermediate.txt under the parent of the assembly
			// folder. Close deletes it.
			string tempPath = fileInfo.Directory.Parent.FullName+"\\Temp\\intermediate";
			txtFileName = tempPath+".txt";

            
			//Do conversion.
			spForm = new SmallProgressForm();

			// Source file, definition file and output path go to the tool as a single
			// comma-separated argument, quoted so that blanks and backslashes reach it unchanged.
			preConversionProcess = Process.Start(executableString, "\""+fileName+","+mdxFile+","+txtFileName+"\"");

			Thread newThread = new Thread(new ThreadStart(ProgressThreadFunc));
			newThread.IsBackground = true;
			newThread.Start();

			spForm.ShowDialog();

			FileInfo outputFileInfo = new FileInfo(txtFileName);
			// The tool's exit code is not read. Output that is missing or no longer than 50 bytes
			// is the only failure signal.
			if (!outputFileInfo.Exists || outputFileInfo.Length <= 50)
				throw new Exception("Evaluation failed.");
		}
		
		[DllImport("user32.dll", EntryPoint="FindWindowEx")]
		static extern IntPtr FindWindowEx(IntPtr hwndParent, 
			IntPtr hwndChildAfter, 
			string className, 
			string caption);
		
		private void ProgressThreadFunc()
		{
			while (true)
			{
				// Polls every 3 seconds and only starts advancing once no window titled "Multiterm
				// Convert - Password" exists, so the bar stands still while the tool waits for
				// input.
				Thread.Sleep(3000);
				IntPtr result = FindWindowEx(IntPtr.Zero, IntPtr.Zero, null, "Multiterm Convert - Password");
				if (result == IntPtr.Zero) break;
			}

			while (!preConversionProcess.HasExited)
			{
				// The delay grows with progress: (Percentage/10 + 1) seconds, so 1 s per step
				// below 10 %, 6 s per step at 50 %. The bar never passes 90 until the process
				// exits.
				int delaySeconds = spForm.Percentage/10;
				delaySeconds++;
				Thread.Sleep(1000*delaySeconds);
				if (spForm.Percentage < 90)
				{
					spForm.Percentage += 1;
				}
			}
			// 100 and then 101 are written only after the tool has exited. ConvertMtwToXml stays
			// blocked in ShowDialog until the form closes.
			spForm.Percentage = 100;
			Thread.Sleep(1000);
			spForm.Percentage = 101;

		}

		/// <returns>
		/// False if no more entries can be read.
		/// </returns>
		public bool ReadTermsOnly()
		{
			if (entryReader == null)
				entryReader = new StreamReader(txtFileName, Encoding.Default);
            
			if (entryReader.Peek() == -1)
				return false;

			// Try to go to the next term element.
			string line = GoToElement("<language", "<term", "<descrip");
			
			// Null means the end of the file was reached without another language, term or descrip
			// line.
			if (line == null)
				return false;

			if (line.StartsWith("<language"))
			{
				ExtractIndexInfo(line);
			}

			if (line.StartsWith("<term"))
			{
				ExtractTermInfo(line);
			}

			if (line.StartsWith("<descrip"))
			{
				ExtractDescripInfo(line);
			}

			return true;
		}
		
		public string FileName
		{
			get { return fileName; }
		}

		public int CurrentPosition
		{
			get
			{
				// Position counts bytes already buffered by the StreamReader, so the percentage
				// can run ahead of the lines returned.
				return (int)(entryReader.BaseStream.Position*100.0/entryReader.BaseStream.Length);
			}
		}

		#region Private methods.

		/// <summary>
		/// Reads all the indexes in the current entry and optionally all fields belonging to each index.
		/// </summary>
		/// <param name="xmlRoot"></param>
		private void ReadIndexes(XmlElement xmlRoot, string line)
		{
			// First read index type.
			string tag;
			string type;
			
			ReadTag(line, out tag, out type);

			while (tag == "language")
			{
				// We assume that the indexes are defined.
				Drarovex.MultiTerm.Builders.TermbaseDefinition.Index termIndex = parent.DefinitionBuilder.Indexes[type];
				// Add languageGrp/language element.
				XmlElement xmlLangGrp = (XmlElement)xmlRoot.SelectSingleNode("languageGrp[language/@type = "+XmlUtility.XPathLiteral(type)+"]");
				// A languageGrp of the same type is reused. AppendChild below then moves it to the
				// end instead of duplicating it.
				if (xmlLangGrp == null)
				{
					xmlLangGrp = xmlRoot.OwnerDocument.CreateElement("languageGrp");
					XmlElement xmlLanguage = xmlRoot.OwnerDocument.CreateElement("language");
					xmlLanguage.SetAttribute("type", type);
					xmlLanguage.SetAttribute("lang", termIndex.Locale.ToUpper());
					xmlLangGrp.AppendChild(xmlLanguage);
				}

				// Read terms elements (already knows what indexes they belong to)
				// and optionally their fields.
				// After the terms are extracted, we should find the type of the next
				// index.
				lastReadIndex = termIndex;
				// Set before reading the term, so the term's fields are converted with the index
				// locale.
				ReadTerm(xmlLangGrp, termIndex);

				xmlRoot.AppendChild(xmlLangGrp);

				line = entryReader.ReadLine();

				ReadTag(line, out tag, out type);
			}
		}

		private XmlElement ReadTerm(XmlElement xmlLangGrp, Drarovex.MultiTerm.Builders.TermbaseDefinition.Index index)
		{
			XmlElement xmlTermGrp = xmlLangGrp.OwnerDocument.CreateElement("termGrp");
			XmlElement xmlTerm = xmlLangGrp.OwnerDocument.CreateElement("term");

			string line = entryReader.ReadLine();
			
			// Get term.
			string name;
			string type;
			string tagValue;
			ReadTag(line, out name, out type, out tagValue);

			ConvertString(ref tagValue, index.Locale);

			xmlTerm.InnerText = tagValue;
			
			// Add term.
			xmlTermGrp.AppendChild(xmlTerm);

			// Optionally read fields related to the term element.
			ReadFields(xmlTermGrp);
			
			// Add term group into lang group.
			return (XmlElement)xmlLangGrp.AppendChild(xmlTermGrp);
		}

		private XmlElement AppendTransacGrp(XmlElement xmlParent, bool creation)
		{
			XmlElement xmlTransacGrp = xmlParent.OwnerDocument.CreateElement("transacGrp");
			XmlElement xmlTransac = xmlParent.OwnerDocument.CreateElement("transac");
			xmlTransac.SetAttribute("type", creation ? "origination" : "modification");
			
			XmlElement xmlDate = xmlParent.OwnerDocument.CreateElement("date");
			
			xmlTransacGrp.AppendChild(xmlTransac);
			xmlTransacGrp.AppendChild(xmlDate);
			
			return (XmlElement)xmlParent.AppendChild(xmlTransacGrp);
		}

		private XmlElement GetTransacGrp(XmlElement xmlParent, bool creation)
		{
			XmlElement xmlOrigination = (XmlElement)xmlParent.SelectSingleNode("transacGrp[transac/@type = \"origination\"]");
			XmlElement xmlModification = (XmlElement)xmlParent.SelectSingleNode("transacGrp[transac/@type = \"modification\"]");

			if (creation)
			{
				// I need to create the origination transacGrp.
				if (xmlOrigination == null) 
					xmlOrigination = AppendTransacGrp(xmlParent, true);
			}
			else 
			{
				// Asking for the modification group also creates the origination group if missing,
				// so origination always comes first.
				if (xmlOrigination == null) 
					xmlOrigination = AppendTransacGrp(xmlParent, true);
				if (xmlModification == null) 
					xmlModification = AppendTransacGrp(xmlParent, false);
			}

			return creation ? xmlOrigination : xmlModification;
		}

		private void SetTransacDate(XmlElement xmlTransacGrp, string value)
		{
			xmlTransacGrp.SelectSingleNode("date").InnerText = ConvertToMtiXDateFormat(value);
		}

		private bool IsSetTransacDate(XmlElement xmlTransacGrp)
		{
			return xmlTransacGrp.SelectSingleNode("date").InnerText != "";
		}

		private void SetTransacUser(XmlElement xmlTransacGrp, string value)
		{
			xmlTransacGrp.SelectSingleNode("transac").InnerText = value;
		}

		private bool IsSetTransacUser(XmlElement xmlTransacGrp)
		{
			return xmlTransacGrp.SelectSingleNode("transac").InnerText != "";
		}

		private void AppendHistoryInfo(XmlElement xmlParent, string line, Drarovex.MultiTerm.Builders.TermbaseDefinition.HistoryField field)
		{
			FindAnyParentDescripGrp(xmlParent);
			
			// Get history info.
			string name;
			string type;
			string tagValue;

			ReadTag(line, out name, out type, out tagValue);
			
			if (field.Type == HistoryFieldTypes.CreationDate)
			{
				XmlElement xmlCreationTransacGrp = GetTransacGrp(xmlParent, true);
				SetTransacDate(xmlCreationTransacGrp, tagValue);
			}
			else if (field.Type == HistoryFieldTypes.CreationUser)
			{
				XmlElement xmlCreationTransacGrp = GetTransacGrp(xmlParent, true);
				SetTransacUser(xmlCreationTransacGrp, tagValue);
			}
			else if (field.Type == HistoryFieldTypes.ModificationDate)
			{
				XmlElement xmlCreationTransacGrp = GetTransacGrp(xmlParent, true);
				XmlElement xmlModificationTransacGrp = GetTransacGrp(xmlParent, false);

				// A change date or user also fills the creation value if that is still empty. Both
				// history fields only ever fill the empty one.
				if (!IsSetTransacDate(xmlCreationTransacGrp)) 
					SetTransacDate(xmlCreationTransacGrp, tagValue);

				SetTransacDate(xmlModificationTransacGrp, tagValue);
			}
			else
			{
				XmlElement xmlCreationTransacGrp = GetTransacGrp(xmlParent, true);
				XmlElement xmlModificationTransacGrp = GetTransacGrp(xmlParent, false);

				if (!IsSetTransacUser(xmlCreationTransacGrp)) 
					SetTransacUser(xmlCreationTransacGrp, tagValue);

				SetTransacUser(xmlModificationTransacGrp, tagValue);
			}
		}

		private XmlElement AppendDescripGrp(XmlElement xmlParent, string line, bool picklistField)
		{
			string name;
			string type;
			string tagValue;

			ReadTag(line, out name, out type, out tagValue);
			
			Drarovex.MultiTerm.Builders.TermbaseDefinition.DescriptiveField field = parent.DefinitionBuilder.DescriptiveFields[type];
			
			XmlElement xmlDescripGrp = xmlParent.OwnerDocument.CreateElement("descripGrp");
			XmlElement xmlDescrip = xmlParent.OwnerDocument.CreateElement("descrip");
			xmlDescrip.SetAttribute("type", type);
			
			int pos;

			// References are peeled off from the front, one per loop. Any text after the last one
			// is appended below.
			while ((pos = tagValue.IndexOf("<xref>")) != -1)
			{
				AppendXref(xmlDescrip, field, ref tagValue, pos, picklistField);
			}

			// Outside a languageGrp, or when UseIndexLocale is off, the field's locale is used.
			// Picklist values always use the field's locale.
			if (tagValue.Length > 0)
			{
				if (!picklistField)
				{
					// Term's tag values need to be converted to the locale of the term, not its field.
					if (parent.Definition.UseIndexLocale && lastReadIndex != null)
					{
						ConvertString(ref tagValue, lastReadIndex.Locale);
					}
					else 
					{
						ConvertString(ref tagValue, field.Locale);
					}
				}
				else
				{
					// Pick List tag values need to be converted to the definition's pick list locale.
					ConvertString(ref tagValue, field.Locale);
				}
				xmlDescrip.AppendChild(xmlParent.OwnerDocument.CreateTextNode(tagValue));
			}

			xmlDescripGrp.AppendChild(xmlDescrip);

			return (XmlElement)xmlParent.AppendChild(xmlDescripGrp);
		}

		private void AppendXref(XmlElement xmlParent, Drarovex.MultiTerm.Builders.TermbaseDefinition.DescriptiveField field, ref string tagValue, int xrefPos, bool picklistField)
		{
			if (xrefPos != 0)
			{
				string textNode = tagValue.Substring(0, xrefPos);
				// Must convert from the tag value to the field locale.
				if (!picklistField)
				{
					// Term's tag values need to be converted to the locale of the term, not its field.
					if (parent.Definition.UseIndexLocale && lastReadIndex != null)
					{
						ConvertString(ref textNode, lastReadIndex.Locale);
					}
					else 
					{
						ConvertString(ref textNode, field.Locale);
					}
				}
				else
				{
					// Pick List tag values need to be converted to the definition's pick list locale.
					ConvertString(ref textNode, field.Locale);
				}

				xmlParent.AppendChild(xmlParent.OwnerDocument.CreateTextNode(textNode));
			}

			// 6 is the length of "<xref>", and 7 (below) that of "</xref>". Both removals leave
			// tagValue starting at the text after the reference.
			tagValue = tagValue.Remove(0, xrefPos+6);

			xrefPos = tagValue.IndexOf("</xref>");

			string xref = tagValue.Substring(0, xrefPos);
			// Must convert from the tag value to the field locale.
			if (!picklistField)
			{
				// Term's tag values need to be converted to the locale of the term, not its field.
				if (parent.Definition.UseIndexLocale && lastReadIndex != null)
				{
					ConvertString(ref xref, lastReadIndex.Locale);
				}
				else 
				{
					ConvertString(ref xref, field.Locale);
				}
			}
			else
			{
				// Pick List tag values need to be converted to the definition's pick list locale.
				ConvertString(ref xref, field.Locale);
			}
			
			XmlElement xmlXref = xmlParent.OwnerDocument.CreateElement("xref");

			Drarovex.MultiTerm.Builders.TermbaseDefinition.Index termIndex = GetIndexTerm(xref);

			// Tlink is "label:term", or ":term" when the term was not collected into any index by
			// ReadTermsOnly.
			xmlXref.SetAttribute("Tlink", (termIndex != null ? termIndex.RenamedLabel : "")+":"+xref);

			xmlXref.InnerText = xref;
			xmlParent.AppendChild(xmlXref);

			// Move over the end of the xref tag.
			tagValue = tagValue.Remove(0, xrefPos+7);
		}

		/// <summary>
		/// Gets the index associated to the specified xref.
		/// </summary>
		/// <param name="term"></param>
		/// <returns></returns>
		private Drarovex.MultiTerm.Builders.TermbaseDefinition.Index GetIndexTerm(string term)
		{
			ArrayList terms;
			foreach (Drarovex.MultiTerm.Builders.TermbaseDefinition.Index index in indexTerms.Keys) 
			{
				terms = (ArrayList)indexTerms[index];
				// Terms are stored and compared in upper case. The first index in insertion order
				// that holds the term wins.
				if (terms.Contains(term.ToUpper())) return index;
			}
			return null;
		}

		private XmlElement FindAnyParentDescripGrp(XmlElement xmlParent)
		{
			// Return the last descripGrp under xmlParent.
			XmlNodeList descripGrps = xmlParent.SelectNodes("descripGrp");

			if (descripGrps.Count > 0) 
				xmlParent = (XmlElement)descripGrps[descripGrps.Count-1];

			return xmlParent;
		}

		private XmlElement FindParentDescripGrp(XmlElement xmlParent)
		{
			XmlNodeList descripGrps = xmlParent.SelectNodes("descripGrp");
			for (int i = descripGrps.Count-1; i >= 0; i--)
			{
				XmlElement xmlDescrip = (XmlElement)descripGrps[i].SelectSingleNode("descrip");

				string type = xmlDescrip.GetAttribute("type");
				Drarovex.MultiTerm.Builders.TermbaseDefinition.DescriptiveField field = parent.DefinitionBuilder.DescriptiveFields[type];
				
				if (field.Type == FieldTypes.Text)
				{
					xmlParent = (XmlElement)descripGrps[i];
					break;
				}
			}

			return xmlParent;
		}

		/// <param name="xmlParent"></param>
		/// <returns>Las última tag leída.</returns>
		private string ReadFields(XmlElement xmlParent)
		{
			string name;
			string type;
			string line;

			XmlElement xmlCurrentParent = xmlParent;

			while (true)
			{
				line = entryReader.ReadLine();

				ReadTag(line, out name, out type);

				// Any tag other than descrip ends the field list, including a closing tag.
				if (name != "descrip") 
                { 
                    break;
				}

				Drarovex.MultiTerm.Builders.TermbaseDefinition.DescriptiveField field = parent.DefinitionBuilder.DescriptiveFields[type];

				// A type that is not descriptive is tried as a history field. It is kept only when
				// KeepHistory is set. Types found in neither are dropped.
				if (field == null)
				{
					Drarovex.MultiTerm.Builders.TermbaseDefinition.HistoryField historyField = parent.DefinitionBuilder.HistoryFields[type];
					if (historyField != null) 
					{
						if (parent.Definition.KeepHistory)
						{
							AppendHistoryInfo(xmlCurrentParent, line, historyField);
						}
					}
				}
				else 
				{
					bool picklistField = false;

					if (field.Type == FieldTypes.Picklist) 
					{ 
						picklistField = true;
						// A picklist value is attached under the last descripGrp whose field is
						// Text, or directly under xmlParent if there is none.
						xmlCurrentParent = AppendDescripGrp(FindParentDescripGrp(xmlParent), line, picklistField);
					}
					else 
					{
						xmlCurrentParent = AppendDescripGrp(xmlParent, line, picklistField);
					}
				}
			}
            // The first non-descrip line is already consumed and is returned so the caller can go
            // on from it.
            return line;
		}

		private void ReadTransacGrps(XmlElement xmlRoot)
		{
			// First read origination info.
			entryReader.ReadLine();

			XmlElement xmlOriginationGrp = xmlRoot.OwnerDocument.CreateElement("transacGrp");
			ReadTransacInfo(xmlOriginationGrp);

			// Second read modification info.
			entryReader.ReadLine();

			XmlElement xmlModificationGrp = xmlRoot.OwnerDocument.CreateElement("transacGrp");
			ReadTransacInfo(xmlModificationGrp);

			string name;
			string type;
			string tagValue;

			string line = entryReader.ReadLine();
			
			ReadTag(line, out name, out type, out tagValue);
			
			XmlElement xmlSystem = xmlRoot.OwnerDocument.CreateElement("system");
			xmlSystem.SetAttribute("type", "entryClass");
			xmlSystem.InnerText = tagValue;

			// Keep this tag for later.
			string descripLine = entryReader.ReadLine();

			line = entryReader.ReadLine();
			
			ReadTag(line, out name, out type, out tagValue);
			
			XmlElement xmlConcept = xmlRoot.OwnerDocument.CreateElement("concept");
			xmlConcept.InnerText = tagValue;

			xmlRoot.AppendChild(xmlSystem);
			xmlRoot.AppendChild(xmlConcept);

			xmlRoot.AppendChild(xmlOriginationGrp);
			xmlRoot.AppendChild(xmlModificationGrp);

			// The held line is appended last, so the entry reads system, concept, origination,
			// modification, then this descripGrp.
			AppendDescripGrp(xmlRoot, descripLine, false);
		}

		/// <summary>
		/// Expects exactly three lines: date, user (whose type attribute becomes the transac type),
		/// and a closing line. The transac is appended before the date, whatever the order in the
		/// file.
		/// </summary>
		private void ReadTransacInfo(XmlElement xmlGroup)
		{
			string name;
			string type;
			string tagValue;
			
			// Date.
			string line = entryReader.ReadLine();			

			ReadTag(line, out name, out type, out tagValue);

			XmlElement xmlDate = xmlGroup.OwnerDocument.CreateElement("date");

			xmlDate.InnerText = ConvertToMtiXDateFormat(tagValue);
			
			// User ID.
			line = entryReader.ReadLine();			

			ReadTag(line, out name, out type, out tagValue);

			XmlElement xmlTransac = xmlGroup.OwnerDocument.CreateElement("transac");
			xmlTransac.SetAttribute("type", type);
			xmlTransac.InnerText = tagValue;

			xmlGroup.AppendChild(xmlTransac);
			xmlGroup.AppendChild(xmlDate);
			
			// Close element.
			entryReader.ReadLine();
		}

		/// <summary>
		/// Returns the line read.
		/// </summary>
		/// <param name="elemName"></param>
		/// <returns></returns>
		private string GoToElement(params string[] elemNames)
		{
			return GoToElement(entryReader, elemNames);
		}

		/// <summary>
		/// Returns the line read.
		/// </summary>
		/// <param name="elemName"></param>
		/// <returns></returns>
		private string GoToElement(StreamReader reader, params string[] elemNames)
		{
			string line = null;
			while (reader.Peek() > -1)
			{
				line = reader.ReadLine();
				foreach (string elemName in elemNames)
				{
					// The match is a substring anywhere in the line, so "<term" also matches any
					// longer tag name starting with it. The matching line is already consumed when
					// returned.
					if (line.IndexOf(elemName) != -1) return line;
				}
			}
			return null;
		}

		private XmlDocument ReadXmlFile(string startElement, string endElement)
		{
			// Uses its own reader from the start of the file, so it does not move entryReader.
			StreamReader reader = new StreamReader(txtFileName, Encoding.Default);

			XmlDocument xmlDoc = new XmlDocument();
			
			xmlDoc.LoadXml("<items/>");

			XmlElement xmlRoot = xmlDoc.DocumentElement;
			
			GoToElement(reader,startElement);

			// The reader is closed however reading ends.
			try
			{
				while (reader.Peek() > -1)
				{
					string line = reader.ReadLine();

					if (line.IndexOf(endElement) != -1) break;

					string name;
					string type;
					string value;

					ReadTag(line, out name, out type, out value, reader);

					// Create item elements.
					XmlElement xmlItem = xmlDoc.CreateElement("item");
					xmlItem.SetAttribute("name", name);
					xmlItem.SetAttribute("type", type);
					xmlItem.SetAttribute("value", value);

					xmlRoot.AppendChild(xmlItem);
				}
			}
			finally
			{
				reader.Close();
			}

			return xmlDoc;
		}

		/// <summary>
		/// Reads tag name and tag type.
		/// </summary>
		/// <param name="line"></param>
		/// <param name="name"></param>
		/// <param name="type"></param>
		private void ReadTag(string line, out string name, out string type)
		{
			int pos = GetCloseBracket(line);
			string tag = line.Substring(1, pos-1);
			name = tag.Split(' ')[0];
			type = "";

			if (line.IndexOf("type=#") != -1) 
			{
				type = tag.Split('#')[1];
			}
			else if (line.IndexOf("type=\"") != -1) 
			{
				type = tag.Split('"')[1];
			}
		}

		/// <summary>
		/// Reads tag name and tag value.
		/// </summary>
		/// <param name="line"></param>
		/// <param name="name"></param>
		/// <param name="type"></param>
		/// <param name="tagValue"></param>
		private void ReadTag(string line, out string name, out string type, out string tagValue, StreamReader reader = null)
		{
			int pos = GetCloseBracket(line);
			
			ReadTag(line, out name, out type);
			
			line = line.Remove(0, pos+1);
			
			tagValue = "";

			// A value may span several lines. Lines are read from reader, or else entryReader, until
			// one holds the closing tag, and are joined with "\r\n".
			while (line.LastIndexOf("</"+name+">") == -1)
			{
				tagValue += line + "\r\n";
				line = (reader ?? entryReader).ReadLine();
			}

			tagValue += line;

			// Removes the closing tag and everything after it, leaving the value:
			// "<term>abc</term>" gives "abc". This replaces every occurrence of that suffix text,
			// not only the last one.
			tagValue = tagValue.Replace(tagValue.Substring(tagValue.LastIndexOf("</"+name+">")), "");
		}

		private int GetCloseBracket(string line)
		{
			return line.IndexOf(">");
		}

		/// <summary>
		/// Converts the given string from its original code page (based on
		/// the given <c>locale</c>) to the default code page of the system.
		/// </summary>
		/// <param name="text">Text to convert.</param>
		/// <param name="locale">Locale of the given text.</param>
		private void ConvertString(ref string text, string locale)
		{
			try
			{
				// The file was read with Encoding.Default, so encoding back with it recovers the
				// raw bytes. These are then decoded with the locale's own code page.
				byte[] sourceBytes = Encoding.Default.GetBytes(text);
                
				// A two-letter locale is doubled before the lookup, e.g. "de" becomes "de-de".
				if (locale.Length == 2) 
				{
					locale = locale + "-" + locale;
				}
				
				TControlsLib.LcidConverter converter = new TControlsLib.LcidConverterClass();
				int origLcid = converter.LcidFromIsoAbbreviation(locale);
                
				int codePage;
				try 
				{
					codePage = converter.CodepageFromLcid(origLcid);
				}
				catch (Exception)
				{
					throw new Exception("Invalid TControls Component.");
				}

				Encoding origEncoding = Encoding.GetEncoding(codePage);

				// text is only replaced on success. On any failure it keeps its input value, a
				// message box is shown for that string, and conversion goes on.
				text = origEncoding.GetString(sourceBytes);
			}
			catch (Exception ex)
			{
				// Just continue with the conversion process.
				MessageBox.Show(ex.Message, Localization.GetString("applicationTitle"));
			}
		}

		private string ConvertToMtiXDateFormat(string dateTime)
		{
			string formattedDateTime = "";

			string[] parts = null;
			try 
			{
				parts = dateTime.Split(new char[]{'.',' ','/'});

				// Without '/' the input is read as DD.MM.YY and reversed with no century added:
				// "31.12.99" gives "99-12-31T".
				if (dateTime.IndexOf("/") == -1) 
				{
					// The date format is DD.MM.YY.
					formattedDateTime += parts[2]+"-"+parts[1]+"-"+parts[0]+"T";
				}
				else 
				{
					// The date format is MM/DD/YY (at least on my machine; can differ).
					int year = Int32.Parse(parts[2]);
					// Two-digit years below 70 get "20", others "19": "12/03/05" gives
					// "2005-12-03T" and ".../98" gives "1998-...".
					parts[2] = ((year < 70 ? "20" : "19")+parts[2]);
					formattedDateTime += parts[2]+"-"+parts[0]+"-"+parts[1]+"T";
				}
			}
			catch (Exception)
			{
				// Any failure in the date part returns the whole fixed fallback, without a time.
				formattedDateTime = "00-00-00T00:00:00";
				return formattedDateTime;
			}
			
			try 
			{
				// The time is taken from the fifth split piece. If it is absent or malformed, the
				// time becomes "00:00:00".
				parts = parts[4].Split(':');
				formattedDateTime += parts[0]+":"+parts[1]+":"+parts[2];
			}
			catch (Exception)
			{
				formattedDateTime += "00:00:00";
			}

			return formattedDateTime;
		}

		private void ExtractIndexInfo(string line)
		{
			// Get name and type.
			string name;
			string type;
			ReadTag(line, out name, out type);
			
			// Get the term of this index.
			line = entryReader.ReadLine();

			string type2;
			string tagValue;
			ReadTag(line, out name, out type2, out tagValue);

			Drarovex.MultiTerm.Builders.TermbaseDefinition.Index index = parent.DefinitionBuilder.Indexes[type];
			ConvertString(ref tagValue, index.Locale);
			ArrayList terms = (ArrayList)indexTerms[index];
			if (terms == null) 
			{
				terms = new ArrayList();
				indexTerms.Add(index, terms);
			}

			terms.Add(tagValue.ToUpper());

			lastTextField = null;
		}

		private void ExtractTermInfo(string line)
		{
			lastTextField = null;
		}

		Drarovex.MultiTerm.Builders.TermbaseDefinition.Index lastReadIndex;
		Drarovex.MultiTerm.Builders.TermbaseDefinition.DescriptiveField lastTextField;

		private void ExtractDescripInfo(string line)
		{
			Drarovex.MultiTerm.Builders.TermbaseDefinition.Builder mdx = parent.DefinitionBuilder;
			// Get name and type.
			string name;
			string type;
			ReadTag(line, out name, out type);

			Drarovex.MultiTerm.Builders.TermbaseDefinition.DescriptiveField field = mdx.DescriptiveFields[type];
			
			if (field != null)
			{
				if (field.Type == FieldTypes.Text)
				{
					lastTextField = field;
				}

				if (field.Type == FieldTypes.Picklist) 
				{
					// Each picklist label is added to the current text field only once.
					// lastTextField is cleared at every language and term line, so picklists do
					// not attach across terms.
					if (lastTextField != null && (lastTextField.Fields[field.Label] == null))
						lastTextField.Fields.Add(new DescriptiveField(field));
				}
			}
		}

		private void FillEmptyHistoryFields(XmlElement xmlRoot)
		{
			// Empty transac and date values anywhere in the entry are copied from the first
			// modification group found. This relies on such a group existing under the entry.
			XmlElement xmlLastModificationTransac = (XmlElement)xmlRoot.SelectSingleNode("transacGrp/transac[@type = 'modification']");
			XmlElement xmlLastModificationTransacDate = (XmlElement)xmlRoot.SelectSingleNode("transacGrp[transac/@type = 'modification']/date");
			
			// Fill empty transac fields.
			foreach (XmlElement xmlTransac in xmlRoot.GetElementsByTagName("transac")) 
			{
				if (xmlTransac.InnerText == "") 
					xmlTransac.InnerText = xmlLastModificationTransac.InnerText;
			}

			// Fill empty transac date fields.
			foreach (XmlElement xmlTransacDate in xmlRoot.GetElementsByTagName("date")) 
			{
				if (xmlTransacDate.InnerText == "") 
					xmlTransacDate.InnerText = xmlLastModificationTransacDate.InnerText;
			}
		}
		#endregion
	}
}
