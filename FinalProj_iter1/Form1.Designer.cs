namespace Decryptor
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ipLabel = new System.Windows.Forms.Label();
            this.ipBox = new System.Windows.Forms.TextBox();
            this.portLabel = new System.Windows.Forms.Label();
            this.portBox = new System.Windows.Forms.TextBox();
            this.version1Radio = new System.Windows.Forms.RadioButton();
            this.version2Radio = new System.Windows.Forms.RadioButton();
            this.startButton = new System.Windows.Forms.Button();
            this.stopButton = new System.Windows.Forms.Button();
            toDisplay = new System.Windows.Forms.Label();
            UGotMsg = new System.Windows.Forms.CheckBox();
            MsgDec = new System.Windows.Forms.CheckBox();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.problemsTree = new System.Windows.Forms.TreeView();
            this.viewBox = new System.Windows.Forms.RichTextBox();
            this.allKeysButton = new System.Windows.Forms.Button();
            this.problemLabel = new System.Windows.Forms.Label();
            this.problemNumber = new System.Windows.Forms.NumericUpDown();
            this.keyLabel = new System.Windows.Forms.Label();
            this.keyBox = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.problemNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // ipLabel
            // 
            this.ipLabel.AutoSize = true;
            this.ipLabel.Location = new System.Drawing.Point(12, 15);
            this.ipLabel.Name = "ipLabel";
            this.ipLabel.Text = "IP:";
            // 
            // ipBox
            // 
            this.ipBox.Location = new System.Drawing.Point(40, 12);
            this.ipBox.Name = "ipBox";
            this.ipBox.Size = new System.Drawing.Size(110, 20);
            this.ipBox.Text = "127.0.0.1";
            // 
            // portLabel
            // 
            this.portLabel.AutoSize = true;
            this.portLabel.Location = new System.Drawing.Point(160, 15);
            this.portLabel.Name = "portLabel";
            this.portLabel.Text = "Port:";
            // 
            // portBox
            // 
            this.portBox.Location = new System.Drawing.Point(200, 12);
            this.portBox.Name = "portBox";
            this.portBox.Size = new System.Drawing.Size(60, 20);
            this.portBox.Text = "5000";
            // 
            // version1Radio
            // 
            this.version1Radio.AutoSize = true;
            this.version1Radio.Checked = true;
            this.version1Radio.Location = new System.Drawing.Point(275, 13);
            this.version1Radio.Name = "version1Radio";
            this.version1Radio.Text = "version 1 (symmetric)";
            // 
            // version2Radio
            // 
            this.version2Radio.AutoSize = true;
            this.version2Radio.Location = new System.Drawing.Point(435, 13);
            this.version2Radio.Name = "version2Radio";
            this.version2Radio.Text = "version 2 (asymmetric)";
            // 
            // startButton
            // 
            this.startButton.Location = new System.Drawing.Point(620, 10);
            this.startButton.Name = "startButton";
            this.startButton.Size = new System.Drawing.Size(80, 23);
            this.startButton.Text = "Start";
            this.startButton.Click += new System.EventHandler(this.startButton_Click);
            // 
            // stopButton
            // 
            this.stopButton.Location = new System.Drawing.Point(710, 10);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(80, 23);
            this.stopButton.Text = "Stop";
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            // 
            // toDisplay
            // 
            toDisplay.Location = new System.Drawing.Point(12, 48);
            toDisplay.Name = "toDisplay";
            toDisplay.Size = new System.Drawing.Size(420, 20);
            toDisplay.Text = "Solve Nothing ...";
            // 
            // UGotMsg
            // 
            UGotMsg.AutoSize = true;
            UGotMsg.Location = new System.Drawing.Point(440, 46);
            UGotMsg.Name = "UGotMsg";
            UGotMsg.Text = "Got message";
            UGotMsg.CheckedChanged += new System.EventHandler(this.UGotMsg_CheckedChanged);
            // 
            // MsgDec
            // 
            MsgDec.AutoSize = true;
            MsgDec.Location = new System.Drawing.Point(540, 46);
            MsgDec.Name = "MsgDec";
            MsgDec.Text = "Message decrypted";
            MsgDec.CheckedChanged += new System.EventHandler(this.MsgDec_CheckedChanged);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(680, 45);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(110, 20);
            this.progressBar.Step = 10;
            // 
            // problemsTree
            // 
            this.problemsTree.HideSelection = false;
            this.problemsTree.Location = new System.Drawing.Point(12, 75);
            this.problemsTree.Name = "problemsTree";
            this.problemsTree.Size = new System.Drawing.Size(250, 400);
            this.problemsTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.problemsTree_AfterSelect);
            // 
            // viewBox
            // 
            this.viewBox.Location = new System.Drawing.Point(275, 75);
            this.viewBox.Name = "viewBox";
            this.viewBox.ReadOnly = true;
            this.viewBox.Size = new System.Drawing.Size(515, 400);
            this.viewBox.Text = "";
            // 
            // allKeysButton
            // 
            this.allKeysButton.Location = new System.Drawing.Point(12, 488);
            this.allKeysButton.Name = "allKeysButton";
            this.allKeysButton.Size = new System.Drawing.Size(90, 23);
            this.allKeysButton.Text = "All keys";
            this.allKeysButton.Click += new System.EventHandler(this.allKeysButton_Click);
            // 
            // problemLabel
            // 
            this.problemLabel.AutoSize = true;
            this.problemLabel.Location = new System.Drawing.Point(115, 492);
            this.problemLabel.Name = "problemLabel";
            this.problemLabel.Text = "Problem:";
            // 
            // problemNumber
            // 
            this.problemNumber.Location = new System.Drawing.Point(170, 489);
            this.problemNumber.Maximum = new decimal(new int[] { 0, 0, 0, 0 });
            this.problemNumber.Name = "problemNumber";
            this.problemNumber.Size = new System.Drawing.Size(60, 20);
            this.problemNumber.ValueChanged += new System.EventHandler(this.problemNumber_ValueChanged);
            // 
            // keyLabel
            // 
            this.keyLabel.AutoSize = true;
            this.keyLabel.Location = new System.Drawing.Point(245, 492);
            this.keyLabel.Name = "keyLabel";
            this.keyLabel.Text = "Key of the problem before:";
            // 
            // keyBox
            // 
            this.keyBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.keyBox.Location = new System.Drawing.Point(395, 489);
            this.keyBox.Name = "keyBox";
            this.keyBox.Size = new System.Drawing.Size(395, 21);
            this.keyBox.SelectedIndexChanged += new System.EventHandler(this.keyBox_SelectedIndexChanged);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(802, 523);
            this.Controls.Add(this.ipLabel);
            this.Controls.Add(this.ipBox);
            this.Controls.Add(this.portLabel);
            this.Controls.Add(this.portBox);
            this.Controls.Add(this.version1Radio);
            this.Controls.Add(this.version2Radio);
            this.Controls.Add(this.startButton);
            this.Controls.Add(this.stopButton);
            this.Controls.Add(toDisplay);
            this.Controls.Add(UGotMsg);
            this.Controls.Add(MsgDec);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.problemsTree);
            this.Controls.Add(this.viewBox);
            this.Controls.Add(this.allKeysButton);
            this.Controls.Add(this.problemLabel);
            this.Controls.Add(this.problemNumber);
            this.Controls.Add(this.keyLabel);
            this.Controls.Add(this.keyBox);
            this.Name = "Form1";
            this.Text = "Decryptor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.problemNumber)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label ipLabel;
        private System.Windows.Forms.TextBox ipBox;
        private System.Windows.Forms.Label portLabel;
        private System.Windows.Forms.TextBox portBox;
        private System.Windows.Forms.RadioButton version1Radio;
        private System.Windows.Forms.RadioButton version2Radio;
        private System.Windows.Forms.Button startButton;
        private System.Windows.Forms.Button stopButton;
        public static System.Windows.Forms.Label toDisplay;
        public static System.Windows.Forms.CheckBox UGotMsg;
        public static System.Windows.Forms.CheckBox MsgDec;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.TreeView problemsTree;
        private System.Windows.Forms.RichTextBox viewBox;
        private System.Windows.Forms.Button allKeysButton;
        private System.Windows.Forms.Label problemLabel;
        private System.Windows.Forms.NumericUpDown problemNumber;
        private System.Windows.Forms.Label keyLabel;
        private System.Windows.Forms.ComboBox keyBox;
    }
}
