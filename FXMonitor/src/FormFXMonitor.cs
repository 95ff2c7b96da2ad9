/*
 * Keeps a list of currency-pair price triggers, stores them in an XML file, and checks them
 * against quotes fetched on a timer, with visual and audio alerts when they fire. Each ListView
 * row's Tag holds its trigger object, and the rows are the only in-memory store: every add, edit
 * and delete writes the whole list back to the current file. A Windows Forms timer drives each
 * refresh; its interval in minutes is kept in a per-user registry value. Each refresh stores the
 * quote and runs OnQuoteHandler, which compares each trigger with its pair's bid or ask. A match
 * marks the row red and stamps the time; if sound files are set, a background thread loops them
 * until the modal alert message is closed, coordinated through two shared flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Threading;
using Microsoft.Win32;

using HTMLToolKit;

namespace FXMonitor
{
	public class FormFXMonitor : System.Windows.Forms.Form
	{
		/// <summary>
		/// Path of the trigger file in use. Empty means no file is chosen, and the parameterless
		/// SaveData2XML then writes nothing.
		/// </summary>
		protected string m_strXMLFile="";
		/// <summary>
		/// Quote from the last successful refresh. It stays null until a fetch succeeds, and
		/// OnQuoteHandler does nothing while it is null.
		/// </summary>
		private FXQuote m_LatestFXQuote;
		/// <summary>
		/// Set by the UI thread once the alert message is closed, and polled by the audio thread as
		/// its signal to stop.
		/// </summary>
		private bool m_StopAlert=false;
		/// <summary>
		/// True only while PlayAudioAlertThreadProc runs. The timer skips refreshes during that
		/// time, and OnQuoteHandler waits on it before starting a new round.
		/// </summary>
		protected bool m_InAlerting=false;
		/// <summary>
		/// Sound file paths of the triggers that fired in the current round. OnQuoteHandler fills
		/// it and the audio thread reads and finally clears it.
		/// </summary>
		private List<string> m_AudioAlertList = new List<string>();

        /// <summary>
        /// Set only by the Exit menu item. Without it, FormClosing turns a close into a minimize to
        /// the tray.
        /// </summary>
        private bool m_bAllow2Close=false;

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem loadToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnHeaderSymbol;
		private System.Windows.Forms.ColumnHeader columnHeaderAskBid;
		private System.Windows.Forms.ColumnHeader columnHeaderTrigger;
		private System.Windows.Forms.ColumnHeader columnHeaderIndex;
		private System.Windows.Forms.ColumnHeader columnHeaderTriggerPrice;
		private System.Windows.Forms.ColumnHeader columnHeaderLatestQuote;
		private System.Windows.Forms.ColumnHeader columnHeaderOnOff;
		private System.Windows.Forms.ColumnHeader columnHeaderLastTimeTriggered;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
		private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editTriggerToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deleteTriggerToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemF5;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemF10;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemF15;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemF20;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemF30;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemF45;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemF60;
		private System.Windows.Forms.ColumnHeader columnHeaderAudioPath;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.Timer timer_Quote;
		private System.Windows.Forms.ToolTip toolTip_AlertPath;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		
		public FormFXMonitor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        /// <summary>
        /// Appends a row whose columns are: 1-based number, pair, side, comparison, price, latest
        /// quote (blank until a refresh), On/Off, last trigger time and sound path. The trigger
        /// goes into Tag, which is where ListBoxGetTrigger reads it back. Returns the new
        /// zero-based index, or -1 for a null trigger. The price shows four decimals, so 1.23456
        /// displays as "1.2346".
        /// </summary>
        private int ListBoxAddTrigger(FXTrigger trigger)
        {
            if (trigger == null)
                return -1;
            int nIndex = listView1.Items.Count;

            ListViewItem item = new ListViewItem();
            item.Text = string.Format("{0}", nIndex+1);
            item.SubItems.Add(FXRate.TypeToString(trigger.FxPair));
            item.SubItems.Add(trigger.IsSellTriger?"Bid(Sell)":"Ask(Buy)");
            item.SubItems.Add(trigger.IsGreaterTrigger?">=":"<=");
            item.SubItems.Add(string.Format("{0:0.0000}",trigger.TriggerPrice));
            item.SubItems.Add("");
            item.SubItems.Add(trigger.Active?"On":"Off");
            // DateTime.MinValue stands for "never triggered", and the cell is left blank for it.
            item.SubItems.Add(trigger.LatestTriggeredTime==DateTime.MinValue?"":trigger.LatestTriggeredTime.ToString());
            item.SubItems.Add(trigger.AlertAudioFilePath);

            item.Tag = trigger;

			listView1.Items.Add(item);

            return nIndex;
        }

        /// <summary>
        /// Returns null for an index out of range, so callers can pass -1 from
        /// ListBoxGetCurrentSelected straight through.
        /// </summary>
        private FXTrigger ListBoxGetTrigger(int nIndex)
        {
            if(nIndex<0||nIndex>=listView1.Items.Count)
                return null;
            return (FXTrigger)listView1.Items[nIndex].Tag;
        }

        /// <summary>
        /// Rewrites every column but the row number, in the same order as ListBoxAddTrigger, and
        /// replaces Tag. Returns -1 for a bad index and -2 for a null trigger. The latest-quote
        /// cell is blanked until the next refresh fills it.
        /// </summary>
        private int ListBoxUpdateTrigger(FXTrigger trigger, int nIndex)
        {
            if (nIndex < 0 || nIndex >= listView1.Items.Count)
                return -1;
            if(trigger==null)
                return -2;

            ListViewItem item = listView1.Items[nIndex];
            item.SubItems[1].Text = FXRate.TypeToString(trigger.FxPair);
            item.SubItems[2].Text = trigger.IsSellTriger?"Bid(Sell)":"Ask(Buy)";
            item.SubItems[3].Text = trigger.IsGreaterTrigger?">=":"<=";
            item.SubItems[4].Text = string.Format("{0:0.0000}", trigger.TriggerPrice);
            item.SubItems[5].Text = "";
            item.SubItems[6].Text = trigger.Active?"On":"Off";
            item.SubItems[7].Text = trigger.LatestTriggeredTime==DateTime.MinValue?"":trigger.LatestTriggeredTime.ToString();
            item.SubItems[8].Text = trigger.AlertAudioFilePath;

            item.Tag = trigger;

            return nIndex;
        }

        /// <summary>
        /// Returns the index of the first selected row, or -1 when nothing is selected.
        /// </summary>
        private int ListBoxGetCurrentSelected()
        {
            if(listView1.SelectedItems.Count<=0)
                return -1;
            return listView1.SelectedItems[0].Index;
        }

        /// <summary>
        /// Edits the selected row. The dialog receives the row's trigger. Only when it returns OK
        /// is its FxTrigger written back into the row and the file saved; on cancel nothing is
        /// stored.
        /// </summary>
        private void listView1_DoubleClick(object sender, System.EventArgs e)
        {
            int nIndex = ListBoxGetCurrentSelected();
            if(nIndex<0)
                return;

            FXTrigger trigger = ListBoxGetTrigger(nIndex);
            if(trigger==null)
                return;

            FormFXTrigger dlg = new FormFXTrigger();
            dlg.FxTrigger = trigger;
            if(DialogResult.OK==dlg.ShowDialog())
            {
                ListBoxUpdateTrigger(dlg.FxTrigger, nIndex);
                SaveData2XML();
            }
        }

        /// <summary>
        /// Adds the trigger from the dialog as the last row and saves at once, provided a file is
        /// chosen.
        /// </summary>
        private void newToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            FormFXTrigger dlg = new FormFXTrigger();
            if(DialogResult.OK==dlg.ShowDialog())
            {
                this.ListBoxAddTrigger(dlg.FxTrigger);
                SaveData2XML();
            }
        }

        private void editTriggerToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            listView1_DoubleClick(sender, e);
        }

        /// <summary>
        /// Asks for confirmation using the 1-based row number and pair, removes the row, renumbers
        /// the rows after it and saves.
        /// </summary>
        private void deleteTriggerToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            int nIndex = ListBoxGetCurrentSelected();
            if(nIndex<0)
                return;

            // nIndex comes from a selection, so it is below Count at this point.
            bool bArrange = nIndex!=this.listView1.Items.Count;

            FXTrigger trigger = ListBoxGetTrigger(nIndex);
            if(trigger==null)
                return;

            DialogResult rslt = MessageBox.Show(
                string.Format("Delete Trigger: {0} - {1}", nIndex+1, FXRate.TypeToString(trigger.FxPair)),
                "Confirm", MessageBoxButtons.YesNo);
            if(rslt==DialogResult.No)
                return;

            // Removing row 2 of 4 leaves the former rows 3 and 4 at indexes 1 and 2, and the loop
            // below relabels them "2" and "3".
            listView1.Items.RemoveAt(nIndex);
            
            // Re-arange the list-index after the deleted row id
            if (bArrange)
                for (int i = nIndex; i < listView1.Items.Count; i++)
                    listView1.Items[i].Text = string.Format("{0}", i + 1);

            SaveData2XML();
        }

        /// <summary>
        /// Lets the user pick an XML trigger file, makes it the current file and loads it in place
        /// of the current rows.
        /// </summary>
        private void loadToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Select Trigger File to Open";
            dlg.InitialDirectory = Application.StartupPath;
            dlg.Filter = "XML Files(*.xml)|*.xml";
            dlg.RestoreDirectory = true;

            if(DialogResult.OK==dlg.ShowDialog())
            {
                this.m_strXMLFile = dlg.FileName;
                // A file that could not be read whole is let go, so later edits don't overwrite it.
                if(!LoadDataFromXML(m_strXMLFile))
                    m_strXMLFile = "";

                // The status bar always shows the current file, or nothing once a failed load has
                // cleared it.
                toolStripStatusLabel1.Text = m_strXMLFile;
            }
        }

        private void saveToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // With no file chosen yet, Save asks for one as Save As does.
            if(m_strXMLFile.Length>0)
                SaveData2XML();
            else
                saveAsToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// A successful choice becomes the current file for all later automatic saves. The file is
        /// written at once and shown in the status bar. Cancelling leaves the current file
        /// unchanged.
        /// </summary>
        private void saveAsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Title = "Save Your Triggers into a XML File";
            dlg.InitialDirectory = Application.StartupPath;
            dlg.DefaultExt = ".xml";
            dlg.FileName = "FXTriggers.xml";

            if(DialogResult.OK==dlg.ShowDialog() && dlg.FileName.Length>0)
            {
                m_strXMLFile = dlg.FileName;
                SaveData2XML();

                toolStripStatusLabel1.Text = m_strXMLFile;
            }
        }

        /// <summary>
        /// The flag has to be set before Close, or FormClosing would cancel the close and minimize
        /// instead.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            m_bAllow2Close = true;
            this.Close();
        }

        /// <summary>
        /// Each refresh uses a new receiver. When GetRate reports failure, the previous quote,
        /// cells and colors are left as they were.
        /// </summary>
        private void refreshToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            FXRateReceiver receiver = new FXRateReceiver();
            if(receiver.GetRate())
            {
                this.m_LatestFXQuote = receiver.FxQuote;
                OnQuoteHandler();
            }
        }

        /// <summary>
        /// Returns false for a missing file or any exception while parsing. A missing file leaves
        /// the current rows untouched.
        /// </summary>
        private bool LoadDataFromXML(string strFilePath)
        {
            if(!File.Exists(strFilePath))
                return false;
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, Load fetches no external DTDs or entities that the file refers to.
            xmldoc.XmlResolver = null;
            try
            {
                xmldoc.Load(strFilePath);
                // The file's rows replace whatever is in the list.
                listView1.Items.Clear();
                XmlNodeList nodes = xmldoc.GetElementsByTagName("FXTriggers");
                // A file without an FXTriggers element counts as a successful load that leaves
                // the list empty.
                if(nodes.Count<=0)
                    return true;
                XmlNode root = nodes[0];

                int i;
                XmlNode node;
                FXTrigger trigger;
                // Each child of the first FXTriggers element is read as one trigger, in file
                // order, so row numbers follow that order.
                for (i = 0; i < root.ChildNodes.Count; i++)
                {
                    node = root.ChildNodes[i];
                    trigger = XmlNode2FxTrigger(node);
                    if(trigger!=null)
                        ListBoxAddTrigger(trigger);
                }
            }
            catch
            {
                // Any parse error ends the load with false. Rows added before the bad element stay
                // in the list, and the user is told.
                MessageBox.Show(string.Format("Failed to load all triggers from {0}.", strFilePath), "Load");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converts one Trigger element's attributes back into a trigger, the reverse of
        /// SaveData2XML. A missing attribute reads as "", which makes Price and On throw;
        /// LoadDataFromXML catches that.
        /// </summary>
        private FXTrigger XmlNode2FxTrigger(XmlNode node)
        {
            if(node==null)
                return null;
            FXTrigger ft = new FXTrigger();
            ft.FxPair = FXRate.ParseType(GetXmlNodeAttribute(node, "Pair"));
            string strType = GetXmlNodeAttribute(node, "Type");
            // The match ignores case and accepts "sell" anywhere in the value. Anything else,
            // including a missing Type, makes a buy trigger.
            if(strType.ToLower().IndexOf("sell")>=0)
                ft.IsSellTriger = true;
            else
                ft.IsSellTriger = false;
            strType = GetXmlNodeAttribute(node, "Compare");
            // Only "GE" in any case means greater-or-equal. Any other value, including none, means
            // less-or-equal.
            ft.IsGreaterTrigger = strType.ToUpper()=="GE";
            // double.Parse and DateTime.Parse use the current culture, as do the ToString calls
            // that write these values. A file therefore reads back as it was written under the
            // same culture settings.
            ft.TriggerPrice = double.Parse(GetXmlNodeAttribute(node, "Price"));
            ft.Active = bool.Parse(GetXmlNodeAttribute(node, "On"));
            strType = GetXmlNodeAttribute(node, "LastTimeTriggered");
            // An empty value, which the writer uses for "never triggered", leaves the trigger's
            // own default time.
            if (strType != null && strType.Length > 0)
                ft.LatestTriggeredTime = DateTime.Parse(strType);

            ft.AlertAudioFilePath = GetXmlNodeAttribute(node, "AudioAlertFile");

            return ft;
        }

        /// <summary>
        /// Returns "" rather than null for a null node or a missing attribute, so callers can call
        /// ToLower or ToUpper on the result directly.
        /// </summary>
        private string GetXmlNodeAttribute(XmlNode node, string strName)
        {
            if(node==null)
                return "";
            XmlAttribute attr = node.Attributes[strName];
            if(attr==null)
                return "";
            return attr.Value;
        }

        /// <summary>
        /// Overwrites the file with an FXTriggers root holding one Trigger element per row, in list
        /// order. The attribute names and spellings match what XmlNode2FxTrigger expects.
        /// </summary>
        private void SaveData2XML(string strFilePath)
        {
            XmlTextWriter xmlWriter = new XmlTextWriter(strFilePath, null);
            xmlWriter.Formatting = Formatting.Indented;
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("FXTriggers");

            for(int i=0; i<listView1.Items.Count; i++)
            {
                FXTrigger ft = this.ListBoxGetTrigger(i);
                xmlWriter.WriteStartElement("Trigger");

                xmlWriter.WriteAttributeString("Pair", FXRate.TypeToString(ft.FxPair));
                xmlWriter.WriteAttributeString("Type", ft.IsSellTriger?"Sell":"Buy");
                xmlWriter.WriteAttributeString("Compare", ft.IsGreaterTrigger?"GE":"LE");
                // The price is written at full precision, unlike the four-decimal display, so a
                // save does not round stored prices.
                xmlWriter.WriteAttributeString("Price", ft.TriggerPrice.ToString());
                xmlWriter.WriteAttributeString("On", ft.Active.ToString());
                xmlWriter.WriteAttributeString("LastTimeTriggered", ft.LatestTriggeredTime==DateTime.MinValue?"":ft.LatestTriggeredTime.ToString());
                xmlWriter.WriteAttributeString("AudioAlertFile", ft.AlertAudioFilePath);

                xmlWriter.WriteEndElement();
            }

            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            xmlWriter.Flush();
            xmlWriter.Close();
        }

        /// <summary>
        /// Saves to the current file. With no file chosen it does nothing, so changes then exist
        /// only in the list.
        /// </summary>
        private void SaveData2XML()
        {
            if(m_strXMLFile.Length>0)
                SaveData2XML(m_strXMLFile);
        }

        /// <summary>
        /// Auto-loads a trigger file only when the startup folder holds exactly one .xml file; with
        /// none or several, the list starts empty. The quote timer then starts at the stored
        /// frequency.
        /// </summary>
        private void FormFXMonitor_Load(object sender, System.EventArgs e)
        {
            string[] files = Directory.GetFiles(Application.StartupPath, "*.xml");
            if(files.Length==1)
            {
                this.m_strXMLFile = files[0];
                if(!LoadDataFromXML(m_strXMLFile))
                    m_strXMLFile = "";

                toolStripStatusLabel1.Text = m_strXMLFile;
            }

            // This reads the registry and creates the key when it is missing. The frequency
            // handlers later open that key for writing and rely on it existing.
            int nMins = InitQuoteFrequency();
            this.timer_Quote.Enabled = true;
            ResetQuoteTimer(nMins);
        }

        /// <summary>
        /// Every frequency item follows the same order: store the value, check only its menu item,
        /// then restart the timer. CheckOnClick may have unchecked an item that was already
        /// checked; CheckQuoteFrequency checks it again.
        /// </summary>
        private void toolStripMenuItemF60_Click(object sender, System.EventArgs e)
        {
            SetQuoteFrequency(60);
            CheckQuoteFrequency(60);
            ResetQuoteTimer(60);
        }

        private void toolStripMenuItemF45_Click(object sender, System.EventArgs e)
        {
            SetQuoteFrequency(45);
            CheckQuoteFrequency(45);
            ResetQuoteTimer(45);
        }

        private void toolStripMenuItemF30_Click(object sender, System.EventArgs e)
        {
            SetQuoteFrequency(30);
            CheckQuoteFrequency(30);
            ResetQuoteTimer(30);
        }

        private void toolStripMenuItemF20_Click(object sender, System.EventArgs e)
        {
            SetQuoteFrequency(20);
            CheckQuoteFrequency(20);
            ResetQuoteTimer(20);
        }

        private void toolStripMenuItemF15_Click(object sender, System.EventArgs e)
        {
            SetQuoteFrequency(15);
            CheckQuoteFrequency(15);
            ResetQuoteTimer(15);
        }

        private void toolStripMenuItemF10_Click(object sender, System.EventArgs e)
        {
            SetQuoteFrequency(10);
            CheckQuoteFrequency(10);
            ResetQuoteTimer(10);
        }

        private void toolStripMenuItemF5_Click(object sender, System.EventArgs e)
        {
            SetQuoteFrequency(5);
            CheckQuoteFrequency(5);
            ResetQuoteTimer(5);
        }

        /// <summary>
        /// Reads the stored frequency and checks the matching menu item. The value is returned so
        /// Load can set the timer interval from it.
        /// </summary>
        private int InitQuoteFrequency()
        {
            int nMins = GetQuoteFrequency();
            CheckQuoteFrequency(nMins);
            return nMins;
        }

        /// <summary>
        /// Clears all seven items before checking one, so at most one stays checked. Values other
        /// than the seven listed check the 30 item.
        /// </summary>
        private void CheckQuoteFrequency(int nMins)
        {
            this.toolStripMenuItemF5.Checked=false;
            this.toolStripMenuItemF10.Checked=false;
            this.toolStripMenuItemF15.Checked=false;
            this.toolStripMenuItemF20.Checked=false;
            this.toolStripMenuItemF30.Checked=false;
            this.toolStripMenuItemF45.Checked=false;
            this.toolStripMenuItemF60.Checked=false;

            switch(nMins)
            {
                case 5:
                    this.toolStripMenuItemF5.Checked=true;
                    break;
                case 10:
                    this.toolStripMenuItemF10.Checked=true;
                    break;
                case 15:
                    this.toolStripMenuItemF15.Checked=true;
                    break;
                case 20:
                    this.toolStripMenuItemF20.Checked=true;
                    break;
                case 30:
                    this.toolStripMenuItemF30.Checked=true;
                    break;
                case 45:
                    this.toolStripMenuItemF45.Checked=true;
                    break;
                case 60:
                    this.toolStripMenuItemF60.Checked=true;
                    break;
                default:
                    this.toolStripMenuItemF30.Checked=true;
                    break;
            }
        }

        /// <summary>
        /// Defaults to 30 minutes when the QuoteFrequency value is absent. The value is read as
        /// text and parsed as an int.
        /// </summary>
        private int GetQuoteFrequency()
        {
            int nMinutes = 30;
            RegistryKey rkFxMonitor = Registry.CurrentUser.OpenSubKey("Software\\FxMonitor");
            if(rkFxMonitor==null)
                rkFxMonitor = Registry.CurrentUser.CreateSubKey("Software\\FxMonitor");
            // Creating the key here means a first run leaves a key with no value behind, and the
            // default of 30 is returned.
            if(rkFxMonitor.GetValue("QuoteFrequency")!=null)
                nMinutes = int.Parse(rkFxMonitor.GetValue("QuoteFrequency").ToString());
            rkFxMonitor.Close();

            return nMinutes;
        }

        private void SetQuoteFrequency(int nMinutes)
        {
            RegistryKey rkFxMonitor = Registry.CurrentUser.OpenSubKey("Software\\FxMonitor", true);
            rkFxMonitor.SetValue("QuoteFrequency", nMinutes);
            rkFxMonitor.Close();
        }

        /// <summary>
        /// Runs on the UI thread after each successful refresh. It resets the alert state, then for
        /// each row with a quote for its pair, shows the quote and colors the row. An active
        /// trigger that matches turns red and gets its time stamped; every other row with a quote
        /// turns white. Rows whose pair is missing from the quote keep their old cell text and
        /// color.
        /// </summary>
        protected void OnQuoteHandler()
        {
            if(null==m_LatestFXQuote)
                return;
            // A previous alert's audio thread ends soon after its message is closed; it is let
            // finish before its list and stop flag are reset.
            while(m_InAlerting && m_StopAlert)
                Thread.Sleep(50);
            // The list and flag are reset only after the wait above, because the audio thread
            // reads both.
            m_AudioAlertList.Clear();
            m_StopAlert = false;

            for (int i = 0; i < listView1.Items.Count; i++)
            {
                FXTrigger ft = ListBoxGetTrigger(i);
                if(ft==null)
                    continue;
                FXRate rate = m_LatestFXQuote.GetQuote(ft.FxPair);
                if(null==rate)
                    continue;

                listView1.Items[i].SubItems[5].Text = rate.ToString();
                if(ft.Active && IsTriggerMatched(ft, rate))
                {
                    listView1.Items[i].BackColor = Color.Red;
                    // The trigger keeps the time of the rate that fired it, so the cell, the saved
                    // file and a reloaded row show the same time.
                    ft.LatestTriggeredTime = rate.Time;
                    listView1.Items[i].SubItems[7].Text = ft.LatestTriggeredTime.ToString();
                    // Only triggers with a sound path join the list. A match without one still
                    // turns red and is stamped, but raises no message.
                    if(ft.AlertAudioFilePath.Length>0)
                        m_AudioAlertList.Add(ft.AlertAudioFilePath);
                }
                else
                    listView1.Items[i].BackColor = Color.White;
            }

            // The message box is modal, so the UI thread waits here while the audio thread loops.
            // Closing it leads to m_StopAlert being set below, which ends the sound.
            if(m_AudioAlertList.Count>0)
            {
                Thread thread = new Thread(new ThreadStart(this.PlayAudioAlertThreadProc));
                thread.Start();

                this.Visible = true;
                FlashWindow.FlashWindowEx(this);
                MessageBox.Show(string.Format("Alert: {0} {1} fired!",
                    m_AudioAlertList.Count, m_AudioAlertList.Count>1?"Triggers are":"Trigger is"), "Alert");
                WindowState = FormWindowState.Normal;
            }

            // Set even when no alert was raised, so the flag is true between rounds.
            m_StopAlert = true;
        }

        protected bool Need2StopAudioAlert()
        {
            return m_StopAlert;
        }

        /// <summary>
        /// Plays each listed sound file that exists, with a 500 ms pause after each, and repeats
        /// the whole list until m_StopAlert is set. The flag is checked before every file, so
        /// stopping takes effect within one sound plus the pause. The finally block clears
        /// m_InAlerting even if playback throws.
        /// </summary>
        protected void PlayAudioAlertThreadProc()
        {
            try
            {
                m_InAlerting = true;

                while (!Need2StopAudioAlert())
                {
                    for (int i = 0; i < m_AudioAlertList.Count; i++)
                    {
                        if (Need2StopAudioAlert())
                        {
                            m_AudioAlertList.Clear();
                            return;
                        }

                        if (File.Exists(m_AudioAlertList[i]))
                            WAVSounds.Play(m_AudioAlertList[i]);
                        Thread.Sleep(500);
                    }
                }
                m_AudioAlertList.Clear();
            }
            finally
            {
                m_InAlerting = false;
            }
        }

        /// <summary>
        /// Sell triggers compare the bid and buy triggers the ask, and both comparisons include
        /// equality. For a sell trigger with "&gt;=" at 1.1000, a bid of 1.1000 or 1.1005 matches
        /// and 1.0995 does not. A null rate never matches.
        /// </summary>
        private bool IsTriggerMatched(FXTrigger ft, FXRate rate)
        {
            if(null==rate)
                return false;
            if(ft.IsSellTriger)
            {
                if(ft.IsGreaterTrigger)
                {
                    if(rate.Bid>=ft.TriggerPrice)
                        return true;
                }
                else
                {
                    if(rate.Bid<=ft.TriggerPrice)
                        return true;
                }
                return false;
            }
            
            // Buy
            if(ft.IsGreaterTrigger)
            {
                if(rate.Ask>=ft.TriggerPrice)
                    return true;
            }
            else
            {
                if(rate.Ask<=ft.TriggerPrice)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Looks up the trigger's pair in the quote and applies the rate overload. A null trigger
        /// or quote, or a pair absent from the quote, gives false.
        /// </summary>
        private bool IsTriggerMatched(FXTrigger ft, FXQuote fq)
        {
            if(ft==null||fq==null)
                return false;
            FXRate r = fq.GetQuote(ft.FxPair);
            return IsTriggerMatched(ft, r);
        }

        /// <summary>
        /// Restores the window from the tray and hides the tray icon again, the reverse of the
        /// minimize handler below.
        /// </summary>
        private void notifyIcon1_DoubleClick(object sender, System.EventArgs e)
        {
            this.Visible = true;
            this.notifyIcon1.Visible = false;
            this.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Minimizing hides the form and shows the tray icon instead, so the app leaves the taskbar
        /// while the timer keeps running.
        /// </summary>
        private void FormFXMonitor_SizeChanged(object sender, System.EventArgs e)
        {
            if(WindowState==FormWindowState.Minimized)
            {
                this.notifyIcon1.Visible=true;
                this.Visible=false;
            }
        }

        /// <summary>
        /// Minutes become milliseconds for the timer: 30 gives 30*60*1000 = 1,800,000. A value of
        /// zero or less leaves the timer stopped.
        /// </summary>
        private void ResetQuoteTimer(int nMins)
        {
            this.timer_Quote.Stop();
            if(nMins>0)
            {
                this.timer_Quote.Interval = nMins*60*1000;
                this.timer_Quote.Start();
            }
        }

        /// <summary>
        /// Ticks that arrive while an alert sound is playing are skipped instead of starting
        /// another check.
        /// </summary>
        private void timer_Quote_Tick(object sender, System.EventArgs e)
        {
            if (m_InAlerting) return;
            
            refreshToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Shows the full sound path as a tooltip only while the cursor is over the Alert Path
        /// cell. Over any other cell, or over no row, the tooltip is switched off.
        /// </summary>
        private void listView1_MouseMove(object sender, MouseEventArgs e)
        {
            Point p = listView1.PointToClient(System.Windows.Forms.Cursor.Position);
            ListViewItem lvi = listView1.GetItemAt(p.X, p.Y);
            ListViewItem.ListViewSubItem lv = null;
            if(lvi!=null)
            {
                lv = lvi.SubItems[8];
                if(!lv.Bounds.Contains(p))
                    lv = null;
            }

            if(lv!=null)
            {
                toolTip_AlertPath.SetToolTip(listView1, lv.Text);
                toolTip_AlertPath.Active = true;
            }
            else
                toolTip_AlertPath.Active=false;
        }

        /// <summary>
        /// Unless Exit set the flag, a close request on a visible window is cancelled and the
        /// window minimized, which sends it to the tray. A close on a window that is already
        /// minimized goes ahead.
        /// </summary>
        private void FormFXMonitor_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if(!this.m_bAllow2Close && this.WindowState!=FormWindowState.Minimized)
            {
                e.Cancel = true;
                this.WindowState = FormWindowState.Minimized;
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Opens a web page in the default browser.
            System.Diagnostics.Process.Start("http://www.toolsite.example/forum/lab/index.aspx");
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposing the container also releases the tray icon, timer and tooltip created with
			// it in InitializeComponent.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFXMonitor));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editTriggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteTriggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemF5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemF10 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemF15 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemF20 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemF30 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemF45 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemF60 = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeaderIndex = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderSymbol = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderAskBid = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderTrigger = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderTriggerPrice = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderLatestQuote = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderOnOff = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderLastTimeTriggered = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderAudioPath = new System.Windows.Forms.ColumnHeader();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.timer_Quote = new System.Windows.Forms.Timer(this.components);
            this.toolTip_AlertPath = new System.Windows.Forms.ToolTip(this.components);
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(808, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.loadToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.newToolStripMenuItem.Text = "New Trigger";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // loadToolStripMenuItem
            // 
            this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
            this.loadToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.loadToolStripMenuItem.Text = "Load";
            this.loadToolStripMenuItem.Click += new System.EventHandler(this.loadToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.saveAsToolStripMenuItem.Text = "Save As";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(132, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editTriggerToolStripMenuItem,
            this.deleteTriggerToolStripMenuItem,
            this.refreshToolStripMenuItem,
            this.optionsToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.editToolStripMenuItem.Text = "Edit";
            // 
            // editTriggerToolStripMenuItem
            // 
            this.editTriggerToolStripMenuItem.Name = "editTriggerToolStripMenuItem";
            this.editTriggerToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.editTriggerToolStripMenuItem.Text = "Edit Trigger";
            this.editTriggerToolStripMenuItem.Click += new System.EventHandler(this.editTriggerToolStripMenuItem_Click);
            // 
            // deleteTriggerToolStripMenuItem
            // 
            this.deleteTriggerToolStripMenuItem.Name = "deleteTriggerToolStripMenuItem";
            this.deleteTriggerToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.deleteTriggerToolStripMenuItem.Text = "Delete Trigger";
            this.deleteTriggerToolStripMenuItem.Click += new System.EventHandler(this.deleteTriggerToolStripMenuItem_Click);
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.refreshToolStripMenuItem.Text = "Refresh Quote";
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemF5,
            this.toolStripMenuItemF10,
            this.toolStripMenuItemF15,
            this.toolStripMenuItemF20,
            this.toolStripMenuItemF30,
            this.toolStripMenuItemF45,
            this.toolStripMenuItemF60});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
            this.optionsToolStripMenuItem.Text = "Frequency(Minutes)";
            this.optionsToolStripMenuItem.ToolTipText = "Frequency to refresh quote";
            // 
            // toolStripMenuItemF5
            // 
            this.toolStripMenuItemF5.CheckOnClick = true;
            this.toolStripMenuItemF5.Name = "toolStripMenuItemF5";
            this.toolStripMenuItemF5.Size = new System.Drawing.Size(86, 22);
            this.toolStripMenuItemF5.Text = "5 ";
            this.toolStripMenuItemF5.Click += new System.EventHandler(this.toolStripMenuItemF5_Click);
            // 
            // toolStripMenuItemF10
            // 
            this.toolStripMenuItemF10.CheckOnClick = true;
            this.toolStripMenuItemF10.Name = "toolStripMenuItemF10";
            this.toolStripMenuItemF10.Size = new System.Drawing.Size(86, 22);
            this.toolStripMenuItemF10.Text = "10";
            this.toolStripMenuItemF10.Click += new System.EventHandler(this.toolStripMenuItemF10_Click);
            // 
            // toolStripMenuItemF15
            // 
            this.toolStripMenuItemF15.CheckOnClick = true;
            this.toolStripMenuItemF15.Name = "toolStripMenuItemF15";
            this.toolStripMenuItemF15.Size = new System.Drawing.Size(86, 22);
            this.toolStripMenuItemF15.Text = "15";
            this.toolStripMenuItemF15.Click += new System.EventHandler(this.toolStripMenuItemF15_Click);
            // 
            // toolStripMenuItemF20
            // 
            this.toolStripMenuItemF20.CheckOnClick = true;
            this.toolStripMenuItemF20.Name = "toolStripMenuItemF20";
            this.toolStripMenuItemF20.Size = new System.Drawing.Size(86, 22);
            this.toolStripMenuItemF20.Text = "20";
            this.toolStripMenuItemF20.Click += new System.EventHandler(this.toolStripMenuItemF20_Click);
            // 
            // toolStripMenuItemF30
            // 
            this.toolStripMenuItemF30.CheckOnClick = true;
            this.toolStripMenuItemF30.Name = "toolStripMenuItemF30";
            this.toolStripMenuItemF30.Size = new System.Drawing.Size(86, 22);
            this.toolStripMenuItemF30.Text = "30";
            this.toolStripMenuItemF30.Click += new System.EventHandler(this.toolStripMenuItemF30_Click);
            // 
            // toolStripMenuItemF45
            // 
            this.toolStripMenuItemF45.CheckOnClick = true;
            this.toolStripMenuItemF45.Name = "toolStripMenuItemF45";
            this.toolStripMenuItemF45.Size = new System.Drawing.Size(86, 22);
            this.toolStripMenuItemF45.Text = "45";
            this.toolStripMenuItemF45.Click += new System.EventHandler(this.toolStripMenuItemF45_Click);
            // 
            // toolStripMenuItemF60
            // 
            this.toolStripMenuItemF60.CheckOnClick = true;
            this.toolStripMenuItemF60.Name = "toolStripMenuItemF60";
            this.toolStripMenuItemF60.Size = new System.Drawing.Size(86, 22);
            this.toolStripMenuItemF60.Text = "60";
            this.toolStripMenuItemF60.Click += new System.EventHandler(this.toolStripMenuItemF60_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderIndex,
            this.columnHeaderSymbol,
            this.columnHeaderAskBid,
            this.columnHeaderTrigger,
            this.columnHeaderTriggerPrice,
            this.columnHeaderLatestQuote,
            this.columnHeaderOnOff,
            this.columnHeaderLastTimeTriggered,
            this.columnHeaderAudioPath});
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.Location = new System.Drawing.Point(0, 24);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(808, 251);
            this.listView1.TabIndex = 3;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            this.listView1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseMove);
            // 
            // columnHeaderIndex
            // 
            this.columnHeaderIndex.Text = "";
            this.columnHeaderIndex.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeaderIndex.Width = 30;
            // 
            // columnHeaderSymbol
            // 
            this.columnHeaderSymbol.Text = "FX Pair";
            this.columnHeaderSymbol.Width = 80;
            // 
            // columnHeaderAskBid
            // 
            this.columnHeaderAskBid.Text = "Ask(Buy)/Bid(Sell)";
            this.columnHeaderAskBid.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeaderAskBid.Width = 107;
            // 
            // columnHeaderTrigger
            // 
            this.columnHeaderTrigger.Text = "Trigger";
            this.columnHeaderTrigger.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // columnHeaderTriggerPrice
            // 
            this.columnHeaderTriggerPrice.Text = "Trigger Price";
            this.columnHeaderTriggerPrice.Width = 90;
            // 
            // columnHeaderLatestQuote
            // 
            this.columnHeaderLatestQuote.Text = "Latest Quote";
            this.columnHeaderLatestQuote.Width = 160;
            // 
            // columnHeaderOnOff
            // 
            this.columnHeaderOnOff.Text = "On/Off";
            this.columnHeaderOnOff.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // columnHeaderLastTimeTriggered
            // 
            this.columnHeaderLastTimeTriggered.Text = "Last Time Triggered";
            this.columnHeaderLastTimeTriggered.Width = 120;
            // 
            // columnHeaderAudioPath
            // 
            this.columnHeaderAudioPath.Text = "Alert Path";
            this.columnHeaderAudioPath.Width = 100;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 253);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(808, 22);
            this.statusStrip1.TabIndex = 4;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 17);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notifyIcon1.BalloonTipText = "Double click to open FxMonitor";
            this.notifyIcon1.BalloonTipTitle = "FXMonitor";
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "Double click to open FxMonitor";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // timer_Quote
            // 
            this.timer_Quote.Interval = 1000;
            this.timer_Quote.Tick += new System.EventHandler(this.timer_Quote_Tick);
            // 
            // FormFXMonitor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(808, 275);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "FormFXMonitor";
            this.Text = "FX Monitor";
            this.SizeChanged += new System.EventHandler(this.FormFXMonitor_SizeChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormFXMonitor_FormClosing);
            this.Load += new System.EventHandler(this.FormFXMonitor_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

	}
}
