/*
 * Holds one price trigger's settings as plain read-write properties that check nothing themselves.
 * FormFXTrigger copies them into its controls, builds a fresh trigger from those controls on OK,
 * and carries LatestTriggeredTime over from the trigger being edited.
 */
using System;

using HTMLToolKit;

namespace FXMonitor
{
    /// <summary>
    /// One price trigger on a currency pair: a buy trigger compares the ask, a sell trigger the
    /// bid, against TriggerPrice with >= or &lt;=.
    /// </summary>
    public class FXTrigger
    {
        /// <summary>
        /// A new trigger defaults to an inactive EUR_USD buy trigger that compares with &lt;=
        /// against 0. The dialog's own defaults differ (&gt;= and On), and its OK handler sets
        /// every field except LatestTriggeredTime.
        /// </summary>
        private ForexType m_FxPair = ForexType.EUR_USD;
        private bool m_bIsSellTriger = false;
        /// <summary>
        /// False selects the &lt;= comparison and true selects &gt;=.
        /// </summary>
        private bool m_bIsGreaterTrigger = false;
        private double m_dTriggerPrice = 0;
        private bool m_bActive = false;
        private DateTime m_dtLatestTriggeredTime = DateTime.MinValue;
        /// <summary>
        /// Empty means no sound file was chosen.
        /// </summary>
        private string m_strAlertAudioFilePath = "";

        public ForexType FxPair
        {
            get { return m_FxPair; }
            set { m_FxPair = value; }
        }

        public bool IsSellTriger
        {
            get { return m_bIsSellTriger; }
            set { m_bIsSellTriger = value; }
        }

        public bool IsGreaterTrigger
        {
            get { return m_bIsGreaterTrigger; }
            set { m_bIsGreaterTrigger = value; }
        }

        public double TriggerPrice
        {
            get { return m_dTriggerPrice; }
            set { m_dTriggerPrice = value; }
        }

        public bool Active
        {
            get { return m_bActive; }
            set { m_bActive = value; }
        }

        /// <summary>
        /// DateTime.MinValue means never triggered.
        /// </summary>
        public DateTime LatestTriggeredTime
        {
            get { return m_dtLatestTriggeredTime; }
            set { m_dtLatestTriggeredTime = value; }
        }

        public string AlertAudioFilePath
        {
            get { return m_strAlertAudioFilePath; }
            set { m_strAlertAudioFilePath = value; }
        }
    }
}
