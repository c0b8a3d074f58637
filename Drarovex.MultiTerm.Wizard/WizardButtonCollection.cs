using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;

namespace Drarovex.MultiTerm.Wizard
{
	/// <summary>
	/// The wizard's buttons under the decimal value of their WizardButtons flag ("1", "2", ...).
	/// </summary>
	public class WizardButtonCollection
	{
		private ListDictionary buttons = new ListDictionary();

		public void Add(string key, Button button)
		{
			buttons.Add(key, button);
		}

		public ICollection Keys
		{
			get { return buttons.Keys; }
		}

		public Button this[string key]
		{
			get { return (Button)buttons[key]; }
		}
	}
}
