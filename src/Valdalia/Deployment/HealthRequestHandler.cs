/*
 * Answers health probes over raw TCP with a minimal HTTP/1.0 reply. Initialize starts Listen on a
 * background thread, and Listen accepts clients one at a time. For each client it reads one chunk
 * of the request with GetRequest, asks the injected IHealthChecker, and writes a 200 or 503 reply
 * with SendResponce on the same stream. The request text is only logged and never affects the
 * answer.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Valdalia.Deployment
{
	public class HealthRequestHandler : IHealthRequestHandler
	{
		private const string Tag = "HealthRequestHandler";
		private const string SuccessAnswer = "HTTP/1.0 200 OK";
		private const string ServiceUnavailablAnswere = "HTTP/1.0 503 Service Unavailable";
		private const string ContentTypeText = "Content-type: text/plain";

		private const string LocalAddress = "0.0.0.0";
		private const int Port = 13000;

		private readonly IPAddress ipAddress;
		private readonly IHealthChecker healthChecker;

		public HealthRequestHandler(IHealthChecker healthChecker)
		{
			ipAddress = IPAddress.Parse(LocalAddress);
			this.healthChecker = healthChecker;
		}

		public void Initialize()
		{
			// IsBackground lets the process exit while this thread is still blocked waiting for
			// clients.
			new Thread(Listen) { IsBackground = true }.Start();
		}

		public void Listen()
		{
            TcpListener server = null;
			try
			{
				server = new TcpListener(ipAddress, Port);

				server.Start();

                while (true)
                {
                    GameLogger.Debug("HealthRequestHandler: Waiting for a connection...");

                    var client = server.AcceptTcpClient();

                    NetworkStream stream;

                    try
                    {
                        string request = GetRequest(client, out stream);

                        GameLogger.Debug($"HealthRequestHandler: Request: '{request}'");

                        string answer = IsServerHealthy() ? SuccessAnswer : ServiceUnavailablAnswere;

                        SendResponce(stream, answer);

                        GameLogger.Debug($"HealthRequestHandler: Response: '{answer}'");

                        client.Close();
                    }
                    catch (IOException ex)
                    {
                        // An IOException while reading or writing drops only this client, and the
                        // loop goes on accepting the next one.
                        GameLogger.Error($"{Tag}: IOException: {ex}");
                        client.Close();
                    }
                }
			}
			catch (SocketException ex)
			{
				// A SocketException, such as the port already being in use, ends the accept loop;
				// the finally block then stops the listener.
				GameLogger.Error($"{Tag}: SocketException: {ex}");
                return;
			}
			finally
			{
				server?.Stop();
			}
		}

		private string GetRequest(TcpClient client, out NetworkStream stream)
		{
			var buffer = new byte[client.ReceiveBufferSize];

            stream = client.GetStream();

            // A single Read returns at most ReceiveBufferSize bytes, and a read of 0 bytes gives
            // an empty request string.
            int bytes = stream.Read(buffer, 0, client.ReceiveBufferSize);

			return Encoding.ASCII.GetString(buffer, 0, bytes);
		}

		private void SendResponce(NetworkStream stream, string answer)
		{
			// The body mirrors the status line: SuccessAnswer gives 200 OK, and any other answer
			// gives 503 Service Unavailable.
			string code = (answer == SuccessAnswer) ? "200 OK" : "503 Service Unavailable";

			var sw = new StreamWriter(stream);

			sw.WriteLine(answer);
			sw.WriteLine(ContentTypeText);
			sw.WriteLine();

			sw.WriteLine(code);

			sw.Flush();
			// Closing the writer also closes the NetworkStream underneath it, so client.Close then
			// only releases the socket.
			sw.Close();
		}

		private bool IsServerHealthy()
		{
			return healthChecker.IsHealthy;
		}
	}
}
