/*
 * Exercises calls that no window makes: a direct .NET SMTP send that is found again in the server
 * log, the asynchronous Begin/End pair of the version service, and AddressXML saving one entry and
 * then finding its file.
 */
using System;
using System.IO;
using System.Linq;
using MobileMailService3.net.webmatrixhosting.japan.zaltebex2;
using Xunit;

namespace MobileMailService3.Tests
{
	/// <summary>Calls that no window uses; the mail and version ones need stubs/servers.sh.</summary>
	public class UnusedCallsTests : ProgramFolder
	{
		[Fact]
		public void SendMailUsingDotNetReachesTheServer()
		{
			string token = Guid.NewGuid().ToString("N");
			Mail mail = new Mail();
			mail.smtpAddress = "127.0.0.1";
			mail.fromAddress = "me@mobile.example";
			mail.toAddress = "friend@mobile.example";
			mail.subject = token;
			mail.mainText = "body";

			// The method reports its outcome as a string, and "success" is the one expected here.
			Assert.Equal("success", mail.sendMailUsingdotNET());
			Assert.Contains(SmtpLog.Mails(), m => m.Subject == token);
		}

		[Fact]
		public void AsynchronousVersionInfoCall()
		{
			MmsContact contact = new MmsContact();
			// With a null callback and state, End waits for the reply that Begin started.
			MmsInfo info = contact.EndgetVersionInfo(contact.BegingetVersionInfo(null, null));

			Assert.Equal(3.2, info.newestVer);
			Assert.Equal("http://127.0.0.1:8931/", info.urlUsu);
		}

		[Fact]
		public void AddressXmlSavesOnePersonAndFindsTheFile()
		{
			File.Delete("addressXML.xml");
			AddressXML book = new AddressXML();
			book.filename = "addressXML.xml";
			// load answers false while the file is missing and true once save has written it.
			Assert.False(book.load());
			book.name = "友達";
			book.address = "friend@mobile.example";
			book.save();

			Assert.True(book.load());
			Assert.Contains("name=\"友達\" address=\"friend@mobile.example\"", File.ReadAllText("addressXML.xml", System.Text.Encoding.GetEncoding("Shift_JIS")));
		}
	}
}
