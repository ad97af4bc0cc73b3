/*
 * Tests of the main form's editing: the byte counter in the status text, the signature and clear
 * buttons, the HTML preview written to tmp/mail.htm, and the pictogram palette inserting codes
 * into whichever box had focus last.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MobileMailService3.Tests
{
	/// <summary>The main form's editing jobs: byte count, 署名, クリア, preview and the palette.</summary>
	public class EditTests : ProgramFolder
	{
		private readonly MainForm form = new MainForm();

		private TextBox Box(string name)
		{
			return Field<TextBox>(form, name);
		}

		[Fact]
		public void TypingShowsTheShiftJisBytesOfTitleAndBody()
		{
			Box("textBoxTitle").Text = "あいう";
			Box("textBoxBody").Text = "ab{#1}";

			// Title and body are counted together. Three kana at two bytes each make 6, "ab" makes
			// 2, and the code {#1} counts as its four characters, so 6+2+4=12.
			Assert.Equal("12[バイト]", Status(form));
		}

		[Fact]
		public void SignAppendsTheSavedSignature()
		{
			Box("textBoxBody").Text = "本文";
			Click(form, "buttonSign_Click");

			// The saved signature follows the body after a CRLF.
			Assert.Equal("本文\r\n署名です", Box("textBoxBody").Text);
		}

		[Fact]
		public void ClearEmptiesTheThreeFields()
		{
			Box("textBoxToAddress").Text = "friend@mobile.example";
			Box("textBoxTitle").Text = "件名";
			Box("textBoxBody").Text = "本文";
			Click(form, "buttonClear_Click");

			Assert.Equal("", Box("textBoxToAddress").Text + Box("textBoxTitle").Text + Box("textBoxBody").Text);
		}

		[Fact]
		public void PreviewWritesTheMailWithPictogramImages()
		{
			Box("textBoxTitle").Text = "題{#3}";
			Box("textBoxBody").Text = "一行目\n二行目{#166}";
			Click(form, "tabControl1_SelectedIndexChanged");

			string html = File.ReadAllText("tmp/mail.htm");
			// The title is in bold, followed by a rule, then the body with line feeds turned into
			// <BR> and each code into an IMG of its gif.
			Assert.Contains("<B>題<IMG src=\"3.gif\"></B><HR>一行目<BR>二行目<IMG src=\"166.gif\">", html);
			Assert.EndsWith(@"tmp\mail.htm", Field<Control>(form, "axWebBrowser1").Text);
		}

		[Fact]
		public void PalettePutsTheCodeWhereTheFocusWasLast()
		{
			EmojiForm palette = new EmojiForm();
			palette.setMainForm(form);
			Button three = Field<Panel>(palette, "panelEmoji").Controls.Cast<Button>().Single(b => (string)b.Tag == "3");
			Box("textBoxBody").Text = "ab";
			// The caret sits after 'a', so the code goes in at position 1; the title box, entered
			// later and empty, gets just the code.
			Box("textBoxBody").SelectionStart = 1;
			Click(form, "textBoxBody_Enter");
			Click(palette, "buttonEmoji_Click", three);
			Click(form, "textBoxTitle_Enter");
			Click(palette, "buttonEmoji_Click", three);

			Assert.Equal("a{#3}b", Box("textBoxBody").Text);
			Assert.Equal("{#3}", Box("textBoxTitle").Text);
			Assert.True(File.Exists("tmp/3.gif"));
			Click(form, "tabControl1_SelectedIndexChanged");
			Assert.Contains("<IMG src=\"3.gif\">", File.ReadAllText("tmp/mail.htm"));
		}
	}
}
