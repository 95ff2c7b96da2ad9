/*
 * Stand-in for the web site the project reads and that can't be reached here:
 * secure.efxnow.com, the rates page that FXRateReceiver reads.
 * It listens on 127.0.0.1 (port: first argument, 8088 by default) and the program reaches it
 * through http_proxy, so no URL in the project changes; the request's host picks the site. Each
 * page is built on every request from the data files in the data folder (second argument,
 * stubs/data by default), so an edited file shows at the next refresh.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StubServer
{
    public class StubServer
    {
        private TcpListener m_listener;
        private string m_strDataDir = "";

        public StubServer(int nPort, string strDataDir)
        {
            m_strDataDir = strDataDir;
            m_listener = new TcpListener(IPAddress.Loopback, nPort);
        }

        public void Start()
        {
            m_listener.Start();
            Thread thread = new Thread(new ThreadStart(this.Serve));
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            m_listener.Stop();
        }

        /// <summary>
        /// Answers one HTTP/1.0 request a connection. A proxied request names the whole URL in its
        /// request line; a direct one names the path, with the site in the Host header.
        /// </summary>
        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = m_listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string[] request = (reader.ReadLine() ?? "").Split(' ');
                    string strHost = "localhost";
                    for (string strLine = reader.ReadLine(); !string.IsNullOrEmpty(strLine); strLine = reader.ReadLine())
                    {
                        if (strLine.StartsWith("Host:", StringComparison.OrdinalIgnoreCase))
                            strHost = strLine.Substring(5).Trim();
                    }

                    string strPage = null;
                    try
                    {
                        if (request.Length > 1)
                            strPage = GetPage(new Uri(new Uri("http://" + strHost + "/"), request[1]));
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("{0}: {1}", request.Length > 1 ? request[1] : "", e.Message);
                    }
                    byte[] body = Encoding.UTF8.GetBytes(strPage ?? "Not Found");
                    byte[] head = Encoding.ASCII.GetBytes(string.Format(
                        "HTTP/1.0 {0}\r\nContent-Type: text/html; charset=utf-8\r\nContent-Length: {1}\r\nConnection: close\r\n\r\n",
                        strPage == null ? "404 Not Found" : "200 OK", body.Length));
                    stream.Write(head, 0, head.Length);
                    stream.Write(body, 0, body.Length);
                }
            }
        }

        /// <summary>
        /// Null for a site or page this stand-in does not serve.
        /// </summary>
        private string GetPage(Uri url)
        {
            if (url.Host == "secure.efxnow.com" && url.AbsolutePath == "/rates2/eng/rates.aspx")
                return RatesPage();
            return null;
        }

        /// <summary>
        /// One row a line of rates.txt ("EUR/USD 1.2345 1.2347": pair, bid, ask), each price
        /// written as the bid, a slash and the ask's last two digits.
        /// </summary>
        private string RatesPage()
        {
            StringBuilder page = new StringBuilder();
            page.Append("<html><body><table>\n<tr><td>Currency Pair</td><td>Bid/Ask</td><td>High</td><td>Low</td></tr>\n");
            foreach (string[] fields in ReadData("rates.txt"))
            {
                page.AppendFormat("<tr><td class=\"ttextbold\">{0}</td><td class=\"ttext\">{1}/{2}</td></tr>\n",
                    fields[0], fields[1], fields[2].Substring(fields[2].Length - 2));
            }
            page.Append("</table></body></html>");
            return page.ToString();
        }

        /// <summary>
        /// The non-empty lines of a data file, split at spaces and commas.
        /// </summary>
        private string[][] ReadData(string strName)
        {
            string[] lines = File.ReadAllLines(Path.Combine(m_strDataDir, strName));
            return Array.ConvertAll(
                Array.FindAll(lines, l => l.Trim().Length > 0),
                l => l.Split(new char[] { ' ', ',', '\t' }, StringSplitOptions.RemoveEmptyEntries));
        }

        public static void Main(string[] args)
        {
            int nPort = args.Length > 0 ? int.Parse(args[0]) : 8088;
            string strDataDir = args.Length > 1 ? args[1] : Path.Combine("stubs", "data");
            StubServer server = new StubServer(nPort, Path.GetFullPath(strDataDir));
            server.Start();
            Console.WriteLine("Stand-in sites on http://127.0.0.1:{0}/ from {1}", nPort, Path.GetFullPath(strDataDir));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
