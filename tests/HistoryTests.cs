using System.Data;
using System.IO;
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
			Assert.Contains("<B>件名<IMG src=\"12.gif\"></B><HR>一行目<BR>二行目", html);
			Assert.True(File.Exists("tmp/12.gif"));
			Assert.EndsWith(@"tmp\his.htm", Field<Control>(history, "axWebBrowser1").Text);
			history.Close();
		}
	}
}
