/*
 * Predicts a fund's next price move from its top holdings by scraping two Yahoo Finance pages.
 * GetQuote drives the steps in order: it fetches the holdings page, GetHoldings fills a list and a
 * symbol-keyed Hashtable with each holding's weight, GetLastestValue reads the fund's latest price
 * and time, and GetQuoteLink finds the link to the holdings' quotes page. That second page is then
 * fetched, and GetHoldingQuotes writes each holding's change into the same HoldItem objects, found
 * through the Hashtable. GetQuote then averages those changes by weight into PredictChange, which
 * PredictPrice applies to LatestPrice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace HTMLToolKit
{
    public class FundPredictor
    {
        /// <summary>
        /// Returns dtDefault for null, for DBNull, or for any text that DateTime.Parse rejects, so
        /// callers never see a parse exception.
        /// </summary>
        public static DateTime GetDateTime(object obj, DateTime dtDefault)
        {
            if (obj == null || obj == DBNull.Value)
                return dtDefault;

            DateTime dtReturn = dtDefault;
            try
            {
                dtReturn = DateTime.Parse(obj.ToString());
            }
            catch
            {
                dtReturn = dtDefault;
            }
            return dtReturn;
        }

        #region Variables

        /// <summary>
        /// Holds the same HoldItem objects as m_listHoldingItems, keyed by symbol, so
        /// GetHoldingQuotes can update a holding found by the symbol shown on the quotes page.
        /// </summary>
        Hashtable m_htHoldingItems = new Hashtable();
        List<HoldItem> m_listHoldingItems = new List<HoldItem>();
        /// <summary>
        /// Uppercased symbol set by GetQuote; GetLastestValue looks for it inside parentheses on
        /// the page.
        /// </summary>
        private string m_strSymbol = "";

        private DateTime m_dtLatestPriceDate = DateTime.MinValue;
        private double m_dLatestPrice = 0;
        private double m_dPredictChange = 0;

        #endregion Variables
        public FundPredictor()
        {
        }

        /// <summary>
        /// Returns false when the symbol is empty, when either page cannot be fetched, when the
        /// quotes link is absent, or when no holding weight was read. The latest price and date may
        /// already be updated in those later cases, because they are read before those checks.
        /// </summary>
        public bool GetQuote(string strSymbol)
        {
            if (strSymbol.Length <= 0)
                return false;
            m_strSymbol = strSymbol.Trim().ToUpper();
            string strLink = string.Format("http://finance.yahoo.com/q/hl?s={0}", strSymbol);
            string strMainPage = WebWalker.GetReturnFromSite(false, strLink);
            if (strMainPage == null || strMainPage.Length <= 0)
                return false;

            GetHoldings(strMainPage);

            string strDateTime = "";
            // GetLastestValue returns -1 when the price cannot be found or parsed; the date is
            // replaced only when some time text was read.
            m_dLatestPrice = GetLastestValue(strMainPage, ref strDateTime);
            if (strDateTime.Length > 0)
                m_dtLatestPriceDate = GetDateTime(strDateTime, DateTime.MinValue);

            string strQuoteLink = GetQuoteLink(strMainPage);
            if (strQuoteLink.Length <= 0)
                return false;
            // q/op?s=VXTIX&amp;f=,0.00,0.00,0.00,0
            strLink = string.Format("http://finance.yahoo.com{0}", strQuoteLink);

            string strHoldQuote = WebWalker.GetReturnFromSite(false, strLink);
            if (strHoldQuote == null || strHoldQuote.Length <= 0)
                return false;

            GetHoldingQuotes(strHoldQuote);

            double dTotalPercentage = 0;
            double dTotalChange = 0;
            // Each holding adds its weight to the total and its weight times its percent change,
            // divided by 100, to the change; weight 5 with +2 adds 0.1.
            for (int i = 0; i < m_listHoldingItems.Count; i++)
            {
                HoldItem item = m_listHoldingItems[i];
                dTotalPercentage +=  item.Percentage;
                dTotalChange += item.Percentage * item.ChangeRate / 100.0;
            }
            // Normalises by the listed weight so holdings need not sum to 100; with no holdings
            // there is nothing to predict from.
            if (dTotalPercentage <= 0)
                return false;
            // Example: weights 5 and 3 with changes +2 and -1 give dTotalChange 0.07 and
            // dTotalPercentage 8, so PredictChange is 0.07 × 100 / 8 = 0.875 percent.
            m_dPredictChange = (dTotalChange * 100.0) / dTotalPercentage;
            return true;
        }

        #region Public Properties
        public DateTime LatestPriceDate
        {
            get { return m_dtLatestPriceDate; }
        }
        public double LatestPrice
        {
            get { return m_dLatestPrice; }
        }
        public double PredictChange
        {
            get { return m_dPredictChange; }
        }
        public double PredictPrice
        {
            get
            {
                // Applies PredictChange as a percent and rounds to two decimals by formatting and
                // reparsing; LatestPrice 20 with PredictChange 1.5 gives 20.3.
                return double.Parse(((LatestPrice * (100 + PredictChange)) / 100).ToString("0.00"));
            }
        }

        #endregion Public Properties

        #region Private methods

        public double GetLastestValue(string strLines, ref string strLatestTime)
        {
            HTMLReader reader = new HTMLReader(strLines);

            // The fund's heading is the symbol in parentheses followed by the closing bold and
            // cell tags. The time sits in the next small element and the price in the following
            // span.
            if (!reader.GoTo(string.Format("({0})</b></td>", m_strSymbol), true))
                return -1;

            strLatestTime = reader.ReadNextTag("small");
            strLatestTime = HTMLReader.RemoveHTMLTags(strLatestTime).Trim();
            // Drops one trailing colon so the remaining text can go to DateTime.Parse.
            if (strLatestTime[strLatestTime.Length - 1] == ':')
                strLatestTime = strLatestTime.Substring(0, strLatestTime.Length - 1);

            string strLatestValue = reader.ReadNextTag("span");
            double dValue = -1;
            try
            {
                dValue = double.Parse(strLatestValue, CultureInfo.InvariantCulture);
            }
            catch
            {
                dValue = -1;
            }
            return dValue;
        }
        /// <summary>
        /// Rebuilds both holding collections from the holdings page. Each row is read as three
        /// consecutive cells: name, symbol with tags removed, and weight percentage.
        /// </summary>
        private void GetHoldings(string strLines)
        {
            m_htHoldingItems.Clear();
            m_listHoldingItems.Clear();

            HTMLReader reader = new HTMLReader(strLines);

            // Reads up to ten rows, fewer when the table ends; rows whose symbol is N/A or whose
            // percentage fails to parse are skipped.
            if (!reader.GoTo("TOP 10 HOLDINGS", true))
                return;

            // Skips past this header text so the first "<tr>" found afterwards is a data row.
            reader.GoTo("YTD Return %", true);
            for (int i = 0; i < 10; i++)
            {
                HoldItem item = new HoldItem();
                reader.GoTo("<tr>", false);
                item.Name = reader.ReadNextTag("td");

                string strSymbol = reader.ReadNextTag("td");
                if (strSymbol == null)
                    break;
                if (string.Compare(strSymbol.Trim(), "N/A") == 0)
                    continue;

                item.Symbol = HTMLReader.RemoveHTMLTags(strSymbol);
                try
                {
                    item.Percentage = double.Parse(reader.ReadNextTag("td"), CultureInfo.InvariantCulture);
                }
                catch
                {
                    continue;
                }

                m_htHoldingItems.Add(item.Symbol, item);
                m_listHoldingItems.Add(item);
            }
        }

        /// <summary>
        /// Fills ChangeRate for the holdings listed on the quotes page, taking the symbol from each
        /// row's first link. Symbols not in the Hashtable are skipped. The loop stops after ten
        /// rows or once as many changes have been read as there are holdings.
        /// </summary>
        private void GetHoldingQuotes(string strLines)
        {
            // find: Get Quotes for Top 10 Holdings
            HTMLReader reader = new HTMLReader(strLines);
            reader.GoTo("Get Quotes for Top 10 Holdings", true);
            reader.GoTo("Related Info", true);
            string strSymbol = "";
            int nFound = 0;

            for (int i = 0; i < 10; i++)
            {
                reader.GoTo("<tr>", false);
                strSymbol = reader.ReadNextTag("a");
                // The page may list fewer rows than there are holdings.
                if (strSymbol == null)
                    break;
                if (!m_htHoldingItems.ContainsKey(strSymbol.Trim()))
                    continue;

                HoldItem item = (HoldItem)m_htHoldingItems[strSymbol.Trim()];

                // Moves past four more cell openings to reach the cell that holds the change span.
                reader.GoTo("<td", false);
                reader.GoTo("<td", false);
                reader.GoTo("<td", false);
                reader.GoTo("<td", false);
                string strChange = reader.ReadNextTag("span");
                // The sign comes from an up-arrow image inside the span, not from the text.
                // Without that image the value gets a leading minus, so "1.2%" becomes 1.2 with
                // the image and -1.2 without it.
                bool bPositive = strChange.IndexOf("up_g.gif") > 0;
                string strValue = HTMLReader.RemoveHTMLTags(strChange);
                strValue = strValue.Trim();
                strValue = strValue.Replace("%", "");

                if (!bPositive)
                    strValue = "-" + strValue;

                // A change the page shows as text, such as N/A, leaves the holding at no change.
                try
                {
                    item.ChangeRate = double.Parse(strValue, CultureInfo.InvariantCulture);
                }
                catch
                {
                    continue;
                }
                nFound++;
                if (nFound >= m_htHoldingItems.Count)
                    break;
            }
        }
        /// <summary>
        /// Returns the href of the anchor around the quotes caption, or an empty string when the
        /// caption or link is absent; GetQuote prefixes it with the site root.
        /// </summary>
        string GetQuoteLink(string strLines)
        {
            HTMLReader reader = new HTMLReader(strLines);
            return reader.GetLink("Get Quotes for Top 10 Holdings", true);
        }

        #endregion Private methods

    }
}
