/*
 * Contract exposing a WizardPageCollection plus two parameterless hooks, OnBeforeShow and
 * OnAfterShow.
 */
namespace Drarovex.MultiTerm.Wizard
{
	public interface IWizardPagesHost
	{
		WizardPageCollection Pages { get; }
		void OnBeforeShow();
		void OnAfterShow();
	}
}
