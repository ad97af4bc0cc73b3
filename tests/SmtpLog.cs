/*
 * Parses the text log of the local SMTP server into one SmtpLog per message. The log is split into
 * message blocks, then each printed line is unwrapped, header lines and their continuations are
 * collected, and the first empty line starts the body. Encoded subject words go through
 * DecodeWord, and a base64 body is decoded as UTF-8.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace MobileMailService3.Tests
{
	/// <summary>
	/// A mail as Python's smtpd DebuggingServer printed it into $SMTP_LOG (stubs/servers.sh),
	/// with its UTF-8 subject and base64 body decoded.
	/// </summary>
	public class SmtpLog
	{
		public string To, Subject, Body;

		public static string Path
		{
			// Without SMTP_LOG the default path is used.
			get { return Environment.GetEnvironmentVariable("SMTP_LOG") ?? "/tmp/mms-smtp.log"; }
		}

		/// <summary>The mails the server got, oldest first.</summary>
		public static List<SmtpLog> Mails()
		{
			List<SmtpLog> mails = new List<SmtpLog>();
			string log;
			// ReadWrite sharing lets the log be read while the server may still hold it open for
			// writing.
			using (FileStream stream = new FileStream(Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				log = new StreamReader(stream).ReadToEnd();
			}
			foreach (Match message in Regex.Matches(log, "MESSAGE FOLLOWS -+\n(.*?)\n-+ END MESSAGE", RegexOptions.Singleline))
			{
				Dictionary<string, string> headers = new Dictionary<string, string>();
				StringBuilder body = new StringBuilder();
				string last = null;
				bool inBody = false;
				foreach (string printed in message.Groups[1].Value.Split('\n'))
				{
					// Drops the first two characters and the last one of each printed line, e.g.
					// b'To: a' becomes To: a.
					string line = printed.Substring(2, printed.Length - 3);
					if (inBody) body.Append(line);
					else if (line.Length == 0) inBody = true;
					else if (char.IsWhiteSpace(line[0])) headers[last] += line.TrimStart();
					else
					{
						last = line.Substring(0, line.IndexOf(':'));
						headers[last] = line.Substring(last.Length + 1).Trim();
					}
				}
				SmtpLog mail = new SmtpLog();
				mail.To = headers["To"];
				// The trailing \s* swallows the space between encoded words, so "=?utf-8?B?QQ==?=
				// =?utf-8?B?Qg==?=" becomes "AB".
				mail.Subject = Regex.Replace(headers["Subject"], @"=\?utf-8\?([BQ])\?(.*?)\?=\s*", DecodeWord, RegexOptions.IgnoreCase);
				// Body lines are joined without line breaks before base64 decoding, and a plain
				// body loses its breaks the same way.
				mail.Body = headers["Content-Transfer-Encoding"] == "base64"
					? Encoding.UTF8.GetString(Convert.FromBase64String(body.ToString()))
					: body.ToString();
				mails.Add(mail);
			}
			return mails;
		}

		private static string DecodeWord(Match word)
		{
			string text = word.Groups[2].Value;
			// B words are base64, and anything else is Q: "=XX" is one hex byte and "_" is a
			// space, e.g. "a_=41" gives "a A".
			if (word.Groups[1].Value.ToUpper() == "B") return Encoding.UTF8.GetString(Convert.FromBase64String(text));
			List<byte> bytes = new List<byte>();
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '=')
				{
					bytes.Add(byte.Parse(text.Substring(i + 1, 2), NumberStyles.HexNumber));
					i += 2;
				}
				else bytes.Add((byte)(text[i] == '_' ? ' ' : text[i]));
			}
			return Encoding.UTF8.GetString(bytes.ToArray());
		}
	}
}
