/*
 * Drives RenameDlg through a real modal loop: Rename types a name, a timer clicks the chosen
 * button while ShowDialog runs, and NewName is read once the dialog closes. The test expects OK to
 * give the trimmed name and Cancel to give an empty string.
 */
using System.Windows.Forms;
using Drarovex.MultiTerm.Client.Gui;
using Xunit;

namespace Drarovex.MultiTerm.Tests
{
	/// <summary>
	/// RenameDlg as another program shows it: a name typed, then OK or Cancel clicked.
	/// </summary>
	public class RenameDlgTests
	{
		[Fact]
		public void OkEnabledByNameAndGivesItOnlyOnOk()
		{
			Assert.Equal("New termbase", Rename(" New termbase ", "button1"));
			Assert.Equal("", Rename("New termbase", "button2"));
		}

		private static string Rename(string name, string button)
		{
			RenameDlg dialog = new RenameDlg();
			Button ok = (Button)dialog.Controls.Find("button1", true)[0];
			Assert.False(ok.Enabled);
			dialog.Controls.Find("textBox1", true)[0].Text = name;
			Assert.True(ok.Enabled);

			// ShowDialog blocks until the dialog closes, so the click has to come from a timer
			// tick inside its message loop; the tick stops the timer first so it clicks only once.
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				timer.Stop();
				((Button)dialog.Controls.Find(button, true)[0]).PerformClick();
			};
			timer.Start();
			dialog.ShowDialog();
			timer.Dispose();
			return dialog.NewName;
		}
	}
}
