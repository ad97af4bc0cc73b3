/*
 * Tests of the send history. An entry saved by one form must be read back by another. Clicking a
 * row writes its preview to tmp/his.htm and copies its pictogram gifs to tmp. With the grid
 * sorted, the preview and the Delete key act on the row shown.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MobileMailService3.Tests
{
	public class HistoryTests : ProgramFolder
	{
		[Fact]
		public void SavedHistoryIsReadBackAndItsPreviewIsWritten()
		{
			new HistoryForm().addHistory("friend@mobile.example", "件名{#12}", "一行目\n二行目");
			HistoryForm history = new HistoryForm();
			DataTable table = Field<DataTable>(history, "dataTableHistory");
			Assert.Equal("friend@mobile.example", table.Rows[0]["To"]);

			history.Show();
			Field<DataGrid>(history, "dataGridHistory").CurrentRowIndex = 0;
			Click(history, "dataGridHistory_Click");

			string html = File.ReadAllText("tmp/his.htm");
			// Same layout as the mail preview: bold subject, a rule, then the body with <BR> for
			// each line feed.
			Assert.Contains("<B>件名<IMG src=\"12.gif\"></B><HR>一行目<BR>二行目", html);
			Assert.True(File.Exists("tmp/12.gif"));
			Assert.EndsWith(@"tmp\his.htm", Field<Control>(history, "axWebBrowser1").Text);
			history.Close();
		}

		[Fact]
		public void SortedOrEmptyHistoryPreviewsAndDeletesTheRowShown()
		{
			// Mono's grid can't show an empty history, so this one stays hidden.
			Call(new HistoryForm(), "dataGridHistory_KeyDown", null, new KeyEventArgs(Keys.Delete));
			new HistoryForm().addHistory("friend@mobile.example", "B件名", "本文B");
			new HistoryForm().addHistory("mother@mobile.example", "A件名", "本文A");
			HistoryForm history = new HistoryForm();
			history.Show();
			// As a click on the column header does.
			((DataView)((CurrencyManager)history.BindingContext[Field<DataSet>(history, "dataSetHistory"), "HistoryTable"]).List).Sort = "Subject";
			// Sorted by Subject, row 0 is A件名 even though it was added second.
			Field<DataGrid>(history, "dataGridHistory").CurrentRowIndex = 0;
			Click(history, "dataGridHistory_Click");

			Assert.Contains("<B>A件名</B><HR>本文A", File.ReadAllText("tmp/his.htm"));
			Assert.Equal(new[] { "送信履歴の削除" }, ClosingDialogs(null, () => Call(history, "dataGridHistory_KeyDown", null, new KeyEventArgs(Keys.Delete)), DialogResult.Yes));
			history.Close();
			// After the confirmed delete, only the B entry is left in the saved history.
			Assert.Equal("B件名", Field<DataTable>(new HistoryForm(), "dataTableHistory").Rows.Cast<DataRow>().Single()["Subject"]);
		}
	}
}
