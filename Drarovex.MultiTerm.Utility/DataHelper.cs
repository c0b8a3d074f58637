/*
 * Each property is one "property" element under the root, with its name in a name attribute. A
 * null string is marked null="true", and a nested helper is marked nested="true" with its items
 * copied in as children. Setting an existing name replaces that element where it stands, so the
 * order follows the first set. The ref getters leave the caller's value alone when the name is
 * missing.
 */
using System;
using System.Collections;
using System.Xml;

namespace Drarovex.MultiTerm.Utility
{
	/// <summary>
	/// Ordered property bag kept as XML: string values and nested helpers under names that may be any
	/// string, or anonymous (null name). Enumeration returns the names in insertion order; an anonymous
	/// entry is returned under a generated key that GetProperty resolves.
	/// </summary>
	public class DataHelper : IEnumerable
	{
		private const string RootName = "data";
		private const string ItemName = "property";
		/// <summary>
		/// A generated key is this prefix plus the item's index among all property elements, so an
		/// unnamed third item gets prefix + "2".
		/// </summary>
		private const string AnonymousKey = "\u0001anonymous:";

		private XmlDocument document;

		public DataHelper()
		{
			document = new XmlDocument();
			document.AppendChild(document.CreateElement(RootName));
		}

		/// <summary>
		/// The properties as a document with one root element. Setting it takes a copy.
		/// </summary>
		public XmlDocument Content
		{
			get
			{
				XmlDocument copy = new XmlDocument();
				copy.AppendChild(copy.ImportNode(document.DocumentElement, true));
				return copy;
			}
			set
			{
				document = new XmlDocument();
				// A null document, or one without a root, gives an empty bag; otherwise the given
				// root is kept under its own name.
				if (value != null && value.DocumentElement != null)
					document.AppendChild(document.ImportNode(value.DocumentElement, true));
				else
					document.AppendChild(document.CreateElement(RootName));
			}
		}

		public void SetProperty(string name, string value)
		{
			XmlElement item = NewItem(name);
			// null and "" differ: "" becomes an empty element and reads back as "", while null
			// reads back as null.
			if (value == null)
				item.SetAttribute("null", "true");
			else if (value.Trim().Length == 0 && value.Length > 0)
				// Whitespace-only text is dropped by a plain XmlDocument.Load; CDATA keeps it.
				item.AppendChild(document.CreateCDataSection(value));
			else
				item.InnerText = value;
		}

		public void SetProperty(string name, DataHelper value)
		{
			XmlElement item = NewItem(name);
			item.SetAttribute("nested", "true");
			// A null helper still gives an empty nested element, which GetProperty returns as an
			// empty helper rather than null.
			if (value != null)
			{
				foreach (XmlNode child in value.document.DocumentElement.ChildNodes)
					item.AppendChild(document.ImportNode(child, true));
			}
		}

		public void GetProperty(string name, ref string value)
		{
			XmlElement item = Find(name);
			if (item != null)
				value = item.GetAttribute("null") == "true" ? null : item.InnerText;
		}

		public void GetProperty(string name, ref int value)
		{
			string text = null;
			GetProperty(name, ref text);
			// A missing or null property leaves value unchanged; text that is not a number makes
			// int.Parse throw FormatException.
			if (text != null)
				value = int.Parse(text);
		}

		public void GetProperty(string name, ref bool value)
		{
			string text = null;
			GetProperty(name, ref text);
			if (text != null)
				value = bool.Parse(text);
		}

		public void GetProperty(string name, ref DataHelper value)
		{
			XmlElement item = Find(name);
			if (item == null)
				return;
			DataHelper nested = new DataHelper();
			foreach (XmlNode child in item.ChildNodes)
			{
				// Only elements are copied, so a string property read as a helper gives an empty
				// helper.
				if (child is XmlElement)
					nested.document.DocumentElement.AppendChild(nested.document.ImportNode(child, true));
			}
			value = nested;
		}

		public IEnumerator GetEnumerator()
		{
			ArrayList keys = new ArrayList();
			int position = 0;
			foreach (XmlElement item in Items())
			{
				// position also counts named items, so items a, unnamed, b give keys "a", prefix +
				// "1", "b", matching the index Find uses.
				keys.Add(item.HasAttribute("name") ? item.GetAttribute("name") : AnonymousKey + position);
				position++;
			}
			return keys.GetEnumerator();
		}

		private XmlNodeList Items()
		{
			return document.DocumentElement.SelectNodes(ItemName);
		}

		private XmlElement Find(string name)
		{
			// With a null name nothing is found, so NewItem appends a new anonymous item each
			// time.
			if (name == null)
				return null;
			XmlNodeList items = Items();
			foreach (XmlElement item in items)
			{
				if (item.HasAttribute("name") && item.GetAttribute("name") == name)
					return item;
			}
			// Stored names are checked first, so a stored name equal to a generated key wins; the
			// indexed item is returned only when it has no name.
			if (name.StartsWith(AnonymousKey))
			{
				int position = int.Parse(name.Substring(AnonymousKey.Length));
				if (position < items.Count && !((XmlElement)items[position]).HasAttribute("name"))
					return (XmlElement)items[position];
			}
			return null;
		}

		private XmlElement NewItem(string name)
		{
			XmlElement item = document.CreateElement(ItemName);
			// Setting under a generated key finds the anonymous item and replaces it with one
			// named by that key.
			XmlElement old = Find(name);
			if (name != null)
				item.SetAttribute("name", name);
			if (old != null)
				document.DocumentElement.ReplaceChild(item, old);
			else
				document.DocumentElement.AppendChild(item);
			return item;
		}
	}

	/// <summary>
	/// The out forms of DataHelper.GetProperty: a missing property gives null, 0 or false.
	/// </summary>
	public static class DataHelperExtensions
	{
		public static void GetProperty(this DataHelper dataHelper, string name, out string value)
		{
			// The ref getter assigns only when the property exists, so this default is what a
			// missing name yields.
			value = null;
			dataHelper.GetProperty(name, ref value);
		}

		public static void GetProperty(this DataHelper dataHelper, string name, out int value)
		{
			value = 0;
			dataHelper.GetProperty(name, ref value);
		}

		public static void GetProperty(this DataHelper dataHelper, string name, out bool value)
		{
			value = false;
			dataHelper.GetProperty(name, ref value);
		}

		public static void GetProperty(this DataHelper dataHelper, string name, out DataHelper value)
		{
			value = null;
			dataHelper.GetProperty(name, ref value);
		}
	}
}
