/*
 * Interface with one parameterless void method, ShowSettingsDialog, for hosts to implement.
 */
namespace Drarovex.MultiTerm.Wizard
{
	public interface ISettingsDialogHost
	{
		void ShowSettingsDialog();
	}
}
