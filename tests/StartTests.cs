/*
 * Runs the main form's Load and Closed handlers in the program's own folder. Load is expected to
 * show the splash for about five seconds and create tmp/test.html, and Closed is expected to
 * remove tmp.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MobileMailService3.Tests
{
	public class StartTests : ProgramFolder
	{
		[Fact]
		public void LoadShowsTheSplashAndMakesTmpWhichClosingRemoves()
		{
			// Load makes tmp beside the program, which is the working directory when it runs.
			string folder = Environment.CurrentDirectory;
			Environment.CurrentDirectory = Application.StartupPath;
			try
			{
				MainForm form = new MainForm();
				DateTime start = DateTime.Now;
				Click(form, "MainForm_Load");

				// The 4.9 s bound leaves a little slack for timer rounding.
				Assert.True(DateTime.Now - start >= TimeSpan.FromSeconds(4.9));
				Assert.True(File.Exists("tmp/test.html"));
				Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is SplashForm);
				Click(form, "MainForm_Closed");
				Assert.False(Directory.Exists("tmp"));
			}
			finally
			{
				// Restoring the directory keeps the other tests working in their prepared folder.
				Environment.CurrentDirectory = folder;
			}
		}
	}
}
