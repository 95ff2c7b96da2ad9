/*
 * Checks fund price loading, moving averages, trend and suggestion rules, the holdings-based price
 * prediction, and the HTML helpers these rest on. The first two tests start a StubSite over
 * STUB_DATA, so MutualFund and FundPredictor fetch their pages from a local StubServer through the
 * default web proxy. The third test builds its own data folder, then hands page text straight to
 * FundPredictor's parsing steps. The other tests build FundPriceHistory, MF_MA,
 * MutualFundPriceParser and HTMLReader directly, with no server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HTMLToolKit;
using Xunit;

namespace FXMonitor.Tests
{
    /// <summary>
    /// MutualFund.Load and FundPredictor.GetQuote against the stand-in's DEMOX fund, and the rules
    /// under them.
    /// </summary>
    public class FundTests
    {
        [Fact]
        public void MutualFundLoadReadsTheRangeAndItsMovingAverage()
        {
            // Disposing the StubSite at the end of the block stops its server, so every fetch has
            // to happen inside it.
            using (new StubSite(StubSite.STUB_DATA))
            {
                // Dec 10 to 18 holds 7 prices, newest first: 21.00 20.80 20.60 20.70 20.50 20.40 20.30.
                MutualFund fund = new MutualFund("DEMOX");
                Assert.True(fund.Load(new DateTime(2026, 12, 10), new DateTime(2026, 12, 18)));
                Assert.Equal(21.00, fund.LatestPrice);
                Assert.Equal(new DateTime(2026, 12, 18), fund.EndDate);
                MF_MA ma = fund.MA_5;
                // The 5-day average takes the five newest prices: (21.00 + 20.80 + 20.60 + 20.70 +
                // 20.50) / 5 = 103.6 / 5 = 20.72.
                Assert.Equal(20.72, ma.MA);
                Assert.Equal(MF_TREND.TREND_UP, ma.TREND);
                // Both percentages agree with the figures here. The average moved from the
                // previous day's 20.60 (checked below): 0.12 / 20.60 ≈ 0.58%. The latest price is
                // above the average: 0.28 / 20.72 ≈ 1.35%. Both rise, so both show the up image in
                // green.
                Assert.Equal("<img src='img/Up.png' /><font color='green'>0.58%</font>", ma.ChangeRateInfo);
                Assert.Equal("<img src='img/Up.png' /><font color='green'>1.35%</font>", ma.CompareToCurrentPriceInfo);
                Assert.Equal("Hold to higher top", ma.FundSuggestion);
                // Ending on Dec 17, the window is 20.80 20.60 20.70 20.50 20.40, which sums to
                // 103.0 and averages 20.60. The 10 compares to ten decimal places.
                Assert.Equal(20.60, fund.GetMA(new DateTime(2026, 12, 17), 5), 10);
                // Seven prices are too few for MA_10.
                Assert.Equal(0, fund.MA_10.MA);
                Assert.Equal(MF_TREND.TREND_UNKNOW, fund.MA_10.TREND);
            }
        }

        [Fact]
        public void FundPredictorWeighsTheHoldingsChanges()
        {
            using (new StubSite(StubSite.STUB_DATA))
            {
                FundPredictor predictor = new FundPredictor();
                // The pages' dot decimals read the same under a culture with a decimal comma.
                Ui.InCulture("de-DE", () => Assert.True(predictor.GetQuote("demox")));
                Assert.Equal(21.00, predictor.LatestPrice);
                Assert.Equal(new DateTime(2026, 12, 18), predictor.LatestPriceDate);
                // AAA 20% at +1%, BBB 10% at -1%, CCC 10% at +2.5%: (20 - 10 + 25) / 40 = 0.875%.
                Assert.Equal(0.875, predictor.PredictChange, 10);
                // PredictPrice applies the predicted change to the latest price: 21.00 × 1.00875 =
                // 21.18375, which is expected as 21.18.
                Assert.Equal(21.18, predictor.PredictPrice);
            }
        }

        [Fact]
        public void FundPredictorFailsWithoutTheQuotesPageAndReadsShortPages()
        {
            // ZZZ has no prices, so the stand-in can't build the holdings' quotes page.
            string strDir = Path.Combine(Path.GetTempPath(), "fxmonitor-fund-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(strDir, "prices"));
            Directory.CreateDirectory(Path.Combine(strDir, "holdings"));
            File.WriteAllText(Path.Combine(strDir, "prices", "FUNDX.txt"), "2026-12-18,10\n");
            File.WriteAllText(Path.Combine(strDir, "holdings", "FUNDX.txt"), "Zed,ZZZ,50\n");
            try
            {
                using (new StubSite(strDir))
                    Assert.False(new FundPredictor().GetQuote("FUNDX"));
            }
            finally
            {
                // The folder has a GUID name, so it belongs to this run alone; it is removed even
                // when the assertion throws.
                Directory.Delete(strDir, true);
            }

            // Two holding rows and one quote row, whose change is not available.
            FundPredictor predictor = new FundPredictor();
            // Only the text from the holdings heading on is given. Each row after the YTD Return
            // header cell carries a name, a symbol and a weight.
            Ui.Call(predictor, "GetHoldings", "<h2>TOP 10 HOLDINGS</h2><tr><th>YTD Return %</th></tr>" +
                "<tr><td>A</td><td>AAA</td><td>20</td></tr><tr><td>B</td><td>BBB</td><td>10</td></tr></table>");
            // The quote row has the symbol in its first cell and the change in its fifth. "N/A"
            // there reads as a zero change, and the call does not throw.
            Ui.Call(predictor, "GetHoldingQuotes", "<h1>Get Quotes for Top 10 Holdings</h1><p>Related Info</p>" +
                "<tr><td><a>AAA</a></td><td></td><td></td><td></td><td><span>N/A</span></td></tr></table>");
            List<HoldItem> items = Ui.Get<List<HoldItem>>(predictor, "m_listHoldingItems");
            // BBB has no quote row, yet it keeps its place, so the list and its order come from
            // the holdings text.
            Assert.Equal(new[] { "AAA", "BBB" }, items.Select(i => i.Symbol));
            Assert.Equal(0, items[0].ChangeRate);
        }

        [Fact]
        public void GetMAAveragesItsWindowWhereItFits()
        {
            // Prices go in newest first, from Dec 18 back to Dec 12, so the price at offset i is
            // 10 + i.
            FundPriceHistory history = new FundPriceHistory();
            DateTime dtNewest = new DateTime(2026, 12, 18);
            for (int i = 0; i < 7; i++)
                history.AddPrice(dtNewest.AddDays(-i), 10 + i);
            // Offset 0 averages 10 to 14, giving 12. Offset 1 averages 11 to 15, giving 13, the
            // same as asking by the Dec 17 date. Offset 2 averages 12 to 16, giving 14.
            Assert.Equal(12, history.GetMA(5));
            Assert.Equal(13, history.GetMA(1, 5));
            Assert.Equal(13, history.GetMA(dtNewest.AddDays(-1), 5));
            Assert.Equal(14, history.GetMA(2, 5));
            // Offset 3 would need prices 13 to 17, but only seven prices exist. A date after the
            // newest price has no window either. Both give 0, not a partial average.
            Assert.Equal(0, history.GetMA(3, 5));
            Assert.Equal(0, history.GetMA(dtNewest.AddDays(1), 5));
        }

        /// <summary>
        /// Against 10, the price 10.0009 is a 0.009% rise and counts as flat, while 10.0011 is a
        /// 0.011% rise and counts as up. A latest price of 0 gives TREND_UNKNOW.
        /// </summary>
        [Theory]
        [InlineData(10.0009, MF_TREND.TREND_NO_CHANGE)]
        [InlineData(10.0011, MF_TREND.TREND_UP)]
        [InlineData(9.9989, MF_TREND.TREND_DOWN)]
        [InlineData(0, MF_TREND.TREND_UNKNOW)]
        public void SetTrendIsFlatWithinAHundredthOfAPercent(double dLatest, MF_TREND trend)
        {
            MF_MA ma = new MF_MA();
            ma.SetTrend(dLatest, 10);
            Assert.Equal(trend, ma.TREND);
        }

        /// <summary>
        /// Every row fixes the average at 10 and sets TREND by hand. In the first two rows the
        /// latest and previous prices sit on opposite sides of the average. The other rows keep
        /// both prices on one side, at different distances. Identical prices give different
        /// suggestions under different trends.
        /// </summary>
        [Theory]
        [InlineData(10.1, 9.9, MF_TREND.TREND_DOWN, "Watch to BUY at cross point")]
        [InlineData(9.9, 10.1, MF_TREND.TREND_UP, "Watch to SELL at cross point")]
        [InlineData(10.3, 10.4, MF_TREND.TREND_UP, "Watch to SELL at top")]
        [InlineData(10.2, 10.1, MF_TREND.TREND_UP, "Hold to higher top")]
        [InlineData(10.1, 10.2, MF_TREND.TREND_UP, "Watch for direction")]
        [InlineData(9.8, 9.7, MF_TREND.TREND_UP, "Watch to BUY at bottom")]
        [InlineData(9.8, 9.7, MF_TREND.TREND_NO_CHANGE, "Watch for direction")]
        [InlineData(9.7, 9.6, MF_TREND.TREND_UP, "Watch to BUY on bottom")]
        [InlineData(9.7, 9.6, MF_TREND.TREND_DOWN, "Watch for bottom")]
        public void FundSuggestionFollowsTheBands(double dLatest, double dSecondLatest, MF_TREND trend, string strSuggestion)
        {
            MF_MA ma = new MF_MA();
            ma.MA = 10;
            ma.TREND = trend;
            Assert.True(ma.GetFundSuggestion(dLatest, dSecondLatest));
            Assert.Equal(strSuggestion, ma.FundSuggestion);
        }

        [Fact]
        public void ThePriceParserTakesItsDatesFromTheFirstAndLastRows()
        {
            // The rows run newest first, so EndDate comes from the first row and BeginDate from
            // the last. The history takes the same begin date.
            MutualFundPriceParser parser = new MutualFundPriceParser();
            FundPriceHistory history = null;
            // The page's dot decimals read the same under a culture with a decimal comma.
            Ui.InCulture("de-DE", () => history = parser.MSN_Parse(
                "<table id=\"htmChrtLst\"><tbody><tr><td>2026-12-18</td><td>11.5</td></tr>" +
                "<tr><td>2026-12-17</td><td>11.25</td></tr><tr><td>2026-12-14</td><td>11</td></tr></tbody></table>"));
            Assert.Equal(new DateTime(2026, 12, 14), parser.BeginDate);
            Assert.Equal(new DateTime(2026, 12, 18), parser.EndDate);
            Assert.Equal(parser.BeginDate, history.BeginDate);
            Assert.Equal(11.5, history.LatestPrice);
            Assert.Equal(11.25, history.SecondLatestPrice);
        }

        [Fact]
        public void TheReaderFindsLinksAndTagsAndTheParserMissingTags()
        {
            HTMLReader reader = new HTMLReader("<p>x</p><a href='/q/op?s=ABC'>Get Quotes</a><td>1</td><td class='c'>2</td>");
            // The anchor is found by the text "get quotes" though the page says "Get Quotes", and
            // the href comes back lower-cased, ABC becoming abc.
            Assert.Equal("/q/op?s=abc", reader.GetLink("get quotes", true));
            // Each call moves forward through the text. Each returns the next td, with or without
            // attributes, and null once none is left.
            Assert.Equal("1", reader.ReadNextTag("td"));
            Assert.Equal("2", reader.ReadNextTag("td"));
            Assert.Null(reader.ReadNextTag("td"));
            // Other attributes and link text before the key are not part of the link; a tag
            // that is never closed is not read.
            Assert.Equal("/q/op?s=abc", new HTMLReader("<p><a href=\"/q/op?s=ABC\" class=\"c\">See Get Quotes</a>").GetLink("get quotes", true));
            Assert.Null(new HTMLReader("<p><td>1").ReadNextTag("td"));

            // LocateTo matches the marker in any case and returns the text after it, or "" when
            // the marker is absent. Extract gives "" when the closing tag never appears.
            Assert.Equal("cd", BaseHTMLParser.LocateTo("ab<TR>cd", "<tr>"));
            Assert.Equal("", BaseHTMLParser.LocateTo("abcd", "<tr>"));
            Assert.Equal("", BaseHTMLParser.Extract("ab<td>cd", "<td>", "</td>"));
        }
    }
}
