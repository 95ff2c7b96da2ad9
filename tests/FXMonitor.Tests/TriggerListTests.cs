/*
 * Checks the trigger list on the main form, its XML file, the quote-frequency setting, the tray
 * and the rule for matching. The list loads at start-up and from the Load menu. Triggers are
 * added, edited and deleted through dialogs, and the file is rewritten after each change. The
 * frequency menu is kept in the registry under the current user; closing hides the form to the
 * tray. Each test gets its own GUID-named temp folder, created in the constructor and deleted with
 * its contents in Dispose. Tests that touch the application folder or the registry put back what
 * they changed in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using HTMLToolKit;
using Microsoft.Win32;
using Xunit;

namespace FXMonitor.Tests
{
    /// <summary>
    /// The trigger list, its file, the frequency and the tray.
    /// </summary>
    public class TriggerListTests : IDisposable
    {
        private readonly string m_strDir = Path.Combine(Path.GetTempPath(), "fxmonitor-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Three triggers with every attribute set. The second is off and names a.wav, and GE and
        /// LE both appear, with both sides.
        /// </summary>
        private const string THREE_TRIGGERS =
            "<FXTriggers>" +
            "<Trigger Pair=\"EUR/USD\" Type=\"Buy\" Compare=\"GE\" Price=\"1.25\" On=\"True\" LastTimeTriggered=\"\" AudioAlertFile=\"\" />" +
            "<Trigger Pair=\"USD/JPY\" Type=\"Sell\" Compare=\"LE\" Price=\"118.5\" On=\"False\" LastTimeTriggered=\"\" AudioAlertFile=\"a.wav\" />" +
            "<Trigger Pair=\"GBP/USD\" Type=\"Buy\" Compare=\"LE\" Price=\"1.6\" On=\"True\" LastTimeTriggered=\"\" AudioAlertFile=\"\" />" +
            "</FXTriggers>";

        /// <summary>
        /// Each string is one row's cells joined by tabs: a number from 1, the pair, Ask(Buy) or
        /// Bid(Sell), &gt;= or &lt;=, the price to four decimals, an empty quote, On or Off, an
        /// empty fired time, and the sound file. Buy shows as Ask and Sell as Bid, the side each
        /// compares against.
        /// </summary>
        private static readonly string[] THREE_ROWS =
        {
            "1\tEUR/USD\tAsk(Buy)\t>=\t1.2500\t\tOn\t\t",
            "2\tUSD/JPY\tBid(Sell)\t<=\t118.5000\t\tOff\t\ta.wav",
            "3\tGBP/USD\tAsk(Buy)\t<=\t1.6000\t\tOn\t\t",
        };

        public TriggerListTests()
        {
            Directory.CreateDirectory(m_strDir);
        }

        public void Dispose()
        {
            Directory.Delete(m_strDir, true);
        }

        private string WriteFile(string strName, string strXml)
        {
            string strPath = Path.Combine(m_strDir, strName);
            File.WriteAllText(strPath, strXml);
            return strPath;
        }

        private static void Open(FormFXMonitor form, string strPath)
        {
            // Setting m_strXMLFile before the load means later edits rewrite this same file.
            Ui.Set(form, "m_strXMLFile", strPath);
            Assert.True((bool)Ui.Call(form, "LoadDataFromXML", strPath));
        }

        [Fact]
        public void StartLoadsTheSingleXmlBesideTheExeAndStartsTheTimer()
        {
            // Start-up loading is checked with exactly one XML beside the executable, so the
            // folder must hold none beforehand.
            Assert.Empty(Directory.GetFiles(Application.StartupPath, "*.xml"));
            string strPath = Path.Combine(Application.StartupPath, "FXTriggers.xml");
            File.WriteAllText(strPath, THREE_TRIGGERS);
            try
            {
                Ui.WithForm(form =>
                {
                    Assert.Equal(THREE_ROWS, Ui.Cells(form));
                    Assert.Equal(strPath, Ui.Get<ToolStripStatusLabel>(form, "toolStripStatusLabel1").Text);
                    Timer timer = Ui.Get<Timer>(form, "timer_Quote");
                    int nMins = (int)Ui.Call(form, "GetQuoteFrequency");
                    Assert.True(timer.Enabled);
                    // The interval is the frequency's minutes in milliseconds: 15 minutes gives 15
                    // × 60 × 1000 = 900000.
                    Assert.Equal(nMins * 60 * 1000, timer.Interval);
                });
            }
            finally
            {
                // This file lives in the application folder, not the test's temp folder, so it is
                // removed here.
                File.Delete(strPath);
            }
        }

        [Fact]
        public void NewAndEditGoThroughTheDialogAndRewriteTheFile()
        {
            string strPath = Path.Combine(m_strDir, "t.xml");
            Ui.WithForm(form =>
            {
                // With the path set before New, adding a trigger writes the file straight away.
                Ui.Set(form, "m_strXMLFile", strPath);
                FXTrigger added = Ui.NewTrigger(ForexType.AUD_CAD, true, false, 0.9512, true);
                Ui.Answer(() => Ui.Click(form, "newToolStripMenuItem_Click"), Ui.Trigger(added));
                Assert.Equal(new[] { "1\tAUD/CAD\tBid(Sell)\t<=\t0.9512\t\tOn\t\t" }, Ui.Cells(form));
                // Sell with <= is stored as Type Sell and Compare LE. The file keeps the short
                // price 0.9512, while the row pads it to four decimals.
                Assert.Contains("Pair=\"AUD/CAD\" Type=\"Sell\" Compare=\"LE\" Price=\"0.9512\" On=\"True\"", File.ReadAllText(strPath));

                // The edited trigger keeps the time it last fired.
                DateTime dtFired = new DateTime(2026, 12, 1, 10, 30, 0);
                ((FXTrigger)Ui.Rows(form).Items[0].Tag).LatestTriggeredTime = dtFired;
                Ui.Rows(form).Items[0].Selected = true;
                Ui.Answer(() => Ui.Click(form, "editTriggerToolStripMenuItem_Click"), f =>
                {
                    // The edit dialog opens filled from the selected row's trigger.
                    Assert.Equal("0.9512", Ui.Get<TextBox>(f, "textBoxPrice").Text);
                    Assert.True(Ui.Get<RadioButton>(f, "radioButtonSell").Checked);
                    Ui.Get<TextBox>(f, "textBoxPrice").Text = "0.97";
                    Ui.Get<RadioButton>(f, "radioButtonGE").Checked = true;
                    Ui.Get<Button>(f, "buttonOK").PerformClick();
                });
                // Column 7 and the file's LastTimeTriggered both hold dtFired as its default
                // string, which the expected texts build by concatenation.
                Assert.Equal(new[] { "1\tAUD/CAD\tBid(Sell)\t>=\t0.9700\t\tOn\t" + dtFired + "\t" }, Ui.Cells(form));
                Assert.Contains("Compare=\"GE\" Price=\"0.97\" On=\"True\" LastTimeTriggered=\"" + dtFired + "\"", File.ReadAllText(strPath));
            });
        }

        [Fact]
        public void DeleteConfirmsWithTheRowNumberRenumbersAndRewritesTheFile()
        {
            string strPath = WriteFile("t.xml", THREE_TRIGGERS);
            Ui.WithForm(form =>
            {
                Open(form, strPath);
                // Items count from 0 but rows are numbered from 1, so Items[1] is row 2 and the
                // confirmation names "2 - USD/JPY".
                Ui.Rows(form).Items[1].Selected = true;
                Ui.Answer(() => Ui.Click(form, "deleteTriggerToolStripMenuItem_Click"),
                    Ui.Message("Delete Trigger: 2 - USD/JPY", DialogResult.Yes));
                // GBP/USD moves up and is renumbered from 3 to 2; its other cells are unchanged.
                Assert.Equal(new[] { THREE_ROWS[0], "2" + THREE_ROWS[2].Substring(1) }, Ui.Cells(form));
                Assert.DoesNotContain("USD/JPY", File.ReadAllText(strPath));

                // No keeps the row.
                Ui.Rows(form).Items[0].Selected = true;
                Ui.Answer(() => Ui.Click(form, "deleteTriggerToolStripMenuItem_Click"),
                    Ui.Message("Delete Trigger: 1 - EUR/USD", DialogResult.No));
                Assert.Equal(2, Ui.Rows(form).Items.Count);
            });
        }

        [Fact]
        public void SaveAsSaveAndLoadRoundTrip()
        {
            string strPath = Path.Combine(m_strDir, "saved.xml");
            Ui.WithForm(form =>
            {
                // LoadDataFromXML is called without setting m_strXMLFile, so no file is chosen
                // yet.
                Ui.Call(form, "LoadDataFromXML", WriteFile("in.xml", THREE_TRIGGERS));
                // With no file chosen, Save asks for one as Save As does.
                Ui.Answer(() => Ui.Click(form, "saveToolStripMenuItem_Click"), Ui.ChooseFile(strPath));
                // The file picked in the save dialog becomes the form's file.
                Assert.Equal(strPath, Ui.Get<string>(form, "m_strXMLFile"));
                ((FXTrigger)Ui.Rows(form).Items[2].Tag).TriggerPrice = 1.65;
                // This Save gets no dialog answer, so it writes to the file picked above, with the
                // 1.65 price changed through the Tag.
                Ui.Click(form, "saveToolStripMenuItem_Click");
            });
            Ui.WithForm(form =>
            {
                Ui.Answer(() => Ui.Click(form, "loadToolStripMenuItem_Click"), Ui.ChooseFile(strPath));
                // Only the third row differs, so the changed price went through the file to a new
                // form.
                Assert.Equal(new[] { THREE_ROWS[0], THREE_ROWS[1], THREE_ROWS[2].Replace("1.6000", "1.6500") }, Ui.Cells(form));
                Assert.Equal(strPath, Ui.Get<ToolStripStatusLabel>(form, "toolStripStatusLabel1").Text);
                // Loading again replaces the rows.
                Ui.Answer(() => Ui.Click(form, "loadToolStripMenuItem_Click"), Ui.ChooseFile(strPath));
                // Loading again gives three rows, not six.
                Assert.Equal(3, Ui.Rows(form).Items.Count);
            });
        }

        [Fact]
        public void FrequencyIsStoredCheckedAndTimed()
        {
            // The existing value is read first, so finally can restore it, or delete it if there
            // was none.
            object oldValue = Registry.CurrentUser.OpenSubKey("Software\\FxMonitor")?.GetValue("QuoteFrequency");
            try
            {
                Ui.WithForm(form =>
                {
                    Ui.Click(form, "toolStripMenuItemF15_Click");
                    Assert.Equal(15, (int)Ui.Call(form, "GetQuoteFrequency"));
                    Assert.Equal(15 * 60 * 1000, Ui.Get<Timer>(form, "timer_Quote").Interval);
                    // Only F15 of the seven frequency items may be checked, so choosing one
                    // unchecks the others.
                    string[] strChecked = new[] { "5", "10", "15", "20", "30", "45", "60" }
                        .Where(n => Ui.Get<ToolStripMenuItem>(form, "toolStripMenuItemF" + n).Checked).ToArray();
                    Assert.Equal(new[] { "15" }, strChecked);
                });
                // The next start reads the stored value.
                Ui.WithForm(form => Assert.True(Ui.Get<ToolStripMenuItem>(form, "toolStripMenuItemF15").Checked));
            }
            finally
            {
                // CreateSubKey opens or creates the key. DeleteValue with false does nothing when
                // the value is missing.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\FxMonitor"))
                {
                    if (oldValue == null)
                        key.DeleteValue("QuoteFrequency", false);
                    else
                        key.SetValue("QuoteFrequency", oldValue);
                }
            }
        }

        [Fact]
        public void CloseHidesToTheTrayAndExitQuits()
        {
            FormFXMonitor form = new FormFXMonitor();
            form.Show();
            // The window manager minimizes the window; the form then hides itself.
            form.Close();
            Ui.Until(() => !form.Visible);
            // Close must not dispose the form: it stays alive, minimized and hidden, with the tray
            // icon shown.
            Assert.False(form.IsDisposed);
            Assert.Equal(FormWindowState.Minimized, form.WindowState);
            Assert.False(form.Visible);
            Assert.True(Ui.Get<NotifyIcon>(form, "notifyIcon1").Visible);

            // Under Mono the window is mapped iconified again and hides itself, so only the state
            // and the tray icon are checked here.
            Ui.Click(form, "notifyIcon1_DoubleClick");
            Ui.Until(() => form.WindowState == FormWindowState.Normal);
            Assert.Equal(FormWindowState.Normal, form.WindowState);
            // Restoring from the tray hides the icon again.
            Assert.False(Ui.Get<NotifyIcon>(form, "notifyIcon1").Visible);

            Ui.Click(form, "exitToolStripMenuItem_Click");
            // Exit disposes the form, where Close only hides it.
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void LoadReadsTypeAndCompareLooselyAndStopsAtAMissingOnWithANotice()
        {
            // "Stop SELL" and the lower-case "ge" still read as Sell and >=. The second trigger
            // has no Type and comes out as Buy, and its GT as <=. The third lacks On, so loading
            // stops there: the fourth, though complete, is never added, and a notice names the
            // file.
            string strPath = WriteFile("t.xml",
                "<FXTriggers>" +
                "<Trigger Pair=\"EUR/USD\" Type=\"Stop SELL\" Compare=\"ge\" Price=\"1.2\" On=\"True\" />" +
                "<Trigger Pair=\"EUR/USD\" Compare=\"GT\" Price=\"1.3\" On=\"False\" />" +
                "<Trigger Pair=\"EUR/USD\" Type=\"Sell\" Compare=\"GE\" Price=\"1.4\" />" +
                "<Trigger Pair=\"EUR/USD\" Type=\"Sell\" Compare=\"GE\" Price=\"1.5\" On=\"True\" />" +
                "</FXTriggers>");
            Ui.WithForm(form =>
            {
                Ui.Answer(() => Ui.Click(form, "loadToolStripMenuItem_Click"), Ui.ChooseFile(strPath),
                    Ui.Message("Failed to load all triggers from " + strPath + ".", DialogResult.OK));
                // The file is let go, so an edit can't overwrite it with the rows read so far.
                Assert.Equal("", Ui.Get<string>(form, "m_strXMLFile"));
                Assert.Equal(new[]
                {
                    "1\tEUR/USD\tBid(Sell)\t>=\t1.2000\t\tOn\t\t",
                    "2\tEUR/USD\tAsk(Buy)\t<=\t1.3000\t\tOff\t\t",
                }, Ui.Cells(form));
            });
        }

        /// <summary>
        /// The rate has bid 1.2000 and ask 1.2010. Each price sits where only the side the trigger
        /// compares decides the match.
        /// </summary>
        [Theory]
        [InlineData(true, true, 1.2000, true)]    // sell >= compares the bid, equality fires
        [InlineData(true, true, 1.2005, false)]   // the ask would fire, the bid does not
        [InlineData(true, false, 1.2000, true)]   // sell <= at the bid
        [InlineData(false, true, 1.2010, true)]   // buy >= compares the ask, equality fires
        [InlineData(false, false, 1.2005, false)] // the bid would fire, the ask does not
        [InlineData(false, false, 1.2010, true)]  // buy <= at the ask
        public void TriggerMatchesTheBidForSellAndTheAskForBuy(bool bSell, bool bGreater, double dPrice, bool bMatched)
        {
            FXRate rate = new FXRate(ForexType.EUR_USD);
            rate.Bid = 1.2000;
            rate.Ask = 1.2010;
            Ui.WithForm(form =>
                Assert.Equal(bMatched, (bool)Ui.Call(form, "IsTriggerMatched", Ui.NewTrigger(ForexType.EUR_USD, bSell, bGreater, dPrice, true), rate)));
        }

        [Fact]
        public void TheDialogRefusesABadPriceAndCancelChangesNothing()
        {
            // A USD/CHF buy at >= 0.91 goes into the dialog, and it must come back untouched after
            // Cancel.
            FXTrigger given = Ui.NewTrigger(ForexType.USD_CHF, false, true, 0.91, true);
            using (FormFXTrigger dlg = new FormFXTrigger())
            {
                dlg.FxTrigger = given;
                DialogResult result = DialogResult.None;
                Ui.Answer(() => result = dlg.ShowDialog(),
                    f =>
                    {
                        // "abc" is not a number, so OK shows the message and the dialog stays
                        // open.
                        Ui.Get<TextBox>(f, "textBoxPrice").Text = "abc";
                        Ui.Get<Button>(f, "buttonOK").PerformClick();
                    },
                    box =>
                    {
                        Assert.Equal("Please enter a number as the trigger price.", Ui.Get<string>(box, "msgbox_text"));
                        box.DialogResult = DialogResult.OK;
                        // BeginInvoke queues the cancel on the dialog. It runs after the message
                        // box closes, while the dialog is still shown.
                        dlg.BeginInvoke(new Action(() =>
                        {
                            Assert.True(dlg.Visible);
                            Ui.Get<Button>(dlg, "buttonCancel").PerformClick();
                        }));
                    });
                Assert.Equal(DialogResult.Cancel, result);
                // Assert.Same shows the dialog still holds the very object it was given.
                Assert.Same(given, dlg.FxTrigger);
            }
        }
    }
}
