// Small working replacement for BASP21Lib.Basp21Class, a COM mail component that can't be had
// here: SendMail sends the mail over SMTP on port 25 with System.Net.Mail.
using System;
using System.Net.Mail;
using System.Text;

namespace BASP21Lib
{
	public class Basp21Class
	{
		/// <summary>
		/// to may hold several addresses separated by commas. Returns "" when the server took the
		/// mail, else the error text. files (attachments) is not used by the program.
		/// </summary>
		public string SendMail(string server, string to, string from, string subject, string body, string files)
		{
			try
			{
				MailMessage message = new MailMessage(from, to, subject, body);
				message.SubjectEncoding = Encoding.UTF8;
				message.BodyEncoding = Encoding.UTF8;
				SmtpClient client = new SmtpClient(server, 25);
				client.Send(message);
				message.Dispose();
				return "";
			}
			catch (Exception e)
			{
				return e.Message;
			}
		}
	}
}
