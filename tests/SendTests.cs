/*
 * Drives the main form's send button against the local SMTP and POP3 servers, then checks the
 * status bar, the mail as the SMTP log records it, the history and the address book. Each test
 * changes the settings the base constructor saved, saves them again, fills the form through
 * Compose and clicks the handler.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MobileMailService3.Tests
{
	/// <summary>送信: needs the servers of stubs/servers.sh.</summary>
	public class SendTests : ProgramFolder
	{
		/// <summary>
		/// Fills the three text boxes through their private fields, without sending anything.
		/// </summary>
		private MainForm Compose(string to, string title, string body)
		{
			MainForm form = new MainForm();
			Field<TextBox>(form, "textBoxToAddress").Text = to;
			Field<TextBox>(form, "textBoxTitle").Text = title;
			Field<TextBox>(form, "textBoxBody").Text = body;
			return form;
		}

		[Fact]
		public void SendAfterPop3LoginReachesTheServerWithPictogramsAndIsRecorded()
		{
			// The old lastSendTime lets the later check see that sending refreshed it.
			File.WriteAllText("address.xml", "<NewDataSet><TableAddress><no>1</no><name>友達</name>"
				+ "<mailAddress>friend@mobile.example</mailAddress><lastSendTime>2001-01-01T00:00:00</lastSendTime>"
				+ "</TableAddress></NewDataSet>");
			Settings.usePop3 = true;
			Settings.save();
			// The SMTP log holds every earlier mail too, so the token picks out this one.
			string token = Guid.NewGuid().ToString("N").Substring(0, 8);
			// {#1} in subject and body is expected to arrive as U+E63E, and the two recipients
			// come back joined by ", ".
			MainForm form = Compose("friend@mobile.example,new@mobile.example", "件名{#1}" + token, "本文{#1}です");

			Click(form, "buttonSend_Click");

			Assert.Equal("送信が終了しました!!", Status(form));
			SmtpLog mail = SmtpLog.Mails().Last(m => m.Subject.Contains(token));
			Assert.Equal("件名\uE63E" + token, mail.Subject);
			Assert.Equal("本文\uE63Eです", mail.Body);
			Assert.Equal("friend@mobile.example, new@mobile.example", mail.To);

			// The send also fills the link with the newer version that the version service
			// reports.
			LinkLabel link = Field<LinkLabel>(form, "linkLabel1");
			Assert.Equal("新しいバージョン3.2があります", link.Text);
			Assert.Equal("http://127.0.0.1:8931/new", link.Links[0].LinkData);

			// The history keeps the subject as typed, with {#1} still in it.
			DataTable history = Field<DataTable>(new HistoryForm(), "dataTableHistory");
			Assert.Equal("件名{#1}" + token, history.Rows[0]["Subject"]);

			DataRow[] rows = new AddressForm().getRecentAddress();
			DataRow friend = rows.Single(r => (string)r["mailAddress"] == "friend@mobile.example");
			Assert.True((DateTime)friend["lastSendTime"] > DateTime.Now.AddMinutes(-1));
			// An address not in the book is added with the name 未登録.
			Assert.Equal("未登録", rows.Single(r => (string)r["mailAddress"] == "new@mobile.example")["name"]);
		}

		[Fact]
		public void WrongPop3PasswordStopsTheSend()
		{
			Settings.usePop3 = true;
			Settings.password = "wrong";
			Settings.save();
			string token = Guid.NewGuid().ToString("N");
			MainForm form = Compose("friend@mobile.example", token, "本文");

			Click(form, "buttonSend_Click");

			Assert.Equal("サーバあるいはパスワードが間違っているため送信を中止しました．", Status(form));
			Assert.DoesNotContain(SmtpLog.Mails(), m => m.Subject == token);
			// The constructor deleted history.xml, so its absence means nothing was recorded.
			Assert.False(File.Exists("history.xml"));
		}

		[Fact]
		public void SmtpServerDownEndsInFailureAndNoHistory()
		{
			// Nothing listens on 127.0.0.2: the SMTP server is not there.
			Settings.smtpAddress = "127.0.0.2";
			Settings.save();
			MainForm form = Compose("friend@mobile.example", "件名", "本文");

			// The failure dialog is answered with Cancel, and the status is noted while it is
			// open.
			var seen = ClosingDialogs(form, () => Click(form, "buttonSend_Click"));

			Assert.Equal(new[] { "送信できませんでした．" }, seen);
			Assert.StartsWith("Error", Status(form));
			Assert.False(File.Exists("history.xml"));
			// A failed send adds no address book either.
			Assert.False(File.Exists("address.xml"));
		}

		[Fact]
		public void ResetSettingClearsTheFormAfterASend()
		{
			Settings.useReset = true;
			Settings.save();
			MainForm form = Compose("friend@mobile.example", "件名", "本文");

			Click(form, "buttonSend_Click");

			Assert.Equal("送信が終了しました!!", Status(form));
			// An empty joined string means both boxes were cleared.
			Assert.Equal("", Field<TextBox>(form, "textBoxToAddress").Text + Field<TextBox>(form, "textBoxTitle").Text);
		}
	}
}
