using System;
using System.Xml;

namespace Drarovex.MultiTerm.Utility
{
	public static class XmlUtility
	{
		/// <summary>
		/// Appends a deep copy of source, which may belong to another document, under targetParent.
		/// </summary>
		public static void CopyXmlElement(XmlElement targetParent, XmlElement source)
		{
			targetParent.AppendChild(targetParent.OwnerDocument.ImportNode(source, true));
		}

		/// <summary>
		/// The text as an XPath string literal: in double quotes, in single quotes when it holds a
		/// double quote, and joined with concat() when it holds both.
		/// </summary>
		public static string XPathLiteral(string text)
		{
			if (text.IndexOf('"') == -1)
				return "\"" + text + "\"";
			if (text.IndexOf('\'') == -1)
				return "'" + text + "'";
			return "concat(\"" + text.Replace("\"", "\", '\"', \"") + "\")";
		}
	}
}
