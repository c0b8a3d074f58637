/*
 * Builds the list of termbase indexes from the server's language list. Each index gets its label,
 * its locale and a permission derived from the server's lists of readable and writable indexes.
 */
using System.Xml;
using System.Collections;
using Drarovex.MultiTerm.Utility;

namespace Drarovex.MultiTerm.Client
{
	/// <summary>
	/// Summary description for TermbaseIndexes.
	/// </summary>
	public class TermbaseIndexes : IEnumerable
	{
		private TermbaseIndex[] indexes;

		internal TermbaseIndexes(Termbase termbase, XmlDocument xmlIndexes)
		{
			this.Init(termbase, xmlIndexes);
		}

		public IEnumerator GetEnumerator()
		{
			return this.indexes.GetEnumerator();
		}

		public int Count
		{
			get { return this.indexes.Length; }
		}

		public TermbaseIndex this[int index]
		{
			get { return this.indexes[index]; }
		}

		/// <summary>
		/// Linear, case-sensitive search that returns the first index with that label, or null.
		/// </summary>
		public TermbaseIndex this[string label]
		{
			get
			{
				for (int i=0; i < this.indexes.Length; i++)
				{
					if (this.indexes[i].Label == label)
						return this.indexes[i];
				}
				return null;
			}
		}

		/// <summary>
		/// There is one ListValue element per index, in order; the label is its TextChild text and
		/// the locale its locale attribute. An index is readable or writable when the matching list
		/// holds an index element whose name equals the label exactly. GetPermissionType combines
		/// the two flags.
		/// </summary>
		private void Init(Termbase termbase, XmlDocument xmlIndexes)
		{
			XmlNodeList indexNodes = xmlIndexes.DocumentElement.SelectNodes("ListValue");
			this.indexes = new TermbaseIndex[indexNodes.Count];

			XmlDocument xmlReadIndexes = new XmlDocument();
			xmlReadIndexes.LoadXml(termbase.TermbaseConnector.LanguagesRead);

			XmlDocument xmlWriteIndexes = new XmlDocument();
			xmlWriteIndexes.LoadXml(termbase.TermbaseConnector.LanguagesWrite);

			for (int i=0; i < indexNodes.Count; i++)
			{
				XmlElement indexNode = (XmlElement)indexNodes[i];
				string label = indexNode["TextChild"].InnerText;
				string locale = indexNode.GetAttribute("locale");

				bool readAccessOK = xmlReadIndexes.DocumentElement.SelectSingleNode("index[name/text() = " + XmlUtility.XPathLiteral(label) + "]") != null;
				bool writeAccessOK = xmlWriteIndexes.DocumentElement.SelectSingleNode("index[name/text() = " + XmlUtility.XPathLiteral(label) + "]") != null;

				this.indexes[i] = new TermbaseIndex(label, locale, DataTypes.GetPermissionType(readAccessOK, writeAccessOK));
			}
		}
	}
}
