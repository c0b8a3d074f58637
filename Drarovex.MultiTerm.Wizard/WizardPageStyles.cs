namespace Drarovex.MultiTerm.Wizard
{
	/// <summary>
	/// Combinations of WizardPage.WizardPageStyle for WizardPage.Style.
	/// </summary>
	public class WizardPageStyles
	{
		public const int Welcome = (int)(WizardPage.WizardPageStyle.Title | WizardPage.WizardPageStyle.Picture);
	}
}
