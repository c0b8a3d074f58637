/*
 * Builds an XML termbase definition from field and index settings: a tree of entry, index and term
 * nodes, a list of languages and a list of field definitions. Content rebuilds the document from
 * the current properties on every read, so Indexes and DescriptiveFields must be set before
 * reading it. CreateFromEntryBuilder can first derive per-level field sets from a sample entry; a
 * level whose set is null falls back to DescriptiveFields. Each label is looked up in
 * DescriptiveFields to get its renamed label and then stripped of its " #n" duplicate mark, and a
 * name already present at that place is skipped.
 */
using System;
using System.Collections;
using System.Xml;
using Drarovex.MultiTerm.Utility;

namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	/// <summary>
	/// Builds a termbase definition
	/// </summary>
	public class Builder
	{
		private Indexes indexes;
		private DescriptiveFields fields;  // holds all descriptive fields
		private HistoryFields historyFields;
		private DescriptiveFields entryFields;  // holds the descriptive fields that are filled in at the entry level
		private DescriptiveFields indexFields;  // holds the descriptive fields that are filled in at the index level
		private DescriptiveFields termFields;  // holds the descriptive fields that are filled in at the term level
		/// <summary>
		/// Type names written into each field's Structure, indexed by the FieldTypes value, so
		/// their positions must stay in line with that enum's order.
		/// </summary>
		private string[] fieldTypesText;

		public static string RemoveDuplicateMarks(string fieldLabel)
		{
			// With no " #" LastIndexOf gives -1, so this takes the label from its second
			// character; the Replace below then finds nothing and the label comes back unchanged.
			string indexString = fieldLabel.Substring(fieldLabel.LastIndexOf(" #") + 2);
			try
			{
				// For "Note #2" the text "2" parses and "Note" is returned; for "Item #x", or a
				// number too large for Int32, parsing throws and the catch returns the label as it
				// was.
				int number = Int32.Parse(indexString);
				return fieldLabel.Replace(" #" + indexString, "");
			}
			catch
			{
				return fieldLabel;
			}
		}

		/// <summary>
		/// The inverse of RemoveDuplicateMarks, in place: every label that occurs more than once
		/// becomes "L #1", "L #2", ... in array order; a label that occurs once stays as it is.
		/// Labels are compared exactly, as RemoveDuplicateMarks' callers compare them.
		/// </summary>
		public static void MakeDuplicateMarks(string[] labels)
		{
			Hashtable counts = new Hashtable();
			foreach (string label in labels)
				counts[label] = (counts.Contains(label) ? (int)counts[label] : 0) + 1;

			Hashtable numbers = new Hashtable();
			// For ["A", "B", "A"] the counts are A=2 and B=1, so the array becomes ["A #1", "B",
			// "A #2"].
			for (int i = 0; i < labels.Length; i++)
			{
				if ((int)counts[labels[i]] > 1)
				{
					int number = (numbers.Contains(labels[i]) ? (int)numbers[labels[i]] : 0) + 1;
					numbers[labels[i]] = number;
					labels[i] = labels[i] + " #" + number.ToString();
				}
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public Builder()
		{
			fieldTypesText = new string[] {
											  "Text",
											  "Number", 
											  "Boolean", 
											  "Date",
											  "Picklist", 
											  "Multimedia File"};
		}

		/// <summary>
		/// Creates this instance from the specified entryBuilder
		/// </summary>
		/// <param name="entryBuilder">The entry builder</param>
		public void CreateFromEntryBuilder(Drarovex.MultiTerm.Builders.Entry.Builder entryBuilder)
		{
			// Each call starts with fresh per-level collections, replacing whatever was set
			// earlier.
			entryFields = new DescriptiveFields();
			indexFields = new DescriptiveFields();
			termFields = new DescriptiveFields();

			AddFieldsToCollection(entryBuilder.Fields, entryFields);

			foreach (Index index in entryBuilder.Indexes)
			{
				AddFieldsToCollection(index.Fields, indexFields);
				// Only the first term of each index supplies term-level fields, so every index
				// needs at least one term.
				AddFieldsToCollection(index.Terms[0].Fields, termFields);
			}
		}

		/// <summary>
		/// Gets or sets the indexes for this termbase
		/// </summary>
		public Indexes Indexes
		{
			get { return indexes; }
			set { indexes = value; }
		}

		/// <summary>
		/// Gets or sets the descriptive fields that will be used at all levels for this termbase
		/// </summary>
		public DescriptiveFields DescriptiveFields
		{
			get { return fields; }
			set { fields = value; }
		}

		/// <summary>
		/// Fields placed under the entry-level tree node; while null, CreateTree uses
		/// DescriptiveFields instead.
		/// </summary>
		public DescriptiveFields EntryFields
		{
			get { return entryFields; }
			set { entryFields = value; }
		}

		/// <summary>
		/// Fields placed under the index-level tree node; while null, CreateTree uses
		/// DescriptiveFields instead.
		/// </summary>
		public DescriptiveFields IndexFields
		{
			get { return indexFields; }
			set { indexFields = value; }
		}

		/// <summary>
		/// Fields placed under the term-level tree node; while null, CreateTree uses
		/// DescriptiveFields instead.
		/// </summary>
		public DescriptiveFields TermFields
		{
			get { return termFields; }
			set { termFields = value; }
		}

		/// <summary>
		/// Gets or sets the history fields that will be used for this termbase
		/// </summary>
		public HistoryFields HistoryFields
		{
			get { return historyFields; }
			set { historyFields = value; }
		}

		/// <summary>
		/// Gets the termbase definition
		/// </summary>
		public XmlDocument Content
		{
			get { return MakeDefinition(); }
		}

		private XmlDocument MakeDefinition()
		{
			XmlDocument xmlOutput = new XmlDocument();
			// The Schema element is left empty.
			xmlOutput.LoadXml("<Output><Object><Tree/><Languages/><TerminologyFields/></Object><Schema/></Output>");

			CreateTree(xmlOutput.DocumentElement["Object"]["Tree"]);
			CreateLanguages(xmlOutput.DocumentElement["Object"]["Languages"]);
			CreateFields(xmlOutput.DocumentElement["Object"]["TerminologyFields"]);

			return xmlOutput;
		}

		/// <summary>
		/// The three level nodes are nested, with index inside entry and term inside index, and
		/// each level also holds its own field nodes.
		/// </summary>
		private void CreateTree(XmlElement xmlParent)
		{
			// Create entry level node
			XmlElement entryXmlElement = CreateTreeNode(xmlParent, "Entry level", 0, 1, 1);
			if (entryFields != null)
				AppendDescriptiveFields(entryXmlElement, entryFields);
			else
				AppendDescriptiveFields(entryXmlElement, fields);

			// Create index level node
			XmlElement indexXmlElement = CreateTreeNode(entryXmlElement, "Index level", 2, 1, 1);
			if(indexFields != null)
				AppendDescriptiveFields(indexXmlElement, indexFields);
			else
				AppendDescriptiveFields(indexXmlElement, fields);

			// Create term level node
			XmlElement termXmlElement = CreateTreeNode(indexXmlElement, "Term level", 3, 1, 1);
			if(termFields != null)
				AppendDescriptiveFields(termXmlElement, termFields);
			else
				AppendDescriptiveFields(termXmlElement, fields);
		}

		/// <summary>
		/// The node is attached to its parent before it is filled and is returned, so callers can
		/// nest further nodes under it.
		/// </summary>
		private XmlElement CreateTreeNode(XmlElement xmlParent, string text, int nodeType, int mandatory, int multiple)
		{
			// Append Node
			XmlElement nodeElement = xmlParent.OwnerDocument.CreateElement("Node");
			nodeElement.SetAttribute("ID", "0");	
			xmlParent.AppendChild(nodeElement);

            // Create TextChild
			XmlElement textChildElement = xmlParent.OwnerDocument.CreateElement("TextChild");
			textChildElement.InnerText = text;
			nodeElement.AppendChild(textChildElement);

			// Append NodeType
			XmlElement nodeTypeElement = xmlParent.OwnerDocument.CreateElement("NodeType");
			nodeTypeElement.SetAttribute("xmlns:dt", "urn:schemas-microsoft-com:datatypes");
			// Declares the datatypes namespace on the element and types its text as i4; Mandatory
			// and Multiply below are typed boolean the same way.
			nodeTypeElement.SetAttribute("dt", "urn:schemas-microsoft-com:datatypes", "i4");
			nodeTypeElement.InnerText = nodeType.ToString();
			nodeElement.AppendChild(nodeTypeElement);

			// Mandatory
			XmlElement mandatoryElement = xmlParent.OwnerDocument.CreateElement("Mandatory");
			mandatoryElement.SetAttribute("xmlns:dt", "urn:schemas-microsoft-com:datatypes");
			mandatoryElement.SetAttribute("dt", "urn:schemas-microsoft-com:datatypes", "boolean");
			// The int flag is written as "1" or "0".
			mandatoryElement.InnerText = mandatory.ToString();
			nodeElement.AppendChild(mandatoryElement);

			// Dynamic
			XmlElement multiplyElement = xmlParent.OwnerDocument.CreateElement("Multiply");
			multiplyElement.SetAttribute("xmlns:dt", "urn:schemas-microsoft-com:datatypes");
			multiplyElement.SetAttribute("dt", "urn:schemas-microsoft-com:datatypes", "boolean");
			multiplyElement.InnerText = multiple.ToString();
			nodeElement.AppendChild(multiplyElement);

			// Labels
			XmlElement labelsElement = xmlParent.OwnerDocument.CreateElement("labels");
			nodeElement.AppendChild(labelsElement);

			// Description
			XmlElement descriptionElement = xmlParent.OwnerDocument.CreateElement("description");
			nodeElement.AppendChild(descriptionElement);

			return nodeElement;
		}

		/// <summary>
		/// Labels are resolved through this.fields, the full field set, not through the parameter,
		/// so every label in a per-level set must also exist in DescriptiveFields or the lookup
		/// returns null and throws.
		/// </summary>
		private void AppendDescriptiveFields(XmlElement xmlParent, DescriptiveFields fields)
		{
			for (int i = 0; i < fields.Count; i++)
			{
				DescriptiveField field = fields[i];
				string label = this.fields[field.Label].RenamedLabel;
				string nodeText = RemoveDuplicateMarks(label);

				// Sibling fields with the same stripped name share one node: "Note #1" and "Note
				// #2" give a single "Note", and only the first one adds its children.
				object existingNode = xmlParent.SelectSingleNode("Node/TextChild[text() = " + XmlUtility.XPathLiteral(nodeText) + "]");
				if (existingNode == null)
				{
					CreateTreeNode(xmlParent, nodeText, 1, 0, 1);
					if (field.Fields != null)
					{
						// LastChild is the node CreateTreeNode has just appended, so child fields
						// nest under their parent field.
						AppendDescriptiveFields((XmlElement)xmlParent.LastChild, field.Fields);
					}
				}
			}
		}

		private void CreateLanguages(XmlElement xmlParent)
		{
			for (int i=0; i<indexes.Count; i++)
			{
				CreateLanguage(xmlParent, indexes[i]);
			}
		}

		private void CreateLanguage(XmlElement xmlParent, Index index)
		{
			// Indexes "English #1" and "English #2" produce a single ItemLocale/ItemText pair.
			string nodeText = RemoveDuplicateMarks(index.RenamedLabel);

			object existingNode = xmlParent.SelectSingleNode("ItemText[text() = " + XmlUtility.XPathLiteral(nodeText) + "]");
			if (existingNode != null)
				return;

			// ItemLocale
			XmlElement itemLocaleElement = xmlParent.OwnerDocument.CreateElement("ItemLocale");
			itemLocaleElement.InnerText = index.Locale.ToUpper();

			// ItemText
			XmlElement itemTextElement = xmlParent.OwnerDocument.CreateElement("ItemText");
			itemTextElement.InnerText = nodeText;

			// Locale and text are appended as adjacent siblings, so each language is a pair of
			// elements rather than one wrapper element.
			xmlParent.AppendChild(itemLocaleElement);
			xmlParent.AppendChild(itemTextElement);
		}

		private void CreateFields(XmlElement xmlParent)
		{
			for (int i=0; i<fields.Count; i++)
			{
				CreateField(xmlParent, fields[i]);
			}
		}

		private void CreateField(XmlElement xmlParent, DescriptiveField field)
		{
			// The indexer returns the first field with this label.
			string label = fields[field.Label].RenamedLabel;
			string nodeText = RemoveDuplicateMarks(label);

			object existingNode = xmlParent.SelectSingleNode("Node/TextChild[text() = " + XmlUtility.XPathLiteral(nodeText) + "]");
			if (existingNode != null)
				return;

			// <Node>
			XmlElement nodeElement = xmlParent.OwnerDocument.CreateElement("Node");
			nodeElement.SetAttribute("ID", "0");	
			xmlParent.AppendChild(nodeElement);

			// <TextChild>
			XmlElement textChildElement = xmlParent.OwnerDocument.CreateElement("TextChild");
			textChildElement.InnerText = nodeText;
			nodeElement.AppendChild(textChildElement);

			// <Structure>
			XmlElement structureElement = xmlParent.OwnerDocument.CreateElement("Structure");
			CreateStructure(structureElement, field);
			nodeElement.AppendChild(structureElement);

			// <Description>
			XmlElement descriptionElement = xmlParent.OwnerDocument.CreateElement("Description");
			nodeElement.AppendChild(descriptionElement);
		}

		private void CreateStructure(XmlElement xmlParent, DescriptiveField field)
		{
			// <Type>
			XmlElement typeElement = xmlParent.OwnerDocument.CreateElement("Type");
			// The enum value is used directly as an array position.
			typeElement.InnerText = fieldTypesText[(int)field.Type];
			xmlParent.AppendChild(typeElement);

			// <History>
			XmlElement historyElement = xmlParent.OwnerDocument.CreateElement("History");
			historyElement.InnerText = "F";
			xmlParent.AppendChild(historyElement);

			CreatePicklist(xmlParent, field);
		}

		/// <summary>
		/// Picklist values go straight into Structure after Type and History; a null list adds
		/// nothing.
		/// </summary>
		private void CreatePicklist(XmlElement xmlParent, DescriptiveField field)
		{
			if (field.PicklistValues == null)
				return;

			for (int i=0; i<field.PicklistValues.Count; i++)
			{				
				// <PicklistValue>
				XmlElement picklistValueElement = xmlParent.OwnerDocument.CreateElement("PicklistValue");
				// Each picklist item must be a string or this cast throws.
				picklistValueElement.InnerText = (string)field.PicklistValues[i];
				xmlParent.AppendChild(picklistValueElement);
			}
		}

		private void AddFieldsToCollection(DescriptiveFields source, DescriptiveFields target)
		{
			foreach (DescriptiveField field in source)
			{
				// The first field with a label wins; a later field with the same label is skipped
				// together with all of its children.
				if (target[field.Label] == null)
				{
					// The copy starts with an empty child collection, and the recursive call below
					// then merges the source's children into it.
					DescriptiveField newField = new DescriptiveField(field);
					target.Add(newField);
					AddFieldsToCollection(field.Fields, newField.Fields);
				}
			}
		}
	}
}
