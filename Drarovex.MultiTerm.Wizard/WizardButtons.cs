/*
 * Bit values for the wizard buttons; the combined members add distinct bits, so each equals their
 * OR.
 */
namespace Drarovex.MultiTerm.Wizard
{
    public enum WizardButtons
	{
		None = 0,
		Next = 1,
		Back = 2,
		Finish = 4,
		Cancel = 8,
        Help = 16,
		AllWithFinish = Back + Cancel + Finish + Help,
		AllWithNext = Next + Back + Cancel + Help,
		All = Next + Back + Finish + Cancel + Help
	}
}
