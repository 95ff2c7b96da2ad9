/*
 * Describes one moving average of a fund's price: its current value, the value one entry earlier,
 * a trend derived from the two, and HTML snippets and advice text for display. MutualFund fills an
 * instance in order: LatestPrice and MA first, then SetTrend, which also stores the earlier value,
 * then GetFundSuggestion, whose below-average branches read the trend. ChangeRate, ChangeRateInfo
 * and CompareToCurrentPriceInfo are recomputed from the stored values on each read.
 */
using System;

namespace HTMLToolKit
{
    public class MF_MA
    {
        /// <summary>
        /// Each template shows a percent with two decimals; the down template receives a negative
        /// value, so it shows a form like -1.25%.
        /// </summary>
        private const string PRICE_UP_TEMPLATE = "<img src='img/Up.png' /><font color='green'>{0:0.00}%</font>";
        private const string PRICE_DOWN_TEMPLATE = "<img src='img/down.png' /><font color='red'>{0:0.00}%</font>";
        private const string PRICE_FLAT_TEMPLATE = "{0:0.00}%";

        private double m_dMA = 0;
        public double m_dMA_Previous = 0;
        private double m_dLatestPrice = 0;

        public double MA 
        {
            get { return m_dMA; }
            set { m_dMA = value; }
        }
        public double MA_Previous
        {
            get { return m_dMA_Previous; }
            set { m_dMA_Previous = value; }
        }
        private MF_TREND m_trend = MF_TREND.TREND_UNKNOW;
        public MF_TREND TREND
        {
            get { return m_trend; }
            set { m_trend = value; }
        }

        /// <summary>
        /// Both values must be positive, since GetMA returns 0 when there are too few prices;
        /// otherwise the trend is unknown and MA_Previous keeps its value. The change is a percent
        /// of the earlier value, and anything under 0.01 percent either way counts as no change.
        /// For example, 10.10 against 10.00 is 1 percent, so TREND_UP.
        /// </summary>
        public void SetTrend(double dLatestMAPrice, double dSecondLatestMAPrice)
        {
            if (dLatestMAPrice <= 0 || dSecondLatestMAPrice <= 0)
            {
                TREND = MF_TREND.TREND_UNKNOW;
                return;
            }

            m_dMA_Previous = dSecondLatestMAPrice;
            double dPercentChange = (dLatestMAPrice - dSecondLatestMAPrice) * 100 / dSecondLatestMAPrice;
            if (Math.Abs(dPercentChange) < 0.01)
            {
                TREND = MF_TREND.TREND_NO_CHANGE;
                return;
            }
            else if (dPercentChange > 0)
            {
                TREND = MF_TREND.TREND_UP;
                return;
            }
            
            TREND = MF_TREND.TREND_DOWN;
        }
        /// <summary>
        /// A fraction, not a percent: MA 10.2 over a previous 10 gives 0.02. It is 0 until both
        /// values are positive, for example when SetTrend returned early.
        /// </summary>
        public double ChangeRate
        {
            get
            {
                if (m_dMA > 0 && m_dMA_Previous > 0)
                    return (m_dMA - m_dMA_Previous) / m_dMA_Previous;
                
                return 0;
            }
        }

        public string ChangeRateInfo
        {
            get
            {
                // Only an exact zero uses the flat template.
                double dChangeRate = ChangeRate * 100;
                if (dChangeRate > 0)
                    return string.Format(PRICE_UP_TEMPLATE, dChangeRate);
                else if (dChangeRate < 0)
                    return string.Format(PRICE_DOWN_TEMPLATE, dChangeRate);
                return string.Format(PRICE_FLAT_TEMPLATE, dChangeRate);
            }
        }

        public double LatestPrice
        {
            set { m_dLatestPrice = value; }
        }

        /// <summary>
        /// Percent distance of the latest price from the average; 10.5 against 10 gives 5.00% in
        /// green. Empty when either value is not positive.
        /// </summary>
        public string CompareToCurrentPriceInfo
        {
            get
            {
                if (m_dLatestPrice <= 0 || m_dMA <= 0)
                    return "";

                double dChangeRate = (m_dLatestPrice - m_dMA) * 100 / m_dMA;
                if (dChangeRate > 0)
                    return string.Format(PRICE_UP_TEMPLATE, dChangeRate);
                else if (dChangeRate < 0)
                    return string.Format(PRICE_DOWN_TEMPLATE, dChangeRate);
                return string.Format(PRICE_FLAT_TEMPLATE, dChangeRate);
            }
        }

        private string m_strFundSuggestion = "";
        public string FundSuggestion { get { return m_strFundSuggestion; } }
        private string m_strFundSuggestionImage = "";
        public string FundSuggestionImage { get { return m_strFundSuggestionImage; } }

        /*
        Watch to BUY at cross point             <img src="img/MAUpCross.png" />
        Watch to SELL at cross point            <img src="img/MADownCross.png" />
        Hold to higher top                      <img src="img/MA1.png" />
        Watch to SELL at top                    <img src="img/MA2.png" />        
        Watch to BUY at bottom (Pull back)      <img src="img/MA-1.png" />
        Watch to BUY on bottom (only if UPTrend)<img src="img/MA-2.png" />
        */
        public bool GetFundSuggestion(double dLatestPrice, double dSecondLatestPrice)
        {
            // Returns false, keeping any earlier suggestion, when an input or MA is not positive.
            // Crossings are checked first: the two latest prices lie on opposite sides of MA. The
            // comparisons are strict, so a price exactly on MA is not a crossing.
            if (dLatestPrice <= 0 || dSecondLatestPrice <= 0 || MA <= 0)
                return false;
            if (dLatestPrice > MA && dSecondLatestPrice < MA)
            {
                m_strFundSuggestion = "Watch to BUY at cross point";
                m_strFundSuggestionImage = "<img src='img/MAUpCross.png' />";
                return true;
            }
            else if (dLatestPrice < MA && dSecondLatestPrice > MA)
            {
                m_strFundSuggestion = "Watch to SELL at cross point";
                m_strFundSuggestionImage = "<img src='img/MADownCross.png' />";
                return true;
            }

            // Otherwise the advice depends on how far the latest price sits from MA, in percent.
            // The bands are: within 0.01, at least 3 above, 0 to 3 above, 0 to 3 below, and 3 or
            // more below. MA 10 with price 10.35 is 3.5 percent, so "Watch to SELL at top".
            double dPercentChange = (dLatestPrice - MA) * 100 / MA;
            if (Math.Abs(dPercentChange) <= 0.01)
            {
                m_strFundSuggestion = "Watch, direction unclear";
                m_strFundSuggestionImage = "<img src='img/MA0.png' />";
            }
            else if (dPercentChange >= 3)
            {
                m_strFundSuggestion = "Watch to SELL at top";
                m_strFundSuggestionImage = "<img src='img/MA2.png' />";
            }
            else if (dPercentChange >= 0 && dPercentChange < 3)
            {
                if (dLatestPrice > dSecondLatestPrice)
                {
                    m_strFundSuggestion = "Hold to higher top";
                    m_strFundSuggestionImage = "<img src='img/MA1.png' />";
                }
                else
                {
                    m_strFundSuggestion = "Watch for direction";
                    m_strFundSuggestionImage = "<img src='img/MA1.png' />";
                }
            }
            else if (dPercentChange < 0 && dPercentChange > -3)
            {
                // Reads TREND, so SetTrend must run before this method for these branches to use
                // the current trend.
                if (dLatestPrice > dSecondLatestPrice && TREND == MF_TREND.TREND_UP)
                {
                    m_strFundSuggestion = "Watch to BUY at bottom";
                    m_strFundSuggestionImage = "<img src='img/MA-1.png' />";
                }
                else
                {
                    m_strFundSuggestion = "Watch for direction";
                    m_strFundSuggestionImage = "<img src='img/MA-1.png' />";
                }
            }
            else if (dPercentChange <= -3)
            {
                if (TREND == MF_TREND.TREND_UP)
                {
                    m_strFundSuggestion = "Watch to BUY on bottom";
                    m_strFundSuggestionImage = "<img src='img/MA-2.png' />";
                }
                else
                {
                    m_strFundSuggestion = "Watch for bottom";
                    m_strFundSuggestionImage = "<img src='img/MA-2.png' />";
                }
            }
            return true;
        }
    }
}
