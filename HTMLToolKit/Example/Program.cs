/*
 * Loads a fund's price history through MutualFund and prints the latest price and its five moving
 * averages. It then asks FundPredictor for the next-day estimate and stops early when no holdings
 * quote can be read.
 */
using System;

using HTMLToolKit;

namespace HTMLToolKitExample
{
    /// <summary>
    /// Reads a fund's moving averages and predicted price:
    /// HTMLToolKitExample SYMBOL [BEGIN END], the dates defaulting to the last six months.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            string strSymbol = args.Length > 0 ? args[0] : "DEMOX";
            // Dates are used only when both are given. With exactly two arguments, such as "ABC
            // X", the X is ignored, the end is today and the begin is six months earlier.
            // DateTime.Parse throws on text it cannot read.
            DateTime dtEnd = args.Length > 2 ? DateTime.Parse(args[2]) : DateTime.Today;
            DateTime dtBegin = args.Length > 2 ? DateTime.Parse(args[1]) : dtEnd.AddMonths(-6);

            MutualFund fund = new MutualFund(strSymbol);
            fund.Load(dtBegin, dtEnd);
            Console.WriteLine("{0} from {1:d} to {2:d}: LatestPrice {3}", strSymbol, dtBegin, dtEnd, fund.LatestPrice);
            PrintMA("MA_5", fund.MA_5);
            PrintMA("MA_10", fund.MA_10);
            PrintMA("MA_30", fund.MA_30);
            PrintMA("MA_60", fund.MA_60);
            PrintMA("MA_90", fund.MA_90);

            FundPredictor predictor = new FundPredictor();
            // On failure, the moving averages have already been printed, so only the prediction is
            // left out.
            if (!predictor.GetQuote(strSymbol))
            {
                Console.WriteLine("No holdings quote for {0}", strSymbol);
                return;
            }
            // PredictChange is a percentage printed to four decimals. PredictPrice is already
            // rounded to two decimals.
            Console.WriteLine("LatestPrice {0}, LatestPriceDate {1:d}, PredictChange {2:0.0000}%, PredictPrice {3}",
                predictor.LatestPrice, predictor.LatestPriceDate, predictor.PredictChange, predictor.PredictPrice);
        }

        /// <summary>
        /// Prints one moving-average record's properties exactly as the object reports them.
        /// </summary>
        static void PrintMA(string strName, MF_MA ma)
        {
            Console.WriteLine("{0}: MA {1}, TREND {2}, ChangeRateInfo {3}, CompareToCurrentPriceInfo {4}, FundSuggestion {5}",
                strName, ma.MA, ma.TREND, ma.ChangeRateInfo, ma.CompareToCurrentPriceInfo, ma.FundSuggestion);
        }
    }
}
