/*
 * Checks that a quote refresh fills each trigger row from the rates page, marks and records
 * matched triggers, plays an alert sound, and skips timer ticks while alerting. It also checks how
 * FXRateReceiver and FXQuote parse and store rates. Each instance writes its own rates.txt into a
 * GUID-named temp folder and starts a StubSite over it; Dispose stops the server, then deletes the
 * folder. xUnit builds a new instance for every test, so no two tests share a folder or a server.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using HTMLToolKit;
using Xunit;

namespace FXMonitor.Tests
{
    /// <summary>
    /// Refresh Quote and FXRateReceiver against the stand-in rates page, and the rules under them.
    /// </summary>
    public class QuoteTests : IDisposable
    {
        /// <summary>
        /// Where stubs/alsa.conf sends what is played.
        /// </summary>
        private const string ALSA_FILE = "/tmp/fxmonitor-alert.raw";

        private readonly string m_strDir = Path.Combine(Path.GetTempPath(), "fxmonitor-rates-" + Guid.NewGuid().ToString("N"));
        private readonly StubSite m_site;

        public QuoteTests()
        {
            Directory.CreateDirectory(m_strDir);
            // The page holds EUR/USD at bid 1.2345 and ask 1.2347, and USD/JPY at 118.45 and
            // 118.48. The rows show them as ask/bid.
            File.WriteAllText(Path.Combine(m_strDir, "rates.txt"), "EUR/USD,1.2345,1.2347\nUSD/JPY,118.45,118.48\n");
            m_site = new StubSite(m_strDir);
        }

        public void Dispose()
        {
            m_site.Dispose();
            Directory.Delete(m_strDir, true);
        }

        private static ListViewItem AddRow(FormFXMonitor form, FXTrigger trigger)
        {
            // ListBoxAddTrigger returns the new row's index, which picks its ListViewItem so the
            // test can check that row later.
            int nIndex = (int)Ui.Call(form, "ListBoxAddTrigger", trigger);
            return Ui.Rows(form).Items[nIndex];
        }

        [Fact]
        public void RefreshQuoteShowsEachPairsQuoteAndMarksMatchedActiveTriggers()
        {
            Ui.WithForm(form =>
            {
                // The first trigger buys at >= 1.2340, and the 1.2347 ask meets it. The second
                // sells at >= 1.2346, which the 1.2345 bid misses. The third is off. The fourth's
                // pair, AUD/CAD, has no rate on the page.
                ListViewItem matched = AddRow(form, Ui.NewTrigger(ForexType.EUR_USD, false, true, 1.2340, true));
                ListViewItem unmatched = AddRow(form, Ui.NewTrigger(ForexType.EUR_USD, true, true, 1.2346, true));
                ListViewItem inactive = AddRow(form, Ui.NewTrigger(ForexType.USD_JPY, true, false, 120, false));
                ListViewItem missing = AddRow(form, Ui.NewTrigger(ForexType.AUD_CAD, false, true, 0, true));
                // Old text and colour set up front let the asserts show that a pair with no quote
                // is left untouched.
                missing.SubItems[5].Text = "old";
                missing.BackColor = Color.Yellow;

                Ui.Click(form, "refreshToolStripMenuItem_Click");

                Assert.StartsWith("1.2347/1.2345 ", matched.SubItems[5].Text);
                // Only the active trigger that matches turns red. The switched-off USD/JPY trigger
                // still gets its quote but stays white.
                Assert.Equal(Color.Red, matched.BackColor);
                Assert.StartsWith("1.2347/1.2345 ", unmatched.SubItems[5].Text);
                Assert.Equal(Color.White, unmatched.BackColor);
                Assert.StartsWith("118.48/118.45 ", inactive.SubItems[5].Text);
                Assert.Equal(Color.White, inactive.BackColor);
                Assert.Equal("old", missing.SubItems[5].Text);
                Assert.Equal(Color.Yellow, missing.BackColor);

                // The matched trigger keeps the time of the rate that fired it, in the row and in
                // the saved file; an unmatched one stays empty.
                DateTime dtFired = Ui.Get<FXQuote>(form, "m_LatestFXQuote").GetQuote(ForexType.EUR_USD).Time;
                // The time comes from the quote held in m_LatestFXQuote. The Tag, the row and the
                // saved file all keep the rate's time, not the time of the click.
                Assert.Equal(dtFired, ((FXTrigger)matched.Tag).LatestTriggeredTime);
                Assert.Equal(dtFired.ToString(), matched.SubItems[7].Text);
                Assert.Equal("", unmatched.SubItems[7].Text);
                string strPath = Path.Combine(m_strDir, "fired.xml");
                // With m_strXMLFile set, saving writes straight to this path. The Trigger elements
                // follow row order, so index 0 is the matched trigger.
                Ui.Set(form, "m_strXMLFile", strPath);
                Ui.Click(form, "saveToolStripMenuItem_Click");
                XmlDocument doc = new XmlDocument();
                doc.Load(strPath);
                XmlNodeList saved = doc.GetElementsByTagName("Trigger");
                Assert.Equal(dtFired.ToString(), saved[0].Attributes["LastTimeTriggered"].Value);
                Assert.Equal("", saved[1].Attributes["LastTimeTriggered"].Value);
            });
        }

        [Fact]
        public void AMatchedTriggerWithASoundPlaysItUntilTheAlertIsClosed()
        {
            // Deleting first means a file left by an earlier run can't pass the size check.
            File.Delete(ALSA_FILE);
            Ui.WithForm(form =>
            {
                FXTrigger trigger = Ui.NewTrigger(ForexType.EUR_USD, false, true, 1.2340, true);
                trigger.AlertAudioFilePath = Path.Combine(StubSite.STUB_DATA, "../alert.wav");
                AddRow(form, trigger);
                Ui.Answer(() => Ui.Click(form, "refreshToolStripMenuItem_Click"), box =>
                {
                    // Polls up to 100 times at 50 ms, about 5 seconds, for played audio to reach
                    // ALSA_FILE while the alert message is still open. m_InAlerting must be true
                    // by then.
                    for (int i = 0; i < 100 && !(File.Exists(ALSA_FILE) && new FileInfo(ALSA_FILE).Length > 0); i++)
                        Thread.Sleep(50);
                    Assert.True(Ui.Get<bool>(form, "m_InAlerting"));
                    Ui.Message("Alert: 1 Trigger is fired!", DialogResult.OK)(box);
                });
                Assert.True(new FileInfo(ALSA_FILE).Length > 0);
                // Waits for the flag to clear after the message is closed, instead of reading it
                // once.
                Ui.Until(() => !Ui.Get<bool>(form, "m_InAlerting"));
                Assert.False(Ui.Get<bool>(form, "m_InAlerting"));
            });
        }

        [Fact]
        public void TheTimerTickIsSkippedWhileAlerting()
        {
            Ui.WithForm(form =>
            {
                // A buy at >= 2 never fires against the 1.2347 ask, so a tick only fills the quote
                // column and opens no alert.
                ListViewItem row = AddRow(form, Ui.NewTrigger(ForexType.EUR_USD, false, true, 2, true));
                Ui.Set(form, "m_InAlerting", true);
                // With m_InAlerting set, the tick must leave column 5 empty. Once the flag is
                // cleared, the same tick shows the quote.
                Ui.Click(form, "timer_Quote_Tick");
                Assert.Equal("", row.SubItems[5].Text);
                Ui.Set(form, "m_InAlerting", false);
                Ui.Click(form, "timer_Quote_Tick");
                Assert.StartsWith("1.2347/1.2345 ", row.SubItems[5].Text);
            });
        }

        [Fact]
        public void TheReceiverReadsKnownPairsAfterTheHeaderOnly()
        {
            // The GBP/USD row comes before the header row with its Bid/Ask and Low cells, so it is
            // never read, though its cells look valid.
            const string PAGE =
                "<tr><td class=\"ttextbold\">GBP/USD</td><td>1.5598/02</td></tr>" +
                "<tr><td>Pair</td><td>Bid/Ask</td><td>Low</td></tr>" +
                "<tr><td class=\"ttextbold\">EUR/USD</td><td class=\"ttext\">1.2345/47</td></tr>" +
                "<tr><td class=\"ttextbold\">XAU/USD</td><td>1650.10/60</td></tr>" +
                "<tr><td class=\"ttextbold\">USD/JPY</td><td>118.45/48</td></tr>";
            FXRateReceiver receiver = new FXRateReceiver();
            Assert.True((bool)Ui.Call(receiver, "GetAllRates", PAGE));
            FXQuote quote = receiver.FxQuote;
            // The EUR/USD cell "1.2345/47" yields bid 1.2345 and ask 1.2347.
            Assert.Equal(1.2345, quote.GetQuote(ForexType.EUR_USD).Bid);
            Assert.Equal(1.2347, quote.GetQuote(ForexType.EUR_USD).Ask);
            Assert.Equal(118.48, quote.GetQuote(ForexType.USD_JPY).Ask);
            Assert.Null(quote.GetQuote(ForexType.GBP_USD));

            // Price cells that can't be read leave the older quotes.
            Ui.Call(receiver, "GetAllRates",
                "<td>Low</td><tr><td class=\"ttextbold\">EUR/USD</td><td>N/A</td></tr><tr><td class=\"ttextbold\">USD/JPY</td><td>-</td></tr>");
            Assert.Equal(1.2345, quote.GetQuote(ForexType.EUR_USD).Bid);
            Assert.Equal(118.48, quote.GetQuote(ForexType.USD_JPY).Ask);
        }

        /// <summary>
        /// The text holds the full bid, then the ask's last two digits. When those digits are below
        /// the bid's, as 02 after 98, the ask rolls into the next hundred: 1.2398 with 02 gives
        /// 1.2402.
        /// </summary>
        [Theory]
        [InlineData("1.2345/47", 1.2347, 1.2345)]
        [InlineData("1.2398/02", 1.2402, 1.2398)]  // the short digits rolled over
        [InlineData("118.45/52", 118.52, 118.45)]  // a JPY pair, two decimals
        [InlineData("0.0998/02", 0.1002, 0.0998)]  // the roll-over keeps the leading zero
        public void GetAskBidRebuildsTheAskFromItsLastTwoDigits(string strAskBid, double dAsk, double dBid)
        {
            // The two zeros stand for the out parameters. Invoke writes the values the method sets
            // back into args, which is how the ask and bid are read after the call.
            object[] args = { strAskBid, 0.0, 0.0 };
            MethodInfo method = typeof(FXRateReceiver).GetMethod("GetAskBid", BindingFlags.Instance | BindingFlags.NonPublic);
            // The page's dot decimals read the same under a culture with a decimal comma.
            Ui.InCulture("de-DE", () => Assert.True((bool)method.Invoke(new FXRateReceiver(), args)));
            Assert.Equal(dAsk, (double)args[1], 10);
            Assert.Equal(dBid, (double)args[2], 10);
        }

        [Fact]
        public void FXQuoteFilesEachRateByItsPair()
        {
            FXQuote quote = new FXQuote();
            FXRate eur = new FXRate(ForexType.EUR_USD);
            FXRate jpy = new FXRate(ForexType.EUR_JPY);
            quote.SetQuote(eur);
            quote.SetQuote(jpy);
            // Assert.Same shows GetQuote returns the stored object itself, and a pair never set
            // gives null.
            Assert.Same(eur, quote.GetQuote(ForexType.EUR_USD));
            Assert.Same(jpy, quote.GetQuote(ForexType.EUR_JPY));
            Assert.Null(quote.GetQuote(ForexType.USD_JPY));

            // An unknown pair goes into no slot, yet moves the quote time.
            FXRate unknown = new FXRate(ForexType.UNKNOW);
            unknown.Time = new DateTime(2026, 12, 18, 9, 0, 0);
            quote.SetQuote(unknown);
            Assert.Equal(unknown.Time, quote.QuoteTime);
            Assert.Null(quote.GetQuote(ForexType.UNKNOW));

            // Clear empties the slots and puts QuoteTime back to DateTime.MinValue.
            quote.Clear();
            Assert.Equal(DateTime.MinValue, quote.QuoteTime);
            Assert.Null(quote.GetQuote(ForexType.EUR_USD));
        }
    }
}
