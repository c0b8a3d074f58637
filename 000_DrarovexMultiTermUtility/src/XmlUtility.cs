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
	}
}
