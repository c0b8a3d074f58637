// Stand-in for the terminology server's COM interop (Drarovex.Interop.*), which cannot be had
// here: the termbase definition wizard (used by Termbases.CreateWithWizard and to edit a
// termbase's definition).

using System;

namespace Drarovex.Interop.MtTermbaseDefinition
{
	public class MtTermBaseDefinitionClass : MtCommonAccessBase
	{
		public override void ShowWizard()
		{
			throw new NotImplementedException(); // TODO(issue 6): let the user pick an existing definition file
		}
	}
}
