// Stand-in for the terminology server's COM interop (Drarovex.Interop.*), which cannot be had
// here: the object editing wizards (export, import, filter, input model, layout). They hand back
// what they were given; the termbase definition wizard is in DefinitionWizard.cs.

using System;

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
	public class MtExportClass : Drarovex.Interop.MtTermbaseDefinition.MtCommonAccessBase
	{
		public override void ShowWizard()
		{
			throw new NotImplementedException(); // TODO(issue 7): in execution mode, export the termbase's entries
		}
	}
}

namespace Drarovex.Interop.MtImport
{
	public class MtImportClass : Drarovex.Interop.MtTermbaseDefinition.MtCommonAccessBase
	{
		public override void ShowWizard()
		{
			throw new NotImplementedException(); // TODO(issue 7): in execution mode, import the MtiX file's entries
		}
	}
}

namespace Drarovex.Interop.MtFilter
{
	public class MtFilterClass : Drarovex.Interop.MtTermbaseDefinition.MtCommonAccessBase
	{
		public override void ShowWizard()
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}
	}
}

namespace Drarovex.Interop.MtInputModel
{
	public class MtInputModelClass : Drarovex.Interop.MtTermbaseDefinition.MtCommonAccessBase
	{
		public override void ShowWizard()
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}
	}
}

namespace Drarovex.Interop.MtStyleSheet
{
	public class MtStyleSheetClass : Drarovex.Interop.MtTermbaseDefinition.MtCommonAccessBase
	{
		public override void ShowWizard()
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}
	}
}
