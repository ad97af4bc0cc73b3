/*
 * Opens the version window, checks its label and that its accept button hides it, without a
 * prepared program folder.
 */
using System.Windows.Forms;
using Xunit;

namespace MobileMailService3.Tests
{
	public class VersionTests
	{
		[Fact]
		public void ShowsVersion31AndOkCloses()
		{
			VersionForm form = new VersionForm();
			form.Show();

			Assert.Equal("バージョン 3.1", VersionLabel(form).Text);
			// AcceptButton is the OK button, so clicking it should leave the form hidden.
			form.AcceptButton.PerformClick();
			Assert.False(form.Visible);
		}

		private static Label VersionLabel(VersionForm form)
		{
			return (Label)form.Controls["labelVersion"];
		}
	}
}
