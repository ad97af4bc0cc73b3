/*
 * Holds the server, credential, address and message fields of one email, and sends it either
 * through System.Web.Mail's SmtpMail or through the BASP21 library's SendMail. Callers set the
 * properties first, because both send methods read the backing fields directly.
 */
using System;
using System.Web;
using System.Web.Services;
using BASP21Lib;
using System.Data.SqlClient;
using System.Web.Mail;

namespace MobileMailService3
{
	public class Mail
	{
		private string _pop3Address;
		private string _smtpAddress;
		private string _id;
		private string _pass;
		private string _subject;
		private string _mainText;
		private string _toAddress;
		private string _fromAddress;

		public Mail()
		{
		}

		public string pop3Address{
			get{return _pop3Address;}
			set{_pop3Address = value;}
		}

		public string smtpAddress{
			get{return _smtpAddress;}
			set{_smtpAddress = value;}
		}

		public string id{
			get{return _id;}
			set{_id = value;}
		}

		public string pass{
			get{return _pass;}
			set{_pass = value;}
		}

		public string subject{
			get{return _subject;}
			set{_subject = value;}
		}

		public string mainText{
			get{return _mainText;}
			set{_mainText = value;}
		}

		public string toAddress{
			get{return _toAddress;}
			set{_toAddress = value;}
		}

		public string fromAddress{
			get{return _fromAddress;}
			set{_fromAddress = value;}
		}

        /// <summary>
        /// Does not throw. It returns "success", or "Error:" followed by the full exception text,
        /// so callers must inspect the string. SmtpMail.SmtpServer is static and shared by every
        /// send in the process, so it is set just before each send.
        /// </summary>
        public string sendMailUsingdotNET()
        {
            try
            {
                System.Web.Mail.MailMessage message = new MailMessage();
                message.From = _fromAddress;
                message.To = _toAddress;
                message.Subject = _subject;
                message.Body = _mainText;

                SmtpMail.SmtpServer = _smtpAddress;
                SmtpMail.Send(message);
                return "success";
            }
            catch (Exception e)
            {
                return "Error:" + e.ToString();
            }
        }

        /// <summary>
        /// Unlike sendMailUsingdotNET, exceptions are not caught here. The result is whatever
        /// string SendMail returns.
        /// </summary>
        public string sendMainUsingBASP21()
        {
            Basp21Class basp21Class;
            basp21Class = new Basp21Class();
            return basp21Class.SendMail(_smtpAddress, _toAddress, _fromAddress, _subject, _mainText, "");;
        }
	}
}
