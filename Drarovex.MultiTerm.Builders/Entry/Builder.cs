using System;
using System.Xml;
using Drarovex.MultiTerm.Builders.TermbaseDefinition;
using Drarovex.MultiTerm.Utility;

namespace Drarovex.MultiTerm.Builders.Entry
{
	/// <summary>
	/// Builds entries
	/// </summary>
	public class Builder
	{
		private DescriptiveFields fields;
		private Indexes indexes;

		/// <summary>
		/// Constructor
		/// </summary>
		public Builder()
		{
		}

		/// <summary>
		/// Gets or sets the indexes to add to the entry
		/// </summary>
		public Indexes Indexes
		{
			get { return indexes; }
			set { indexes = value; }
		}

		/// <summary>
		/// Gets or sets the descriptive fields to add to the entry
		/// </summary>
		public DescriptiveFields Fields
		{
			get { return fields; }
			set { fields = value; }
		}

		/// <summary>
		/// Gets the entry
		/// </summary>
		public XmlDocument Content
		{
			get { return MakeEntry();}
		}

		/// <summary>
		/// A new document is built on every read of Content, so it always reflects the current
		/// Fields and Indexes.
		/// </summary>
		private XmlDocument MakeEntry()
		{
			XmlDocument xmlOutput = new XmlDocument();
			xmlOutput.LoadXml("<conceptGrp/>");

			XmlElement conceptGroupElement = xmlOutput.DocumentElement;
			CreateDescriptiveFields(conceptGroupElement, fields);
			// Entry-level descripGrp elements are appended before any languageGrp, so they come
			// first under conceptGrp.
			CreateIndexes(conceptGroupElement);

			// remove empty languageGrps
			XmlNodeList languageGroupElementList = conceptGroupElement.SelectNodes("languageGrp");

			// A language group whose terms were all empty has no termGrp and is dropped, together
			// with any index fields it held. The list is walked from its end by index, since
			// removing a node ends an enumeration of the list.
			for (int i = languageGroupElementList.Count - 1; i >= 0; i--)
			{
				XmlElement languageGroupElement = (XmlElement)languageGroupElementList[i];
				if (languageGroupElement.SelectNodes("termGrp").Count == 0)
				{
					conceptGroupElement.RemoveChild(languageGroupElement);
				}
			}

			return xmlOutput;
		}

		/// <summary>
		/// A null collection adds nothing. A field with an empty value is skipped together with all
		/// its child fields. Children go inside the parent's descripGrp, after its descrip.
		/// </summary>
		private void CreateDescriptiveFields(XmlElement xmlParent, DescriptiveFields fields)
		{
			if (fields == null)
				return;

			foreach (DescriptiveField field in fields)
			{
				if (field.Value == "")
				{
					continue;
				}

				XmlElement descriptiveGroupElement = xmlParent.OwnerDocument.CreateElement("descripGrp");
				XmlElement descriptiveElement = xmlParent.OwnerDocument.CreateElement("descrip");
				// A duplicate-marked label such as "Note #2" becomes "Note", so repeated fields
				// share one type.
				string label = TermbaseDefinition.Builder.RemoveDuplicateMarks(field.Label);
				descriptiveElement.SetAttribute("type", label);
				descriptiveElement.InnerText = field.Value;
				descriptiveGroupElement.AppendChild(descriptiveElement);
				CreateDescriptiveFields(descriptiveGroupElement, field.Fields);
				xmlParent.AppendChild(descriptiveGroupElement);
			}
		}

		private void CreateIndexes(XmlElement xmlParent)
		{
			// Indexes must be set, because foreach over a null collection throws.
			foreach (Index index in indexes)
			{
				string label = TermbaseDefinition.Builder.RemoveDuplicateMarks(index.Label);
				// Indexes whose stripped labels match share one languageGrp, and the locale of the
				// first such index is kept.
				XmlElement languageGroupElement = (XmlElement)xmlParent.SelectSingleNode("languageGrp[language/@type = " + XmlUtility.XPathLiteral(label) + "]");
				if (languageGroupElement == null)
				{
					languageGroupElement = xmlParent.OwnerDocument.CreateElement("languageGrp");
					XmlElement languageElement = xmlParent.OwnerDocument.CreateElement("language");
					languageElement.SetAttribute("type", label);
					// The locale is stored upper-cased, e.g. "en-us" becomes "EN-US".
					languageElement.SetAttribute("lang", index.Locale.ToUpper());
					languageGroupElement.AppendChild(languageElement);
					xmlParent.AppendChild(languageGroupElement);
				}
				
				// Index fields come before terms in the group. Terms must be non-null, although
				// Fields may be null.
				CreateDescriptiveFields(languageGroupElement, index.Fields);
				CreateTerms(languageGroupElement, index.Terms);
			}
		}

		private void CreateTerms(XmlElement xmlParent, Terms terms)
		{
			foreach (Term term in terms)
			{
				// An empty term produces no termGrp, and its fields are dropped with it.
				if (term.Value == "")
				{
					continue;
				}

				// <termGrp> element
				XmlElement termGroupElement = xmlParent.OwnerDocument.CreateElement("termGrp");

				// <term> element
				XmlElement termElement = xmlParent.OwnerDocument.CreateElement("term");
				termElement.InnerText = term.Value;
				termGroupElement.AppendChild(termElement);

				// descriptive fields
				CreateDescriptiveFields(termGroupElement, term.Fields);
				xmlParent.AppendChild(termGroupElement);
			}
		}
	}
}
