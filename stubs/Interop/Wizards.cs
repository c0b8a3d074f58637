// Stand-in for the terminology server's COM interop (Drarovex.Interop.*), which cannot be had
// here: the object editing wizards (export, import, filter, input model, layout). They hand back
// what they were given, except that the import and export wizards, run for execution, move the
// entries between the termbase and the MtiX file their definition names (see Common.cs). The
// termbase definition wizard is in DefinitionWizard.cs.

using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using Drarovex.Interop.MtServerConnector;

namespace Drarovex.Interop.MtTermbaseDefinition
{
	public interface IMtCommonAccess
	{
		void Init(object termbaseConnector, et_Processing processing);
		void InitObject(string xml);
		void ShowWizard();
		void SetDefinitionName(string name);
		void SetDescription(string description);
		string GetDefinitionName();
		string GetDescription();
		string GetObject();
	}

	/// <summary>
	/// What the six wizards share: they keep what they are given and return it.
	/// </summary>
	public abstract class MtCommonAccessBase : IMtCommonAccess
	{
		protected object termbaseConnector;
		protected et_Processing processing;
		protected string xmlObject;
		protected string definitionName;
		protected string description;

		public void Init(object termbaseConnector, et_Processing processing)
		{
			this.termbaseConnector = termbaseConnector;
			this.processing = processing;
		}

		public void InitObject(string xml)
		{
			xmlObject = xml;
		}

		public abstract void ShowWizard();

		public void SetDefinitionName(string name)
		{
			definitionName = name;
		}

		public void SetDescription(string description)
		{
			this.description = description;
		}

		public string GetDefinitionName()
		{
			return definitionName;
		}

		public string GetDescription()
		{
			return description;
		}

		public string GetObject()
		{
			return xmlObject;
		}
	}
}

namespace Drarovex.Interop.MtExport
{
	using Drarovex.Interop.MtTermbaseDefinition;

	public class MtExportClass : Drarovex.Interop.MtTermbaseDefinition.MtCommonAccessBase
	{
		public override void ShowWizard()
		{
			if (processing != et_Processing.et_Processing_Execution)
				return;
			TermbaseConnectorClass termbase = (TermbaseConnectorClass)termbaseConnector;
			ArrayList indexes = termbase.Indexes();
			string source = (string)indexes[0];
			string target = (string)indexes[indexes.Count > 1 ? 1 : 0];
			Drarovex.Interop.MtCommon.MtCommonClass common = new Drarovex.Interop.MtCommon.MtCommonClass();
			XmlElement definition = Drarovex.Interop.MtCommon.MtCommonClass.OutputOf(xmlObject);
			// As the conversion's MtiXWriter writes it: UTF-16, <mtf> around the conceptGrps.
			using (StreamWriter writer = new StreamWriter(File.Create(definition["File"].InnerText.Trim()), Encoding.Unicode))
			{
				writer.WriteLine("<mtf>");
				int numReplaced = 0;
				foreach (XmlElement concept in termbase.Concepts())
					writer.Write(common.ApplyExport(concept.OuterXml, xmlObject, source, target, ref numReplaced));
				writer.WriteLine("</mtf>");
			}
		}
	}
}

namespace Drarovex.Interop.MtImport
{
	using Drarovex.Interop.MtTermbaseDefinition;

	public class MtImportClass : Drarovex.Interop.MtTermbaseDefinition.MtCommonAccessBase
	{
		public override void ShowWizard()
		{
			if (processing != et_Processing.et_Processing_Execution)
				return;
			XmlDocument file = new XmlDocument();
			file.Load(Drarovex.Interop.MtCommon.MtCommonClass.OutputOf(xmlObject)["File"].InnerText.Trim());
			foreach (XmlElement concept in file.DocumentElement.SelectNodes("conceptGrp"))
				((TermbaseConnectorClass)termbaseConnector).Import(concept);
		}
	}
}

namespace Drarovex.Interop.MtFilter
{
	public class MtFilterClass : Drarovex.Interop.MtTermbaseDefinition.MtCommonAccessBase
	{
		public override void ShowWizard()
		{
		}
	}
}

namespace Drarovex.Interop.MtInputModel
{
	public class MtInputModelClass : Drarovex.Interop.MtTermbaseDefinition.MtCommonAccessBase
	{
		public override void ShowWizard()
		{
		}
	}
}

namespace Drarovex.Interop.MtStyleSheet
{
	public class MtStyleSheetClass : Drarovex.Interop.MtTermbaseDefinition.MtCommonAccessBase
	{
		public override void ShowWizard()
		{
		}
	}
}
