/*
 * Holds one dated price for FundPriceHistory's list; the default constructor leaves the date at
 * DateTime.MinValue and the price at 0.
 */
using System;

namespace HTMLToolKit
{
    public class PRICE_PAIR
    {        
        private double m_dPrice = 0;
        public double Price
        {
            get { return m_dPrice; }
            set { m_dPrice = value; }
        }

        private DateTime m_dtDate = DateTime.MinValue;
        public DateTime Date
        {
            get { return m_dtDate; }
            set { m_dtDate = value; }
        }

        public PRICE_PAIR()
        {
        }

        public PRICE_PAIR(DateTime dtDate, double dPrice)
        {
            Date = dtDate;
            Price = dPrice;
        }
    }

}
