// Stand-in for the terminology server's COM interop (Drarovex.Interop.*), which cannot be had
// here: the entry services (validation, multimedia, layouts, export of one entry, merging).
//
// An entry is an MtiX conceptGrp: concept (id), system (entry class), descripGrp/descrip[@type],
// transacGrp, languageGrp (language[@type = index, @lang], descripGrp, termGrp/term).
// The catalog objects the stand-in works with are the Output element that TermbaseObjects.Add
// stores (found also inside the <object> wrapper that TermbaseObject.SaveToFile writes):
//   layout (2)      <Output><Indexes>..</Indexes><Fields>true|false</Fields></Output>
//                   ApplyStyleSheet gives plain text: "Entry <id>", the entry fields, then per
//                   index "<index>: term1; term2" with the index and term fields indented below.
//   export (4)      <Output><File>path</File><Indexes>..</Indexes><Fields>true|false</Fields></Output>
//                   ApplyExport gives the conceptGrp with the chosen indexes (and, with Fields
//                   false, without descripGrps); the export wizard writes every entry so to File.
//   import (5)      <Output><File>path</File></Output>: the MtiX file the import wizard reads.
//   filter (1)      <Output><Indexes>..</Indexes><Term>text</Term><Field type="..">text</Field></Output>
//                   an entry matches when a term of the chosen indexes contains Term and a descrip
//                   of that type anywhere in the entry contains the Field text (either may be left
//                   out; case is ignored).
//   input model (3) <Output><EmptyEntry><conceptGrp>..</conceptGrp></EmptyEntry></Output>
// Indexes is "source", "target", "both" (source then target) or "all" (every index in the
// entry's order, also when Indexes is left out); source and target are the index labels the
// client passes (the export wizard takes the termbase's first and second index).

using System;
using System.Collections;
using System.Text;
using System.Xml;

namespace Drarovex.Interop.MtCommon
{
	public interface MtCommon
	{
		void SetSchema(string schema);
		void SetValidationSchema(string schema);
		/// <summary>root/ErrorCode: 0 valid, 2 incomplete, else an error with root/Description.</summary>
		string ValidateConceptEx(string entry, int option1, int option2, int option3, ref string validEntry);
		string SaveMultimedia(string entry, string folder, object termbaseConnector);
		string GetMultimedia(string entry, string folder, object termbaseConnector);
		void SetStyleSheet(string sourceIndex, string targetIndex, string layout);
		string ApplyStyleSheet(object termbaseConnector, string entry);
		string ApplyExport(string entry, string exportDefinition, string sourceIndex, string targetIndex, ref int numReplaced);
		string MergeEntries(string newEntry, string currentEntry);
	}

	public class MtCommonClass : MtCommon
	{
		private string schema;
		private string validationSchema;
		private string layoutSource;
		private string layoutTarget;
		private XmlElement layout;

		public void SetSchema(string schema)
		{
			this.schema = schema;
		}

		public void SetValidationSchema(string schema)
		{
			validationSchema = schema;
		}

		/// <summary>
		/// 1: not a conceptGrp; 3: a languageGrp of an index the validation schema does not have;
		/// 2: no index holds a term (the index level is mandatory).
		/// </summary>
		public string ValidateConceptEx(string entry, int option1, int option2, int option3, ref string validEntry)
		{
			string description = "";
			int code;
			XmlDocument xmlEntry = new XmlDocument();
			try
			{
				xmlEntry.LoadXml(entry);
				code = Check(xmlEntry.DocumentElement, IndexesOf(validationSchema != null ? validationSchema : schema), out description);
				validEntry = xmlEntry.DocumentElement.OuterXml;
			}
			catch (XmlException e)
			{
				code = 1;
				description = e.Message;
			}
			XmlDocument result = new XmlDocument();
			result.LoadXml("<validation><ErrorCode/><Description/></validation>");
			result.DocumentElement["ErrorCode"].InnerText = code.ToString();
			result.DocumentElement["Description"].InnerText = description;
			return result.OuterXml;
		}

		/// <summary>
		/// Multimedia field values are file names the stand-in keeps as they are.
		/// </summary>
		public string SaveMultimedia(string entry, string folder, object termbaseConnector)
		{
			return entry;
		}

		public string GetMultimedia(string entry, string folder, object termbaseConnector)
		{
			return entry;
		}

		public void SetStyleSheet(string sourceIndex, string targetIndex, string layout)
		{
			layoutSource = sourceIndex;
			layoutTarget = targetIndex;
			this.layout = OutputOf(layout);
		}

		public string ApplyStyleSheet(object termbaseConnector, string entry)
		{
			XmlElement concept = Load(entry);
			bool fields = layout["Fields"] == null || layout["Fields"].InnerText != "false";
			StringBuilder text = new StringBuilder("Entry " + Text(concept["concept"]) + "\n");
			if (fields)
				AppendFields(text, concept, "  ");
			foreach (XmlElement languageGrp in LanguageGrps(concept, Text(layout["Indexes"]), layoutSource, layoutTarget))
			{
				ArrayList terms = new ArrayList();
				foreach (XmlElement term in languageGrp.SelectNodes("termGrp/term"))
					terms.Add(term.InnerText);
				text.Append(languageGrp["language"].GetAttribute("type") + ": " + String.Join("; ", (string[])terms.ToArray(typeof(string))) + "\n");
				if (!fields)
					continue;
				AppendFields(text, languageGrp, "  ");
				foreach (XmlElement termGrp in languageGrp.SelectNodes("termGrp"))
					AppendFields(text, termGrp, "  " + termGrp["term"].InnerText + " - ");
			}
			return text.ToString();
		}

		/// <summary>
		/// numReplaced is the number of languageGrps and descripGrps the definition left out.
		/// </summary>
		public string ApplyExport(string entry, string exportDefinition, string sourceIndex, string targetIndex, ref int numReplaced)
		{
			XmlElement definition = OutputOf(exportDefinition);
			XmlElement concept = Load(entry);
			ArrayList kept = LanguageGrps(concept, Text(definition["Indexes"]), sourceIndex, targetIndex);
			numReplaced = 0;
			foreach (XmlElement languageGrp in List(concept.SelectNodes("languageGrp")))
			{
				if (!kept.Contains(languageGrp))
				{
					concept.RemoveChild(languageGrp);
					numReplaced++;
				}
			}
			if (Text(definition["Fields"]) == "false")
			{
				foreach (XmlElement descripGrp in List(concept.SelectNodes("descendant::descripGrp[not(ancestor::descripGrp)]")))
				{
					descripGrp.ParentNode.RemoveChild(descripGrp);
					numReplaced++;
				}
			}
			return concept.OuterXml;
		}

		/// <summary>
		/// The current entry keeps its id, class and history and gains what only the new one has:
		/// entry fields, indexes, and per index its fields and terms (compared by their text).
		/// </summary>
		public string MergeEntries(string newEntry, string currentEntry)
		{
			XmlElement current = Load(currentEntry);
			XmlElement added = Load(newEntry);
			XmlNode firstIndex = current["languageGrp"];
			foreach (XmlElement descripGrp in added.SelectNodes("descripGrp"))
				if (!HasSame(current, descripGrp))
					current.InsertBefore(current.OwnerDocument.ImportNode(descripGrp, true), firstIndex);
			foreach (XmlElement languageGrp in added.SelectNodes("languageGrp"))
			{
				XmlElement target = (XmlElement)current.SelectSingleNode("languageGrp[language/@type = \"" + languageGrp["language"].GetAttribute("type") + "\"]");
				if (target == null)
				{
					current.AppendChild(current.OwnerDocument.ImportNode(languageGrp, true));
					continue;
				}
				foreach (XmlElement child in languageGrp.SelectNodes("descripGrp | termGrp"))
					if (!HasSame(target, child))
						target.AppendChild(current.OwnerDocument.ImportNode(child, true));
			}
			return current.OuterXml;
		}

		/// <summary>
		/// The error code ValidateConceptEx answers (indexes null: any index is accepted).
		/// </summary>
		internal static int Check(XmlElement concept, ArrayList indexes, out string description)
		{
			description = "";
			if (concept.Name != "conceptGrp")
			{
				description = "The entry is not an MtiX conceptGrp.";
				return 1;
			}
			foreach (XmlElement language in concept.SelectNodes("languageGrp/language"))
			{
				if (indexes != null && !indexes.Contains(language.GetAttribute("type")))
				{
					description = "The termbase has no index '" + language.GetAttribute("type") + "'.";
					return 3;
				}
			}
			if (concept.SelectSingleNode("languageGrp/termGrp/term[normalize-space() != '']") == null)
			{
				description = "The entry holds no term.";
				return 2;
			}
			return 0;
		}

		/// <summary>
		/// The index names of a schema or definition (its Languages/ItemText), or null when it
		/// names none.
		/// </summary>
		internal static ArrayList IndexesOf(string schema)
		{
			if (schema == null || schema == "")
				return null;
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(schema);
			ArrayList indexes = new ArrayList();
			foreach (XmlElement text in doc.SelectNodes("//Languages/ItemText"))
				indexes.Add(text.InnerText);
			return indexes.Count == 0 ? null : indexes;
		}

		/// <summary>
		/// The input model whose empty entry has one languageGrp with an empty term per index of
		/// the definition.
		/// </summary>
		internal static string InputModelOf(XmlDocument definition)
		{
			XmlDocument model = new XmlDocument();
			model.LoadXml("<Output><EmptyEntry><conceptGrp/></EmptyEntry></Output>");
			XmlElement concept = model.DocumentElement["EmptyEntry"]["conceptGrp"];
			foreach (XmlElement text in definition.SelectNodes("//Languages/ItemText"))
			{
				XmlElement language = model.CreateElement("language");
				language.SetAttribute("type", text.InnerText);
				language.SetAttribute("lang", LocaleOf(text));
				XmlElement languageGrp = model.CreateElement("languageGrp");
				languageGrp.AppendChild(language);
				languageGrp.AppendChild(model.CreateElement("termGrp")).AppendChild(model.CreateElement("term"));
				concept.AppendChild(languageGrp);
			}
			return model.OuterXml;
		}

		/// <summary>
		/// Whether the filter object's conditions hold for the entry (see the top of the file).
		/// </summary>
		internal static bool FilterMatch(XmlElement concept, string filter, string sourceIndex, string targetIndex)
		{
			XmlElement definition = OutputOf(filter);
			XmlElement term = definition["Term"];
			bool match = term == null;
			foreach (XmlElement languageGrp in LanguageGrps(concept, Text(definition["Indexes"]), sourceIndex, targetIndex))
				foreach (XmlElement value in languageGrp.SelectNodes("termGrp/term"))
					match = match || Contains(value.InnerText, term.InnerText);
			XmlElement field = definition["Field"];
			if (field == null || !match)
				return match;
			foreach (XmlElement descrip in concept.SelectNodes(".//descrip"))
				if (descrip.GetAttribute("type") == field.GetAttribute("type") && Contains(descrip.InnerText, field.InnerText))
					return true;
			return false;
		}

		/// <summary>
		/// The Output element of a stored object, the object itself when it has none.
		/// </summary>
		internal static XmlElement OutputOf(string xml)
		{
			XmlElement root = Load(xml);
			XmlElement output = (XmlElement)root.SelectSingleNode("descendant-or-self::Output");
			return output != null ? output : root;
		}

		internal static XmlElement Load(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			return doc.DocumentElement;
		}

		internal static ArrayList List(XmlNodeList nodes)
		{
			ArrayList list = new ArrayList();
			foreach (XmlNode node in nodes)
				list.Add(node);
			return list;
		}

		/// <summary>
		/// The locale of a definition's index: the ItemLocale before its ItemText, else "".
		/// </summary>
		internal static string LocaleOf(XmlElement text)
		{
			XmlElement locale = text.PreviousSibling as XmlElement;
			return locale != null && locale.Name == "ItemLocale" ? locale.InnerText : "";
		}

		private static string Text(XmlElement element)
		{
			return element == null ? "" : element.InnerText.Trim();
		}

		private static bool Contains(string text, string part)
		{
			return text.ToLowerInvariant().IndexOf(part.ToLowerInvariant()) >= 0;
		}

		/// <summary>
		/// The entry's languageGrps that an Indexes value selects, in its order.
		/// </summary>
		private static ArrayList LanguageGrps(XmlElement concept, string indexes, string sourceIndex, string targetIndex)
		{
			ArrayList labels = new ArrayList();
			if (indexes != "target")
				labels.Add(sourceIndex);
			if (indexes != "source" && targetIndex != sourceIndex)
				labels.Add(targetIndex);
			ArrayList selected = new ArrayList();
			foreach (string label in labels)
				selected.Add(concept.SelectSingleNode("languageGrp[language/@type = \"" + label + "\"]"));
			if (indexes == "all" || indexes == "")
				selected = List(concept.SelectNodes("languageGrp"));
			while (selected.Contains(null))
				selected.Remove(null);
			return selected;
		}

		private static void AppendFields(StringBuilder text, XmlElement parent, string indent)
		{
			foreach (XmlElement descrip in parent.SelectNodes("descripGrp/descrip"))
			{
				text.Append(indent + descrip.GetAttribute("type") + ": " + descrip.InnerText + "\n");
				AppendFields(text, (XmlElement)descrip.ParentNode, indent + "  ");
			}
		}

		/// <summary>
		/// Terms are the same when their text is; fields when all their text is.
		/// </summary>
		private static bool HasSame(XmlElement parent, XmlElement child)
		{
			string path = child.Name == "termGrp" ? "term" : ".";
			foreach (XmlElement existing in parent.SelectNodes(child.Name))
				if (existing.SelectSingleNode(path).InnerText == child.SelectSingleNode(path).InnerText)
					return true;
			return false;
		}
	}
}
