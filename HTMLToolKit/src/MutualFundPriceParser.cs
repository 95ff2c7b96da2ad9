/*
 * Parses a price-history page into a FundPriceHistory. It narrows the HTML to the body of the
 * table whose id is htmChrtLst, then reads each row's first cell as a date and its second as a
 * price. Rows are added in page order. The first row's date becomes EndDate and the last row's
 * becomes BeginDate, and both are copied onto the returned history.
 */
using System;
using System.Globalization;

namespace HTMLToolKit
{
    public class MutualFundPriceParser : BaseHTMLParser
    {
        private DateTime m_dtBeginDate = DateTime.MinValue;
        public DateTime BeginDate { get { return m_dtBeginDate; } }
        private DateTime m_dtEndDate = DateTime.MinValue;
        public DateTime EndDate { get { return m_dtEndDate; } }

        public FundPriceHistory MSN_Parse(string strHTML)
        {
            FundPriceHistory aPriceHistory = new FundPriceHistory();
            if (strHTML == null || strHTML.Length <= 0)
                return aPriceHistory;
            // Each missing marker leaves an empty string, which skips the loop and returns an
            // empty history.
            strHTML = LocateTo(strHTML, "id=\"htmChrtLst\"");
            strHTML = LocateTo(strHTML, "<tbody>");
            strHTML = Extract(strHTML, "</tbody>");

            string strOneRow = "";
            string strDate = "";
            string strPrice = "";
            DateTime dtDate = DateTime.MinValue;
            while (strHTML.Length > 0)
            {
                strHTML = LocateTo(strHTML, "<tr>");
                if (strHTML.Length <= 0)
                    break;
                strOneRow = Extract(strHTML, "</tr>");
                if (strOneRow.Length < 0)
                    break;

                strDate = Extract(strOneRow, "<td>", "</td>");
                // Moves past the date cell so the next Extract reads the price cell.
                strOneRow = LocateTo(strOneRow, "</td>");
                dtDate = DateTime.Parse(strDate);
                // EndDate is still MinValue only for the first row, so it keeps that row's date.
                if (strDate.Length > 0 && EndDate == DateTime.MinValue)
                    m_dtEndDate = dtDate;

                strPrice = Extract(strOneRow, "<td>", "</td>");
                aPriceHistory.AddPrice(dtDate, double.Parse(strPrice, CultureInfo.InvariantCulture));
            }
            if (strDate.Length > 0)
                m_dtBeginDate = DateTime.Parse(strDate);

            aPriceHistory.BeginDate = BeginDate;
            aPriceHistory.EndDate = EndDate;
            return aPriceHistory;
        }
    }
}
