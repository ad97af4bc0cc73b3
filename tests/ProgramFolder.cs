using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The program keeps its files in its working directory, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MobileMailService3.Tests
{
	/// <summary>
	/// The tests' working directory is the program's folder as the build fills it (mms.xml, emoji\).
	/// Each test starts with a fresh tmp folder, no address book, no history, and settings that
	/// point at the servers stubs/servers.sh starts.
	/// </summary>
	public abstract class ProgramFolder
	{
		protected readonly SettingXML Settings;

		static ProgramFolder()
		{
			// As the README's start command does: the support site is reached through the
			// stand-in of stubs/servers.sh.
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:8931");
		}

		protected ProgramFolder()
		{
			if (Directory.Exists("tmp")) Directory.Delete("tmp", true);
			Directory.CreateDirectory("tmp");
			File.Delete("address.xml");
			File.Delete("history.xml");
			Settings = new SettingXML();
			Settings.filename = "mms.xml";
			Settings.smtpAddress = "127.0.0.1";
			Settings.pop3Address = "127.0.0.1";
			Settings.id = "mms";
			Settings.password = "mms-pass";
			Settings.myMobileAddress = "me@mobile.example";
			Settings.signiture = "署名です";
			Settings.usePop3 = false;
			Settings.useReset = false;
			Settings.save();
		}

		protected static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		protected static object Call(object target, string name, params object[] args)
		{
			MethodInfo method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		/// <summary>Runs an event handler as a click on its control does.</summary>
		protected static void Click(object target, string handler, object sender = null)
		{
			Call(target, handler, sender, EventArgs.Empty);
		}

		protected static string Status(MainForm form)
		{
			return Field<StatusBar>(form, "statusBar1").Text;
		}

		/// <summary>
		/// Runs action and closes each modal window (a MessageBox) it opens with answer, noting
		/// the main form's status at that moment, or without a main form the window's title.
		/// </summary>
		protected static List<string> ClosingDialogs(MainForm form, Action action, DialogResult answer = DialogResult.Cancel)
		{
			List<string> seen = new List<string>();
			Timer timer = new Timer();
			timer.Interval = 300;
			timer.Tick += delegate
			{
				foreach (Form dialog in new List<Form>(Application.OpenForms.Cast<Form>()))
				{
					if (dialog.Modal)
					{
						seen.Add(form == null ? dialog.Text : Status(form));
						dialog.DialogResult = answer;
					}
				}
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				timer.Stop();
			}
			return seen;
		}
	}
}
