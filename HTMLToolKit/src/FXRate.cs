/*
 * Models currency-pair quotes. ForexType names eight pairs plus UNKNOW, FXRate carries one pair's
 * bid, ask and time, and FXQuote keeps one FXRate per pair in its own slot. A parser turns a label
 * such as "EUR/USD" into a ForexType with FXRate.ParseType, fills an FXRate and passes it to
 * FXQuote.SetQuote, which files it by Type and moves QuoteTime. GetQuote reads a slot back by
 * type. Clear empties every slot and resets QuoteTime to DateTime.MinValue, the value callers test
 * to see whether anything was stored.
 */
using System;

namespace HTMLToolKit
{
    /// <summary>
    /// UNKNOW (-1) is what ParseType returns for null or unmatched text and what SetQuote and
    /// GetQuote have no slot for.
    /// </summary>
    public enum ForexType
    {
        EUR_USD = 0,
        USD_JPY = 1,
        GBP_USD = 2,
        USD_CHF = 3,
        AUD_USD = 4,
        USD_CAD = 5,
        EUR_JPY = 6,
        AUD_CAD = 7,
        UNKNOW = -1
    }

    /// <summary>
    /// A slot is null until SetQuote stores a rate of that type, and again after Clear; it holds a
    /// reference to the caller's FXRate object, so later changes to that object show through the
    /// quote.
    /// </summary>
    public class FXQuote
    {
        private FXRate m_EUR_USD;
        private FXRate m_USD_JPY;
        private FXRate m_GBP_USD;
        private FXRate m_USD_CHF;
        private FXRate m_AUD_USD;
        private FXRate m_EUR_JPY;
        private FXRate m_USD_CAD;
        private FXRate m_AUD_CAD;

        public FXRate Rate_EUR_USD
        {
            get { return m_EUR_USD; }
            set { m_EUR_USD = value; }
        }

        public FXRate Rate_USD_JPY
        {
            get { return m_USD_JPY; }
            set { m_USD_JPY = value; }
        }

        public FXRate Rate_GBP_USD
        {
            get { return m_GBP_USD; }
            set { m_GBP_USD = value; }
        }

        public FXRate Rate_USD_CHF
        {
            get { return m_USD_CHF; }
            set { m_USD_CHF = value; }
        }

        public FXRate Rate_AUD_USD
        {
            get { return m_AUD_USD; }
            set { m_AUD_USD = value; }
        }

        public FXRate Rate_EUR_JPY
        {
            get { return m_EUR_JPY; }
            set { m_EUR_JPY = value; }
        }

        public FXRate Rate_USD_CAD
        {
            get { return m_USD_CAD; }
            set { m_USD_CAD = value; }
        }

        public FXRate Rate_AUD_CAD
        {
            get { return m_AUD_CAD; }
            set { m_AUD_CAD = value; }
        }

        /// <summary>
        /// DateTime.MinValue means nothing has been stored since construction or the last Clear.
        /// </summary>
        private DateTime m_dtQuoteTime = DateTime.MinValue;

        public DateTime QuoteTime
        {
            get { return m_dtQuoteTime; }
            set { m_dtQuoteTime = value; }
        }

        /// <summary>
        /// Null is ignored without touching QuoteTime. A rate whose Type matches no case, such as
        /// UNKNOW, goes into no slot, yet QuoteTime still takes its Time. QuoteTime follows the
        /// last rate passed in, not the newest one, so passing an older rate last moves it
        /// backwards.
        /// </summary>
        public void SetQuote(FXRate rate)
        {
            if (rate == null)
                return;
            switch (rate.Type)
            {
                case ForexType.EUR_USD:
                    Rate_EUR_USD = rate;
                    break;
                case ForexType.USD_JPY:
                    Rate_USD_JPY = rate;
                    break;
                case ForexType.GBP_USD:
                    Rate_GBP_USD = rate;
                    break;
                case ForexType.USD_CHF:
                    Rate_USD_CHF = rate;
                    break;
                case ForexType.AUD_USD:
                    Rate_AUD_USD = rate;
                    break;
                case ForexType.USD_CAD:
                    Rate_USD_CAD = rate;
                    break;
                case ForexType.EUR_JPY:
                    Rate_EUR_JPY = rate;
                    break;
                case ForexType.AUD_CAD:
                    Rate_AUD_CAD = rate;
                    break;
            }
            QuoteTime = rate.Time;
        }

        /// <summary>
        /// Gives null for UNKNOW, for any value outside the enum and for a pair whose slot is still
        /// empty, so callers must check the result for null.
        /// </summary>
        public FXRate GetQuote(ForexType type)
        {
            FXRate rRate = null;
            switch (type)
            {
                case ForexType.AUD_CAD:
                    rRate = Rate_AUD_CAD;
                    break;
                case ForexType.AUD_USD:
                    rRate = Rate_AUD_USD;
                    break;
                case ForexType.EUR_JPY:
                    rRate = Rate_EUR_JPY;
                    break;
                case ForexType.EUR_USD:
                    rRate = Rate_EUR_USD;
                    break;
                case ForexType.GBP_USD:
                    rRate = Rate_GBP_USD;
                    break;
                case ForexType.UNKNOW:
                    rRate = null;
                    break;
                case ForexType.USD_CAD:
                    rRate = Rate_USD_CAD;
                    break;
                case ForexType.USD_CHF:
                    rRate = Rate_USD_CHF;
                    break;
                case ForexType.USD_JPY:
                    rRate = Rate_USD_JPY;
                    break;
                default:
                    break;
            }
            return rRate;
        }

        /// <summary>
        /// Leaves the object in the same state as a newly constructed FXQuote.
        /// </summary>
        public void Clear()
        {
            QuoteTime = DateTime.MinValue;
            Rate_EUR_USD = null;
            Rate_USD_JPY = null;
            Rate_GBP_USD = null;
            Rate_USD_CHF = null;
            Rate_AUD_USD = null;
            Rate_USD_CAD = null;
            Rate_EUR_JPY = null;    
            Rate_AUD_CAD = null;
        }
    }
    
    /// <summary>
    /// Bid and Ask start at 0 and Time at the moment of construction, so a rate whose prices were
    /// never set reads as a zero quote stamped with its creation time.
    /// </summary>
    public class FXRate
    {
        private double m_bid = 0;
        private double m_ask = 0;
        private ForexType m_Type = ForexType.UNKNOW;
        private DateTime m_dtTime = DateTime.Now;

        public FXRate(ForexType type)
        {
            Type = type;
        }

        public ForexType Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        /// <summary>
        /// Matching ignores surrounding whitespace and letter case, so " eur/usd " gives EUR_USD.
        /// The slash is required, and any other text gives UNKNOW. The starting EUR_USD is always
        /// overwritten by the switch.
        /// </summary>
        public static ForexType ParseType(string strType)
        {
            if (strType == null)
                return ForexType.UNKNOW;
            ForexType type = ForexType.EUR_USD;
            switch (strType.Trim().ToUpper())
            {
                case "EUR/USD":
                    type = ForexType.EUR_USD;
                    break;
                case "USD/JPY":
                    type = ForexType.USD_JPY;
                    break;
                case "GBP/USD":
                    type = ForexType.GBP_USD;
                    break;
                case "USD/CHF":
                    type = ForexType.USD_CHF;
                    break;
                case "AUD/USD":
                    type = ForexType.AUD_USD;
                    break;
                case "USD/CAD":
                    type = ForexType.USD_CAD;
                    break;
                case "EUR/JPY":
                    type = ForexType.EUR_JPY;
                    break;
                case "AUD/CAD":
                    type = ForexType.AUD_CAD;
                    break;
                default:
                    type = ForexType.UNKNOW;
                    break;
            }
            return type;
        }

        /// <summary>
        /// Reverses ParseType for the eight pairs, giving upper-case labels with a slash; UNKNOW or
        /// any undefined value gives an empty string.
        /// </summary>
        public static string TypeToString(ForexType type)
        {
            string strType = "";
            switch (type)
            {
                case ForexType.EUR_USD:
                    strType = "EUR/USD";
                    break;
                case ForexType.USD_JPY:
                    strType = "USD/JPY";
                    break;
                case ForexType.GBP_USD:
                    strType = "GBP/USD";
                    break;
                case ForexType.USD_CHF:
                    strType = "USD/CHF";
                    break;
                case ForexType.AUD_USD:
                    strType = "AUD/USD";
                    break;
                case ForexType.USD_CAD:
                    strType = "USD/CAD";
                    break;
                case ForexType.EUR_JPY:
                    strType = "EUR/JPY";
                    break;
                case ForexType.AUD_CAD:
                    strType = "AUD/CAD";
                    break;
            }
            return strType;
        }

        public double Bid
        {
            get { return m_bid; }
            set { m_bid = value; }
        }

        public double Ask
        {
            get { return m_ask; }
            set { m_ask = value; }
        }

        public DateTime Time
        {
            get { return m_dtTime; }
            set { m_dtTime = value; }
        }
        
        public override string ToString()
        {
            // Prints ask before bid, so Ask 1.2347 and Bid 1.2345 give "1.2347/1.2345" followed by
            // month/day and 24-hour time with no year; number and date separators follow the
            // current culture.
            return string.Format("{0}/{1} {2}", Ask, Bid, Time.ToString("MM/dd HH:mm:ss"));
        }
    }
}
