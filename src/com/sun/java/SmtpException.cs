/*
 * Exception that carries only a message, for mail that could not be sent.
 */
using System;

namespace MobileMailService3.com.sun.java
{
	/// <summary>
	/// 送信できなかったときの例外
	/// </summary>
	public class SmtpException : Exception
	{
		public SmtpException(string message) : base(message)
		{
		}
	}
}
