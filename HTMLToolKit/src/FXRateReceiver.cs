/*
 * Downloads the rates page, walks its table rows and fills an FXQuote. GetRate() fetches the text,
 * GetAllRates cuts out each row, GetRate(string) reads the pair label and price cell, and
 * GetAskBid splits the price into ask and bid. FxQuote keeps its values across calls, so pairs
 * missing from a later page keep their older rates.
 */
using System;
using System.Globalization;


namespace HTMLToolKit
{
    public enum MF_TREND
    {
        TREND_UNKNOW = -2,
        TREND_DOWN = -1,
        TREND_NO_CHANGE = 0,
        TREND_UP = 1
    }

    public class FXRateReceiver
    {
        private WebWalker ww = new WebWalker();
        private string m_strSeedURL = "http://secure.efxnow.com/rates2/eng/rates.aspx";

        public string SeedURL
        {
            get { return m_strSeedURL; }
            set { m_strSeedURL = value; }
        }

        private FXQuote m_FxQuote = new FXQuote();

        public FXQuote FxQuote
        {
            get { return m_FxQuote; }
        }

        /// <summary>
        /// Returns false only for an empty URL or an empty download; a page with no readable rows
        /// still returns true, because the result of GetAllRates is discarded.
        /// </summary>
        public bool GetRate()
        {
            if (SeedURL == null || SeedURL.Length <= 0)
                return false;
            string strHTML = ww.GetStringFromSite(false, SeedURL);
            if (strHTML == null || strHTML.Length <= 0)
                return false;
            GetAllRates(strHTML);
            return true;
        }
        
        protected bool GetAllRates(string strRet)
        {
            strRet = BaseHTMLParser.LocateTo(strRet, "Low</td>");
            while (true)
            {
                strRet = BaseHTMLParser.LocateTo(strRet, "class=\"ttextbold\"");
                // The loop ends only when LocateTo yields an empty string.
                if (strRet.Length <= 0)
                    break;
                strRet = BaseHTMLParser.LocateTo(strRet, ">");
                string strLine = BaseHTMLParser.Extract(strRet, "</tr>");

                FXRate rate = GetRate(strLine);
                if (rate != null)
                {
                    m_FxQuote.SetQuote(rate);
                }
            }
            // True once any rate has been stored, including rates stored by earlier calls.
            return m_FxQuote.QuoteTime != DateTime.MinValue;
        }


        protected FXRate GetRate(string strLine)
        {
            strLine = strLine.Replace("&nbsp;", "");
            string strType = BaseHTMLParser.Extract(strLine, "</td>");
            if (strType == null || strType.Length <= 0)
                return null;
            ForexType type = FXRate.ParseType(strType);
            if (type == ForexType.UNKNOW)
                return null;

            // A price cell that can't be read gives no rate, so the pair keeps its older quote.
            FXRate rate = new FXRate(type);

            strLine = BaseHTMLParser.LocateTo(strLine, "<td");
            string strAskBid = BaseHTMLParser.Extract(strLine, ">", "</td>");
            
            double ask = 0;
            double bid = 0;
            if (GetAskBid(strAskBid, ref ask, ref bid))
            {
                rate.Ask = ask;
                rate.Bid = bid;
                m_FxQuote.SetQuote(rate);
            }
            else
                return null;
                        
            return rate;
        }

        protected bool GetAskBid(string strAskBid, ref double ask, ref double bid)
        {
            if (strAskBid == null || strAskBid.Length <= 0)
                return false;
            int pos = strAskBid.IndexOf("/");
            if (pos < 0)
                return false;

            string strBid = strAskBid.Substring(0, pos);
            string strAsk = strAskBid.Substring(pos + 1);
            strAsk = strAsk.Trim();
            strBid = strBid.Trim();
            string strAskDigits = strAsk;
            // The part after the slash holds only the ask's last two digits, so the ask is rebuilt
            // from the bid's text minus its last two characters: "1.2345/47" gives bid 1.2345 and
            // ask "1.23"+"47" = 1.2347. The page writes a dot before the decimals whatever the
            // culture; text that can't be read gives false.
            try
            {
                strAsk = strBid.Substring(0, strBid.Length - 2) + strAsk;
                ask = double.Parse(strAsk, CultureInfo.InvariantCulture);
                bid = double.Parse(strBid, CultureInfo.InvariantCulture);
            }
            catch
            {
                return false;
            }
            // An ask below the bid means the short digits rolled over, so the leading part goes up
            // by one unit of its last digit: "1.2398/02" turns "1.23" into 123, then 124 and
            // "1.24", giving ask 1.2402; lost zeros are padded back, so "0.09" goes to 10, "010"
            // and "0.10".
            if (ask < bid)
            {
                string strNum = strBid.Substring(0, strBid.Length - 2);
                int i_pos = strNum.IndexOf(".");
                int target = int.Parse(strNum.Replace(".", ""));
                target += 1;

                string strDigits = string.Format("{0}", target);
                for (; strDigits.Length < strNum.Length-1; )
                    strDigits = "0" + strDigits;
                strDigits = strDigits.Insert(i_pos, ".");

                ask = double.Parse(strDigits + strAskDigits, CultureInfo.InvariantCulture);
            }
            return true;

        }
    }
}
