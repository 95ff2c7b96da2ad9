/*
 * Represents one fund symbol with its price history and five moving-average views. Load builds a
 * price-history URL from the symbol and date range and fetches it with WebWalker. It hands the
 * HTML to MutualFundPriceParser through MSN_Load, which replaces the stored FundPriceHistory. Each
 * MA_n property builds its MF_MA from that history on first read and caches it. Load must
 * therefore run before any MA property is read, since a later Load does not rebuild averages
 * already built.
 */
using System;

namespace HTMLToolKit
{
    public class MutualFund
    {
        private MF_MA m_ma_5 = null;
        private MF_MA m_ma_10 = null;
        private MF_MA m_ma_30 = null;
        private MF_MA m_ma_60 = null;
        private MF_MA m_ma_90 = null;

        public string Symbol
        {
            get { return m_strSymbol; }
            set { m_strSymbol = value; }
        }
        private string m_strSymbol = "";

        private FundPriceHistory m_priceHistory = new FundPriceHistory();

        public MutualFund(string strFundSymbol)
        {
            Symbol = strFundSymbol;
        }

        public DateTime EndDate
        {
            get
            {
                if(m_priceHistory != null)
                    return m_priceHistory.EndDate;

                return DateTime.MinValue;
            }
        }

        public double LatestPrice
        {
            get
            {
                if (m_priceHistory != null)
                    return m_priceHistory.LatestPrice;

                return 0;
            }
        }
        public double SecondLatestPrice
        {
            get
            {
                if (m_priceHistory != null)
                    return m_priceHistory.SecondLatestPrice;

                return 0;
            }
        }

        public bool MSN_Load(string strHTML)
        {
            m_priceHistory.Clear();
            MutualFundPriceParser parser = new MutualFundPriceParser();
            // The parser returns a new history object, which takes the place of the one cleared
            // above.
            m_priceHistory = parser.MSN_Parse(strHTML);
            return true;
        }
        /// <summary>
        /// Fills the query with the begin date's month, day and year, then the end date's month,
        /// day and year, then the symbol.
        /// </summary>
        public static string MSN_PriceHistoryLink(string strSymbol, DateTime dtBegin, DateTime dtEnd)
        {
            string format = @"http://moneycentral.msn.com/investor/charts/chartdl.aspx?PT=7&compsyms=&D4=1&DD=1&D5=0&DCS=2&MA0=0&MA1=0&CP=1&&C9=-1&CF=0&D7=&D6=&showtablbt=View+price+history+with+dividends%2Fsplits&nocookie=1&SZ=0&C5={0}&C5D={1}&C6={2}&C7={3}&C7D={4}&C8={5}&symbol={6}";
            return string.Format(format,
                dtBegin.Month,
                dtBegin.Day,
                dtBegin.Year,
                dtEnd.Month,
                dtEnd.Day,
                dtEnd.Year,
                strSymbol);
        }

        /// <summary>
        /// Rounds to two decimals by formatting and reparsing with the current culture; 10.456
        /// becomes 10.46.
        /// </summary>
        public static double PRICE(double dPrice)
        {
            return double.Parse(string.Format("{0:0.00}", dPrice));
        }

        public MF_MA MA_5
        {
            get
            {
                if (m_ma_5 == null)
                {
                    m_ma_5 = new MF_MA();
                    m_ma_5.LatestPrice = LatestPrice;
                    // GetMA(5) averages the five entries from index 0, and GetMA(1, 5) the five
                    // from index 1, which is the average one entry earlier. Only the current value
                    // goes through PRICE. With too few prices either value is 0 and the trend
                    // stays unknown.
                    m_ma_5.MA = PRICE(m_priceHistory.GetMA(5));
                    double dSecondLatestMAPrice = m_priceHistory.GetMA(1, 5);
                    m_ma_5.SetTrend(m_ma_5.MA, dSecondLatestMAPrice);
                    // Uses the two latest raw prices, not averages, and comes after SetTrend
                    // because the below-average suggestions read TREND.
                    m_ma_5.GetFundSuggestion(LatestPrice, SecondLatestPrice);
                    return m_ma_5;
                }
                return m_ma_5;
            }
        }
        public MF_MA MA_10
        {
            get
            {
                if (m_ma_10 == null)
                {
                    m_ma_10 = new MF_MA();
                    m_ma_10.LatestPrice = LatestPrice;
                    m_ma_10.MA = PRICE(m_priceHistory.GetMA(10));
                    double dSecondLatestMAPrice = m_priceHistory.GetMA(1, 10);
                    m_ma_10.SetTrend(m_ma_10.MA, dSecondLatestMAPrice);
                    m_ma_10.GetFundSuggestion(LatestPrice, SecondLatestPrice);
                    return m_ma_10;
                }
                return m_ma_10;
            }
        }
        public MF_MA MA_30
        {
            get
            {
                if (m_ma_30 == null)
                {
                    m_ma_30 = new MF_MA();
                    m_ma_30.LatestPrice = LatestPrice;
                    m_ma_30.MA = PRICE(m_priceHistory.GetMA(30));
                    double dSecondLatestMAPrice = m_priceHistory.GetMA(1, 30);
                    m_ma_30.SetTrend(m_ma_30.MA, dSecondLatestMAPrice);
                    m_ma_30.GetFundSuggestion(LatestPrice, SecondLatestPrice);
                    return m_ma_30;
                }
                return m_ma_30;
            }
        }
        public MF_MA MA_60
        {
            get
            {
                if (m_ma_60 == null)
                {
                    m_ma_60 = new MF_MA();
                    m_ma_60.LatestPrice = LatestPrice;
                    m_ma_60.MA = PRICE(m_priceHistory.GetMA(60));
                    double dSecondLatestMAPrice = m_priceHistory.GetMA(1, 60);
                    m_ma_60.SetTrend(m_ma_60.MA, dSecondLatestMAPrice);
                    m_ma_60.GetFundSuggestion(LatestPrice, SecondLatestPrice);
                    return m_ma_60;
                }
                return m_ma_60;
            }
        }
        public MF_MA MA_90
        {
            get
            {
                if (m_ma_90 == null)
                {
                    m_ma_90 = new MF_MA();
                    m_ma_90.LatestPrice = LatestPrice;
                    m_ma_90.MA = PRICE(m_priceHistory.GetMA(90));
                    double dSecondLatestMAPrice = m_priceHistory.GetMA(1, 90);
                    m_ma_90.SetTrend(m_ma_90.MA, dSecondLatestMAPrice);
                    m_ma_90.GetFundSuggestion(LatestPrice, SecondLatestPrice);
                    return m_ma_90;
                }
                return m_ma_90;
            }
        }
        public double GetMA(DateTime dt, int nDays)
        {
            return m_priceHistory.GetMA(dt, nDays);
        }

        /// <summary>
        /// Returns false only for an empty symbol. A failed download gives an empty page, which
        /// MSN_Load turns into an empty history while still returning true.
        /// </summary>
        public bool Load(DateTime dtBegin, DateTime dtEnd)
        {
            if (Symbol == null || Symbol.Length <= 0)
                return false;

            string strLink = MSN_PriceHistoryLink(Symbol, dtBegin, dtEnd);
            WebWalker walker = new WebWalker();
            string strContent = walker.GetStringFromSite(false, strLink);
            return MSN_Load(strContent);
        }
    }
}
