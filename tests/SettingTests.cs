/*
 * Checks the settings window and SettingXML against mms.xml: values saved by OK come back in a new
 * window, Cancel leaves the file byte for byte, and the password is not stored as plain text. It
 * also covers a send with no SMTP server or no file, and a password read that follows corrupt
 * ones.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace MobileMailService3.Tests
{
	public class SettingTests : ProgramFolder
	{
		[Fact]
		public void SavedSettingsKeepThePasswordEncryptedAndShowAgain()
		{
			// The form opens with what the base constructor saved.
			SettingForm form = new SettingForm();
			Assert.Equal("mms-pass", Field<TextBox>(form, "textBoxPassword").Text);
			Field<TextBox>(form, "textBoxSmtp").Text = "smtp.example";
			Field<TextBox>(form, "textBoxPassword").Text = "himitsu";
			Field<TextBox>(form, "textBoxSigniture").Text = "よろしく";
			Field<CheckBox>(form, "checkBoxUsePop3").Checked = true;
			Click(form, "buttonOK_Click");

			// The file is read as Shift_JIS, the encoding the other checks of mms.xml use.
			string xml = File.ReadAllText("mms.xml", Encoding.GetEncoding("Shift_JIS"));
			Assert.Contains("<SmtpServer>smtp.example</SmtpServer>", xml);
			Assert.Contains("<Signiture>よろしく</Signiture>", xml);
			// The password is found only after reading it back through the form.
			Assert.DoesNotContain("himitsu", xml);
			SettingForm again = new SettingForm();
			Assert.Equal("himitsu", Field<TextBox>(again, "textBoxPassword").Text);
			Assert.Equal("smtp.example", Field<TextBox>(again, "textBoxSmtp").Text);
			Assert.True(Field<CheckBox>(again, "checkBoxUsePop3").Checked);
			// useReset stays as the constructor saved it (false), because this form never changed
			// it.
			Assert.False(Field<CheckBox>(again, "checkBoxUseReset").Checked);
		}

		[Fact]
		public void CancelKeepsTheFile()
		{
			byte[] before = File.ReadAllBytes("mms.xml");
			SettingForm form = new SettingForm();
			Field<TextBox>(form, "textBoxSmtp").Text = "smtp.example";
			Click(form, "buttonCancel_Click");

			Assert.Equal(before, File.ReadAllBytes("mms.xml"));
		}

		[Fact]
		public void SendStopsWithoutSmtpServer()
		{
			Settings.smtpAddress = "";
			Settings.save();
			MainForm form = new MainForm();
			Field<TextBox>(form, "textBoxToAddress").Text = "friend@mobile.example";
			Click(form, "buttonSend_Click");

			Assert.Equal("あて先，SMTP，携帯電話のアドレスが入力されていません．", Status(form));

			// Without mms.xml the settings open empty and the send stops the same way.
			File.Delete("mms.xml");
			// Clearing the status first keeps the second assertion from passing on the old text.
			form.setStatus("");
			Click(form, "buttonSend_Click");
			Assert.Equal("あて先，SMTP，携帯電話のアドレスが入力されていません．", Status(form));
			Assert.False(Field<CheckBox>(new SettingForm(), "checkBoxUsePop3").Checked);
		}

		[Fact]
		public void PasswordReadsBackWholeAfterCorruptOnes()
		{
			// CR LF inside the password checks that the line break survives the round trip.
			Settings.password = "pass\r\nword";
			Settings.save();
			string good = File.ReadAllText("mms.xml", Encoding.GetEncoding("Shift_JIS"));
			foreach (string corrupt in new[] { "x,", "1,2,3,4,5,6,7,8," })
			{
				// Only the password element is swapped; every other setting stays as saved.
				File.WriteAllText("mms.xml", Regex.Replace(good, "<password>.*</password>", "<password>" + corrupt + "</password>"), Encoding.GetEncoding("Shift_JIS"));
				SettingXML read = new SettingXML();
				read.filename = "mms.xml";
				// The good file is restored and filename is assigned again, so the read must give
				// the whole password with nothing left over from the corrupt read.
				File.WriteAllText("mms.xml", good, Encoding.GetEncoding("Shift_JIS"));
				read.filename = "mms.xml";
				Assert.Equal("pass\r\nword", read.password);
			}
		}
	}
}
