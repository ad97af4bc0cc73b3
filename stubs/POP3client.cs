// Small working replacement for POP3Client.POP3client, outside code: logs in over POP3 on port
// 110 (greeting, USER, PASS, QUIT) for POP before SMTP.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace POP3Client
{
	public class POP3client
	{
		private string server;
		private string id;
		private string password;

		public POP3client(string server, string id, string password)
		{
			this.server = server;
			this.id = id;
			this.password = password;
		}

		/// <summary>
		/// Returns the server's answer to PASS; a refused login or a failed connection gives a
		/// text that contains "Error".
		/// </summary>
		public string connect()
		{
			try
			{
				using (TcpClient client = new TcpClient(server, 110))
				{
					NetworkStream stream = client.GetStream();
					stream.ReadTimeout = 10000;
					StreamReader reader = new StreamReader(stream, Encoding.ASCII);
					StreamWriter writer = new StreamWriter(stream, Encoding.ASCII);
					writer.NewLine = "\r\n";
					writer.AutoFlush = true;
					string reply = reader.ReadLine();
					if (reply != null && reply.StartsWith("+OK"))
					{
						writer.WriteLine("USER " + id);
						reply = reader.ReadLine();
					}
					if (reply != null && reply.StartsWith("+OK"))
					{
						writer.WriteLine("PASS " + password);
						reply = reader.ReadLine();
					}
					writer.WriteLine("QUIT");
					if (reply == null || !reply.StartsWith("+OK"))
					{
						return "Error: " + reply;
					}
					return reply;
				}
			}
			catch (Exception e)
			{
				return "Error: " + e.Message;
			}
		}
	}
}
