/*
 * Stand-in for the web sites the project reads and that can't be reached here:
 * secure.efxnow.com (the rates page FXRateReceiver reads), moneycentral.msn.com (the price
 * history MutualFund.Load reads) and finance.yahoo.com (the holdings page and the holdings'
 * quotes FundPredictor reads).
 * It listens on 127.0.0.1 (port: first argument, 8088 by default) and the program reaches it
 * through http_proxy, so no URL in the project changes; the request's host picks the site. Each
 * page is built on every request from the data files in the data folder (second argument,
 * stubs/data by default), so an edited file shows at the next request:
 * rates.txt (pair, bid, ask), prices/SYMBOL.txt (date, price) and holdings/SYMBOL.txt (name,
 * symbol, percentage), one record a line, the fields separated by commas.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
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
            string strPage = url.Host + url.AbsolutePath.ToLower();
            if (strPage == "secure.efxnow.com/rates2/eng/rates.aspx")
                return RatesPage();
            if (strPage == "moneycentral.msn.com/investor/charts/chartdl.aspx")
            {
                return PriceHistoryPage(Query(url, "symbol"),
                    new DateTime(int.Parse(Query(url, "C6")), int.Parse(Query(url, "C5")), int.Parse(Query(url, "C5D"))),
                    new DateTime(int.Parse(Query(url, "C8")), int.Parse(Query(url, "C7")), int.Parse(Query(url, "C7D"))));
            }
            if (strPage == "finance.yahoo.com/q/hl")
                return HoldingsPage(Query(url, "s").ToUpper());
            if (strPage == "finance.yahoo.com/q/op")
                return HoldingQuotesPage(Query(url, "s").ToUpper());
            return null;
        }

        /// <summary>
        /// The value of a query field, its name in any case; "" when it is missing.
        /// </summary>
        private static string Query(Uri url, string strName)
        {
            foreach (string strField in url.Query.TrimStart('?').Split('&'))
            {
                string[] pair = strField.Split(new char[] { '=' }, 2);
                if (pair.Length == 2 && string.Compare(pair[0], strName, true) == 0)
                    return Uri.UnescapeDataString(pair[1]);
            }
            return "";
        }

        /// <summary>
        /// One row a line of rates.txt, each price written as the bid, a slash and the ask's last
        /// two digits.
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
        /// The symbol's prices between the two dates, newest first.
        /// </summary>
        private string PriceHistoryPage(string strSymbol, DateTime dtBegin, DateTime dtEnd)
        {
            StringBuilder page = new StringBuilder();
            page.AppendFormat("<html><body><h1>{0} price history</h1>\n<table id=\"htmChrtLst\">\n", strSymbol);
            page.Append("<thead><tr><th>Date</th><th>Close</th></tr></thead>\n<tbody>\n");
            foreach (KeyValuePair<DateTime, string> price in ReadPrices(strSymbol))
            {
                if (price.Key >= dtBegin && price.Key <= dtEnd)
                    page.AppendFormat("<tr><td>{0:yyyy-MM-dd}</td><td>{1}</td></tr>\n", price.Key, price.Value);
            }
            page.Append("</tbody>\n</table></body></html>");
            return page.ToString();
        }

        /// <summary>
        /// The fund's newest price and date, its top ten holdings (N/A rows where the file lists
        /// fewer) and the link to their quotes.
        /// </summary>
        private string HoldingsPage(string strSymbol)
        {
            List<KeyValuePair<DateTime, string>> prices = ReadPrices(strSymbol);
            string[][] holdings = ReadData(Path.Combine("holdings", strSymbol + ".txt"));
            StringBuilder page = new StringBuilder();
            page.AppendFormat("<html><body><table><tr><td><b>{0} ({0})</b></td><td><small>{1:yyyy-MM-dd}:</small> <span>{2}</span></td></tr></table>\n",
                strSymbol, prices[0].Key, prices[0].Value);
            page.Append("<h2>TOP 10 HOLDINGS</h2>\n<table>\n<tr><th>Company</th><th>Symbol</th><th>% Assets</th><th>YTD Return %</th></tr>\n");
            for (int i = 0; i < 10; i++)
            {
                if (i < holdings.Length)
                    page.AppendFormat("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>N/A</td></tr>\n", holdings[i][0], holdings[i][1], holdings[i][2]);
                else
                    page.Append("<tr><td>N/A</td><td>N/A</td><td>N/A</td><td>N/A</td></tr>\n");
            }
            page.AppendFormat("</table>\n<a href=\"/q/op?s={0}\">Get Quotes for Top 10 Holdings</a></body></html>", strSymbol);
            return page.ToString();
        }

        /// <summary>
        /// Each holding's day change, from the last two prices of its own prices file; a rise
        /// shows the up image.
        /// </summary>
        private string HoldingQuotesPage(string strSymbol)
        {
            StringBuilder page = new StringBuilder();
            page.AppendFormat("<html><body><h1>Get Quotes for Top 10 Holdings</h1>\n<p>{0}: Related Info</p>\n<table>\n", strSymbol);
            page.Append("<tr><th>Symbol</th><th>Time</th><th>Price</th><th>Change</th><th>Change %</th></tr>\n");
            foreach (string[] holding in ReadData(Path.Combine("holdings", strSymbol + ".txt")))
            {
                List<KeyValuePair<DateTime, string>> prices = ReadPrices(holding[1]);
                double dLatest = double.Parse(prices[0].Value, CultureInfo.InvariantCulture);
                double dPrevious = double.Parse(prices[1].Value, CultureInfo.InvariantCulture);
                double dChange = (dLatest - dPrevious) * 100 / dPrevious;
                page.AppendFormat(CultureInfo.InvariantCulture,
                    "<tr><td><a href=\"/q?s={0}\">{0}</a></td><td>{1:MMM d}</td><td>{2}</td><td>{3:0.00}</td><td><span><img src=\"/i/{4}\"> {5:0.00}%</span></td></tr>\n",
                    holding[1], prices[0].Key, prices[0].Value, dLatest - dPrevious, dChange > 0 ? "up_g.gif" : "down_r.gif", Math.Abs(dChange));
            }
            page.Append("</table></body></html>");
            return page.ToString();
        }

        /// <summary>
        /// prices/SYMBOL.txt as (date, price text), newest first.
        /// </summary>
        private List<KeyValuePair<DateTime, string>> ReadPrices(string strSymbol)
        {
            List<KeyValuePair<DateTime, string>> prices = new List<KeyValuePair<DateTime, string>>();
            foreach (string[] fields in ReadData(Path.Combine("prices", strSymbol.ToUpper() + ".txt")))
                prices.Add(new KeyValuePair<DateTime, string>(DateTime.Parse(fields[0], CultureInfo.InvariantCulture), fields[1]));
            prices.Sort((a, b) => b.Key.CompareTo(a.Key));
            return prices;
        }

        /// <summary>
        /// The non-empty lines of a data file, split at commas.
        /// </summary>
        private string[][] ReadData(string strName)
        {
            string[] lines = File.ReadAllLines(Path.Combine(m_strDataDir, strName));
            return Array.ConvertAll(
                Array.FindAll(lines, l => l.Trim().Length > 0),
                l => Array.ConvertAll(l.Split(','), f => f.Trim()));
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
