/*
 * Edits one trigger in a modal dialog. Assigning FxTrigger copies that trigger into the controls.
 * OK checks the price, then builds a new FXTrigger from the controls and replaces the stored
 * reference, so the object that was passed in is not modified. Cancel closes the dialog through
 * the button's DialogResult and changes nothing. Browse only fills the sound path text box.
 */
using System;
using System.Windows.Forms;

using HTMLToolKit;

namespace FXMonitor
{
    /// <summary>
    /// The dialog that New Trigger and Edit Trigger open. Setting FxTrigger fills the controls; OK
    /// builds a new trigger from them, Cancel leaves FxTrigger as it was.
    /// </summary>
    public class FormFXTrigger : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the trigger that was passed in until OK succeeds, and after that holds the newly
        /// built trigger.
        /// </summary>
        private FXTrigger m_FxTrigger = null;

        private System.Windows.Forms.Label labelPair;
        private System.Windows.Forms.ComboBox comboBoxPair;
        private System.Windows.Forms.GroupBox groupBoxType;
        private System.Windows.Forms.RadioButton radioButtonBuy;
        private System.Windows.Forms.RadioButton radioButtonSell;
        private System.Windows.Forms.GroupBox groupBoxCompare;
        private System.Windows.Forms.RadioButton radioButtonGE;
        private System.Windows.Forms.RadioButton radioButtonLE;
        private System.Windows.Forms.Label labelPrice;
        private System.Windows.Forms.TextBox textBoxPrice;
        private System.Windows.Forms.CheckBox checkBoxOn;
        private System.Windows.Forms.Label labelAudioFile;
        private System.Windows.Forms.TextBox textBoxAudioFile;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        public FormFXTrigger()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // This must come after InitializeComponent, which adds the items. Selecting the first
            // pair means comboBoxPair.Text is never empty for a new trigger, and the DropDownList
            // style stops the user from typing any other text.
            comboBoxPair.SelectedIndex = 0;
        }

        /// <summary>
        /// Null until set or until OK is pressed on a new trigger.
        /// </summary>
        public FXTrigger FxTrigger
        {
            get { return m_FxTrigger; }
            set
            {
                m_FxTrigger = value;
                // Assigning null only stores it and leaves the controls at their defaults.
                if (value == null)
                    return;
                // This depends on TypeToString returning text that matches one of the combo items
                // exactly.
                comboBoxPair.SelectedItem = FXRate.TypeToString(value.FxPair);
                radioButtonSell.Checked = value.IsSellTriger;
                radioButtonBuy.Checked = !value.IsSellTriger;
                radioButtonGE.Checked = value.IsGreaterTrigger;
                radioButtonLE.Checked = !value.IsGreaterTrigger;
                // ToString uses the current culture, as does TryParse in buttonOK_Click, so the
                // price survives an edit unchanged under the same culture.
                textBoxPrice.Text = value.TriggerPrice.ToString();
                checkBoxOn.Checked = value.Active;
                textBoxAudioFile.Text = value.AlertAudioFilePath;
            }
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            double dPrice;
            // An empty or non-numeric price is refused and the dialog stays open.
            if (!double.TryParse(textBoxPrice.Text.Trim(), out dPrice))
            {
                MessageBox.Show("Please enter a number as the trigger price.", "Trigger Price");
                textBoxPrice.Focus();
                return;
            }

            FXTrigger trigger = new FXTrigger();
            // ParseType reverses TypeToString on the selected text.
            trigger.FxPair = FXRate.ParseType(comboBoxPair.Text);
            trigger.IsSellTriger = radioButtonSell.Checked;
            trigger.IsGreaterTrigger = radioButtonGE.Checked;
            trigger.TriggerPrice = dPrice;
            trigger.Active = checkBoxOn.Checked;
            trigger.AlertAudioFilePath = textBoxAudioFile.Text.Trim();
            // When editing, this keeps the time the trigger last fired. A new trigger stays at
            // DateTime.MinValue.
            if (m_FxTrigger != null)
                trigger.LatestTriggeredTime = m_FxTrigger.LatestTriggeredTime;

            m_FxTrigger = trigger;
            // Setting DialogResult closes the modal dialog, and the caller then reads FxTrigger.
            this.DialogResult = DialogResult.OK;
        }

        private void buttonBrowse_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Select Alert Sound File";
            dlg.Filter = "WAV Files(*.wav)|*.wav";
            dlg.RestoreDirectory = true;

            // Cancelling the file dialog leaves the current path unchanged.
            if (DialogResult.OK == dlg.ShowDialog())
                textBoxAudioFile.Text = dlg.FileName;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelPair = new System.Windows.Forms.Label();
            this.comboBoxPair = new System.Windows.Forms.ComboBox();
            this.groupBoxType = new System.Windows.Forms.GroupBox();
            this.radioButtonBuy = new System.Windows.Forms.RadioButton();
            this.radioButtonSell = new System.Windows.Forms.RadioButton();
            this.groupBoxCompare = new System.Windows.Forms.GroupBox();
            this.radioButtonGE = new System.Windows.Forms.RadioButton();
            this.radioButtonLE = new System.Windows.Forms.RadioButton();
            this.labelPrice = new System.Windows.Forms.Label();
            this.textBoxPrice = new System.Windows.Forms.TextBox();
            this.checkBoxOn = new System.Windows.Forms.CheckBox();
            this.labelAudioFile = new System.Windows.Forms.Label();
            this.textBoxAudioFile = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxType.SuspendLayout();
            this.groupBoxCompare.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelPair
            // 
            this.labelPair.Location = new System.Drawing.Point(12, 15);
            this.labelPair.Name = "labelPair";
            this.labelPair.Size = new System.Drawing.Size(80, 20);
            this.labelPair.Text = "FX Pair:";
            // 
            // comboBoxPair
            // 
            this.comboBoxPair.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPair.Items.AddRange(new object[] {
            "EUR/USD",
            "USD/JPY",
            "GBP/USD",
            "USD/CHF",
            "AUD/USD",
            "USD/CAD",
            "EUR/JPY",
            "AUD/CAD"});
            this.comboBoxPair.Location = new System.Drawing.Point(100, 12);
            this.comboBoxPair.Name = "comboBoxPair";
            this.comboBoxPair.Size = new System.Drawing.Size(100, 21);
            this.comboBoxPair.TabIndex = 0;
            // 
            // groupBoxType
            // 
            this.groupBoxType.Controls.Add(this.radioButtonBuy);
            this.groupBoxType.Controls.Add(this.radioButtonSell);
            this.groupBoxType.Location = new System.Drawing.Point(12, 42);
            this.groupBoxType.Name = "groupBoxType";
            this.groupBoxType.Size = new System.Drawing.Size(150, 70);
            this.groupBoxType.TabIndex = 1;
            this.groupBoxType.TabStop = false;
            this.groupBoxType.Text = "Ask(Buy)/Bid(Sell)";
            // 
            // radioButtonBuy
            // 
            this.radioButtonBuy.Checked = true;
            this.radioButtonBuy.Location = new System.Drawing.Point(10, 18);
            this.radioButtonBuy.Name = "radioButtonBuy";
            this.radioButtonBuy.Size = new System.Drawing.Size(120, 20);
            this.radioButtonBuy.TabIndex = 0;
            this.radioButtonBuy.TabStop = true;
            this.radioButtonBuy.Text = "Ask(Buy)";
            // 
            // radioButtonSell
            // 
            this.radioButtonSell.Location = new System.Drawing.Point(10, 42);
            this.radioButtonSell.Name = "radioButtonSell";
            this.radioButtonSell.Size = new System.Drawing.Size(120, 20);
            this.radioButtonSell.TabIndex = 1;
            this.radioButtonSell.Text = "Bid(Sell)";
            // 
            // groupBoxCompare
            // 
            this.groupBoxCompare.Controls.Add(this.radioButtonGE);
            this.groupBoxCompare.Controls.Add(this.radioButtonLE);
            this.groupBoxCompare.Location = new System.Drawing.Point(172, 42);
            this.groupBoxCompare.Name = "groupBoxCompare";
            this.groupBoxCompare.Size = new System.Drawing.Size(150, 70);
            this.groupBoxCompare.TabIndex = 2;
            this.groupBoxCompare.TabStop = false;
            this.groupBoxCompare.Text = "Trigger";
            // 
            // radioButtonGE
            // 
            this.radioButtonGE.Checked = true;
            this.radioButtonGE.Location = new System.Drawing.Point(10, 18);
            this.radioButtonGE.Name = "radioButtonGE";
            this.radioButtonGE.Size = new System.Drawing.Size(120, 20);
            this.radioButtonGE.TabIndex = 0;
            this.radioButtonGE.TabStop = true;
            this.radioButtonGE.Text = ">=";
            // 
            // radioButtonLE
            // 
            this.radioButtonLE.Location = new System.Drawing.Point(10, 42);
            this.radioButtonLE.Name = "radioButtonLE";
            this.radioButtonLE.Size = new System.Drawing.Size(120, 20);
            this.radioButtonLE.TabIndex = 1;
            this.radioButtonLE.Text = "<=";
            // 
            // labelPrice
            // 
            this.labelPrice.Location = new System.Drawing.Point(12, 125);
            this.labelPrice.Name = "labelPrice";
            this.labelPrice.Size = new System.Drawing.Size(80, 20);
            this.labelPrice.Text = "Price:";
            // 
            // textBoxPrice
            // 
            this.textBoxPrice.Location = new System.Drawing.Point(100, 122);
            this.textBoxPrice.Name = "textBoxPrice";
            this.textBoxPrice.Size = new System.Drawing.Size(100, 20);
            this.textBoxPrice.TabIndex = 3;
            // 
            // checkBoxOn
            // 
            this.checkBoxOn.Checked = true;
            this.checkBoxOn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxOn.Location = new System.Drawing.Point(222, 122);
            this.checkBoxOn.Name = "checkBoxOn";
            this.checkBoxOn.Size = new System.Drawing.Size(100, 20);
            this.checkBoxOn.TabIndex = 4;
            this.checkBoxOn.Text = "On";
            // 
            // labelAudioFile
            // 
            this.labelAudioFile.Location = new System.Drawing.Point(12, 157);
            this.labelAudioFile.Name = "labelAudioFile";
            this.labelAudioFile.Size = new System.Drawing.Size(80, 20);
            this.labelAudioFile.Text = "Alert Sound:";
            // 
            // textBoxAudioFile
            // 
            this.textBoxAudioFile.Location = new System.Drawing.Point(100, 154);
            this.textBoxAudioFile.Name = "textBoxAudioFile";
            this.textBoxAudioFile.Size = new System.Drawing.Size(150, 20);
            this.textBoxAudioFile.TabIndex = 5;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(256, 152);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(66, 23);
            this.buttonBrowse.TabIndex = 6;
            this.buttonBrowse.Text = "Browse...";
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(166, 192);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 7;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(247, 192);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            // 
            // FormFXTrigger
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(334, 227);
            this.Controls.Add(this.labelPair);
            this.Controls.Add(this.comboBoxPair);
            this.Controls.Add(this.groupBoxType);
            this.Controls.Add(this.groupBoxCompare);
            this.Controls.Add(this.labelPrice);
            this.Controls.Add(this.textBoxPrice);
            this.Controls.Add(this.checkBoxOn);
            this.Controls.Add(this.labelAudioFile);
            this.Controls.Add(this.textBoxAudioFile);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormFXTrigger";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FX Trigger";
            this.groupBoxType.ResumeLayout(false);
            this.groupBoxCompare.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
