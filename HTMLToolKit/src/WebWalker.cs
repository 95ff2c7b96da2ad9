/*
 * Downloads a web page as a single-line string, keeping cookies between requests made through the
 * same instance. The public GetStringFromSite passes the instance's cookie collection by reference
 * to the protected overload. That overload sends a GET or form POST, merges cookies from the
 * response through CollectCookie, and flattens whitespace in the text. The static
 * GetReturnFromSite uses a fresh instance, so no cookies carry over between its calls. Any failure
 * during the request yields an empty string.
 */
using System;
using System.IO;
using System.Net;

namespace HTMLToolKit
{
    public class WebWalker
    {
        private CookieContainer cookieJar = new CookieContainer();
        private CookieCollection cookiesCollection = new CookieCollection();
        /// <summary>
        /// Request timeout in seconds, converted to milliseconds on each request; 600 becomes
        /// 600000.
        /// </summary>
        private int m_nTimeoutSeconds = 600;

        public int TimeoutSeconds
        {
            get { return m_nTimeoutSeconds; }
            set { m_nTimeoutSeconds = value; }
        }
        public string GetStringFromSite(bool bPost, string strURL)
        {
            return GetStringFromSite(bPost, strURL, "", ref cookiesCollection, m_nTimeoutSeconds);
        }

        public static string GetReturnFromSite(bool bPost, string strURL)
        {
            WebWalker walker = new WebWalker();
            return walker.GetStringFromSite(bPost, strURL);
        }

        /// <summary>
        /// Replaces each "&lt;...&gt;" tag with one space rather than deleting it, so
        /// "a&lt;br&gt;b" becomes "a b". It stops at a '&lt;' with no '&gt;' after it.
        /// </summary>
        public static string RemoveHtmlTags(string strOrg)
        {
            int nBegin = 0;
            int nEnd = 0;
            while (true)
            {
                nBegin = strOrg.IndexOf('<', 0);
                if (nBegin < 0)
                    break;
                nEnd = strOrg.IndexOf('>', nBegin);
                if (nEnd <= 0)
                    break;
                strOrg = strOrg.Substring(0, nBegin) + " " + strOrg.Substring(nEnd + 1, strOrg.Length - nEnd - 1);
            }
            return strOrg;
        }
        protected string GetStringFromSite(bool bPost, string strURL, string strPostData, ref CookieCollection cookieCollection, int nTimeoutSecond)
        {
            string htmlOfThisPage = "";

            // Just in case we didn't initialize the cookies collection
            if (cookieCollection == null)
                cookieCollection = new CookieCollection();

            try
            {
                HttpWebRequest hwrGET = (HttpWebRequest)WebRequest.Create(strURL);

                // A new container per request, filled from the passed collection; cookies persist
                // only through the collection returned by CollectCookie.
                hwrGET.CookieContainer = new CookieContainer();
                hwrGET.CookieContainer.Add(cookieCollection);

                hwrGET.Credentials = CredentialCache.DefaultCredentials;
                hwrGET.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322)";
                hwrGET.KeepAlive = false;
                hwrGET.ProtocolVersion = HttpVersion.Version10;
                hwrGET.Headers.Set("Pragma", "no-cache");
                hwrGET.Timeout = nTimeoutSecond * 1000;

                if (bPost)
                {
                    hwrGET.Method = "POST";
                    hwrGET.ContentType = "application/x-www-form-urlencoded";
                    hwrGET.ContentLength = strPostData.Length;

                    StreamWriter myWriter = new StreamWriter(hwrGET.GetRequestStream());
                    myWriter.Write(strPostData);
                    myWriter.Close();
                }
                else
                    hwrGET.Method = "GET";

                HttpWebResponse hwrGETResponse = (HttpWebResponse)hwrGET.GetResponse();
                // Reassigns the ref parameter, which is how the public overload's field picks up
                // new cookies.
                cookieCollection = CollectCookie(cookieCollection, hwrGETResponse);

                StreamReader strmReader = new StreamReader(hwrGETResponse.GetResponseStream());
                htmlOfThisPage = strmReader.ReadToEnd().Trim();

                strmReader.Close();
                hwrGETResponse.Close();
            }
            catch (System.Exception)
            {
                // Any exception, including the WebException that GetResponse raises for HTTP error
                // statuses, leaves an empty page.
                htmlOfThisPage = "";
            }

            if (htmlOfThisPage == null)
                return "";

            // Turns line breaks, tabs and &nbsp; into spaces and shrinks runs of spaces. This
            // gives one line of text for the marker searches the parsers run.
            htmlOfThisPage = htmlOfThisPage.Replace("\r\n", " ");
            htmlOfThisPage = htmlOfThisPage.Replace("\r", " ");
            htmlOfThisPage = htmlOfThisPage.Replace("\n", " ");
            htmlOfThisPage = htmlOfThisPage.Replace("\t", " ");
            htmlOfThisPage = htmlOfThisPage.Replace("&nbsp;", " ");
            htmlOfThisPage = htmlOfThisPage.Replace("     ", " ");
            htmlOfThisPage = htmlOfThisPage.Replace("    ", " ");
            htmlOfThisPage = htmlOfThisPage.Replace("   ", " ");
            htmlOfThisPage = htmlOfThisPage.Replace("  ", " ");
            htmlOfThisPage = htmlOfThisPage.Replace("  ", " ");

            return htmlOfThisPage;
        }

        /// <summary>
        /// Merges response cookies into the old set. Every response cookie goes in, and an old
        /// cookie is kept only when no response cookie has the same name. With no response cookies
        /// the old collection comes back unchanged. A null old collection is replaced by the
        /// response's own collection.
        /// </summary>
        protected CookieCollection CollectCookie(CookieCollection oldCookies, HttpWebResponse resp)
        {
            if (resp.Cookies.Count > 0)
            {
                if (oldCookies == null)
                    oldCookies = resp.Cookies;

                else
                {
                    CookieCollection newCollection = new CookieCollection();

                    foreach (Cookie c in resp.Cookies)
                        newCollection.Add(c);

                    foreach (Cookie c in oldCookies)
                    {
                        bool bFound = false;
                        foreach (Cookie nc in resp.Cookies)
                        {
                            if (c.Name == nc.Name)
                            {
                                bFound = true;
                                break;
                            }
                        }

                        if (!bFound)
                            newCollection.Add(c);

                    }

                    oldCookies = newCollection;
                }
            }

            return oldCookies;
        }
    }
}
