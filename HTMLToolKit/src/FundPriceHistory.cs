/*
 * Stores a fund's prices in the order they were added, with a Hashtable mapping each date (time of
 * day dropped) to its list index. It computes simple moving averages over runs of consecutive
 * entries. LatestPrice reads index 0, so averages from index 0 cover the newest prices only when
 * callers add the newest first.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace HTMLToolKit
{
    public class FundPriceHistory
    {
        private DateTime m_dtBeginDate = DateTime.MinValue;
        public DateTime BeginDate 
        {
            get { return m_dtBeginDate; }
            set { m_dtBeginDate = FundPriceHistory.GetDate(value); }
        }

        private DateTime m_dtEndDate = DateTime.MinValue;

        public DateTime EndDate
        {
            get { return m_dtEndDate; }
            set { m_dtEndDate = FundPriceHistory.GetDate(value); }
        }

        /// <summary>
        /// Strips the time of day so dates match as Hashtable keys however they were parsed.
        /// </summary>
        public static DateTime GetDate(DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, dt.Day);
        }
        
        private List<PRICE_PAIR> m_listPrices = new List<PRICE_PAIR>();
        private Hashtable m_htDateIndex = new Hashtable();

        private void AddDateIndexPair(DateTime dt, int nIndex)
        {
            m_htDateIndex.Add(GetDate(dt), nIndex);
        }
        /// <summary>
        /// Whole days since DateTime.MinValue; the third of January of year 1 gives 2.
        /// </summary>
        public static int Date2Int(DateTime dt)
        {
            return (int)dt.Subtract(DateTime.MinValue).TotalDays;
        }
        public int GetIndexByDate(DateTime dt)
        {
            if (!m_htDateIndex.ContainsKey(GetDate(dt)))
                return -1;
            return (int)m_htDateIndex[GetDate(dt)];
        }

        public void Clear()
        {
            m_dtBeginDate = DateTime.MinValue;
            m_dtEndDate = DateTime.MinValue;
            m_listPrices.Clear();
            m_htDateIndex.Clear();
        }

        /// <summary>
        /// Zero or negative prices are dropped and get no index entry, so the list and the index
        /// stay in step.
        /// </summary>
        public void AddPrice(DateTime dt, double dPrice)
        {
            if (dPrice > 0)
            {
                m_listPrices.Add(new PRICE_PAIR(dt, dPrice));
                AddDateIndexPair(dt, m_listPrices.Count-1);
            }
        }

        public double GetMA(int nStartIndex, int nDays)
        {
            // The window must fit, so 5 days from index 0 require at least 5 prices; otherwise
            // returns 0, which callers read as unknown.
            if (nStartIndex < 0 || nStartIndex + nDays > m_listPrices.Count)
                return 0;

            double retValue = 0;
            // Example: prices 10, 11, 12, 13, 14, 15 give GetMA(0, 5) = 12 and GetMA(1, 5) = 13.
            for (int i = nStartIndex; i < nStartIndex + nDays; i++)
                retValue += m_listPrices[i].Price;
            return retValue / nDays;
        }
        public double GetMA(int nDays)
        {
            return GetMA(0, nDays);
        }
        /// <summary>
        /// A date without a price gives index -1, which the range check turns into 0.
        /// </summary>
        public double GetMA(DateTime date, int nDays)
        {
            int nIndex = GetIndexByDate(date);
            return GetMA(nIndex, nDays);
        }
        public double LatestPrice 
        {
            get
            {
                if (m_listPrices.Count > 0)
                    return m_listPrices[0].Price;
                return 0;
            }
        }
        public double SecondLatestPrice
        {
            get
            {
                if (m_listPrices.Count > 1)
                    return m_listPrices[1].Price;
                return 0;
            }
        }
    }
}
