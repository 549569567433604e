namespace sugoi_servman {
    partial class MainForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(sugoi_servman.MainForm));
            this.labelPort = new System.Windows.Forms.Label();
            this.btnStartServer = new System.Windows.Forms.Button();
            this.useGPU = new System.Windows.Forms.CheckBox();
            this.logWindow = new System.Windows.Forms.RichTextBox();
            this.btnStopServer = new System.Windows.Forms.Button();
            this.checkStatus = new System.Windows.Forms.Button();
            this.fldPort = new System.Windows.Forms.NumericUpDown();
            this.labelLog = new System.Windows.Forms.Label();
            this.isHidden = new System.Windows.Forms.CheckBox();
            this.startServiceOnAppOpen = new System.Windows.Forms.CheckBox();
            this.labelHost = new System.Windows.Forms.Label();
            this.btnSaveConfig = new System.Windows.Forms.Button();
            this.labelConnectStatus = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.startServerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopServerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.exitAppsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fldHost = new System.Windows.Forms.MaskedTextBox();
            this.menuStripBottom = new System.Windows.Forms.StatusStrip();
            this.copyrightLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.homepageUrl = new System.Windows.Forms.ToolStripStatusLabel();
            this.btnOpenUrl = new System.Windows.Forms.Button();
            this.labelModel = new System.Windows.Forms.Label();
            this.fldModel = new System.Windows.Forms.ComboBox();
            this.runAsService = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.fldPort)).BeginInit();
            this.contextMenu.SuspendLayout();
            this.menuStripBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new System.Drawing.Point(11, 80);
            this.labelPort.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(40, 18);
            this.labelPort.TabIndex = 0;
            this.labelPort.Text = "Port";
            this.labelPort.Click += new System.EventHandler(this.labelPort_Click);
            // 
            // btnStartServer
            // 
            this.btnStartServer.Location = new System.Drawing.Point(15, 412);
            this.btnStartServer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnStartServer.Name = "btnStartServer";
            this.btnStartServer.Size = new System.Drawing.Size(260, 79);
            this.btnStartServer.TabIndex = 1;
            this.btnStartServer.Text = "S&tart server";
            this.btnStartServer.UseVisualStyleBackColor = true;
            this.btnStartServer.Click += new System.EventHandler(this.startServer_Click);
            // 
            // useGPU
            // 
            this.useGPU.AutoSize = true;
            this.useGPU.Location = new System.Drawing.Point(375, 179);
            this.useGPU.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.useGPU.Name = "useGPU";
            this.useGPU.Size = new System.Drawing.Size(103, 22);
            this.useGPU.TabIndex = 2;
            this.useGPU.Text = "Use &GPU";
            this.useGPU.UseVisualStyleBackColor = true;
            this.useGPU.CheckedChanged += new System.EventHandler(this.useGPU_CheckedChanged);
            // 
            // logWindow
            // 
            this.logWindow.Location = new System.Drawing.Point(15, 277);
            this.logWindow.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.logWindow.Name = "logWindow";
            this.logWindow.ReadOnly = true;
            this.logWindow.Size = new System.Drawing.Size(568, 128);
            this.logWindow.TabIndex = 3;
            this.logWindow.Text = "";
            this.logWindow.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.logWindow_LinkClicked);
            // 
            // btnStopServer
            // 
            this.btnStopServer.Location = new System.Drawing.Point(304, 412);
            this.btnStopServer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnStopServer.Name = "btnStopServer";
            this.btnStopServer.Size = new System.Drawing.Size(139, 38);
            this.btnStopServer.TabIndex = 4;
            this.btnStopServer.Text = "St&op Server";
            this.btnStopServer.UseVisualStyleBackColor = true;
            this.btnStopServer.Click += new System.EventHandler(this.stopServer_Click);
            // 
            // checkStatus
            // 
            this.checkStatus.Location = new System.Drawing.Point(304, 457);
            this.checkStatus.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.checkStatus.Name = "checkStatus";
            this.checkStatus.Size = new System.Drawing.Size(139, 34);
            this.checkStatus.TabIndex = 5;
            this.checkStatus.Text = "&Check Status";
            this.checkStatus.UseVisualStyleBackColor = true;
            this.checkStatus.Click += new System.EventHandler(this.checkStatus_Click);
            // 
            // fldPort
            // 
            this.fldPort.Location = new System.Drawing.Point(96, 78);
            this.fldPort.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.fldPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.fldPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.fldPort.Name = "fldPort";
            this.fldPort.Size = new System.Drawing.Size(258, 25);
            this.fldPort.TabIndex = 6;
            this.fldPort.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelLog
            // 
            this.labelLog.AutoSize = true;
            this.labelLog.Location = new System.Drawing.Point(15, 254);
            this.labelLog.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLog.Name = "labelLog";
            this.labelLog.Size = new System.Drawing.Size(44, 18);
            this.labelLog.TabIndex = 7;
            this.labelLog.Text = "Log :";
            // 
            // isHidden
            // 
            this.isHidden.AutoSize = true;
            this.isHidden.Location = new System.Drawing.Point(375, 209);
            this.isHidden.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.isHidden.Name = "isHidden";
            this.isHidden.Size = new System.Drawing.Size(194, 22);
            this.isHidden.TabIndex = 8;
            this.isHidden.Text = "&Hide Console Window";
            this.isHidden.UseVisualStyleBackColor = true;
            this.isHidden.CheckedChanged += new System.EventHandler(this.isHidden_CheckedChanged);
            // 
            // startServiceOnAppOpen
            // 
            this.startServiceOnAppOpen.AutoSize = true;
            this.startServiceOnAppOpen.Location = new System.Drawing.Point(15, 209);
            this.startServiceOnAppOpen.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.startServiceOnAppOpen.Name = "startServiceOnAppOpen";
            this.startServiceOnAppOpen.Size = new System.Drawing.Size(280, 22);
            this.startServiceOnAppOpen.TabIndex = 10;
            this.startServiceOnAppOpen.Text = "St&art service on application start";
            this.startServiceOnAppOpen.UseVisualStyleBackColor = true;
            this.startServiceOnAppOpen.CheckedChanged += new System.EventHandler(this.startServiceOnAppOpen_CheckedChanged);
            // 
            // labelHost
            // 
            this.labelHost.AutoSize = true;
            this.labelHost.Location = new System.Drawing.Point(11, 30);
            this.labelHost.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelHost.Name = "labelHost";
            this.labelHost.Size = new System.Drawing.Size(43, 18);
            this.labelHost.TabIndex = 11;
            this.labelHost.Text = "Host";
            // 
            // btnSaveConfig
            // 
            this.btnSaveConfig.Location = new System.Drawing.Point(375, 27);
            this.btnSaveConfig.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSaveConfig.Name = "btnSaveConfig";
            this.btnSaveConfig.Size = new System.Drawing.Size(94, 75);
            this.btnSaveConfig.TabIndex = 13;
            this.btnSaveConfig.Text = "&Save Config";
            this.btnSaveConfig.UseVisualStyleBackColor = true;
            this.btnSaveConfig.Click += new System.EventHandler(this.btnSaveConfig_Click);
            // 
            // labelConnectStatus
            // 
            this.labelConnectStatus.AutoSize = true;
            this.labelConnectStatus.Location = new System.Drawing.Point(469, 465);
            this.labelConnectStatus.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelConnectStatus.Name = "labelConnectStatus";
            this.labelConnectStatus.Size = new System.Drawing.Size(110, 18);
            this.labelConnectStatus.TabIndex = 14;
            this.labelConnectStatus.Text = "Disconnected";
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(469, 442);
            this.labelStatus.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(61, 18);
            this.labelStatus.TabIndex = 15;
            this.labelStatus.Text = "Status:";
            // 
            // notifyIcon
            // 
            this.notifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notifyIcon.BalloonTipText = "Yojet is on the systray";
            this.notifyIcon.BalloonTipTitle = "YOJET";
            this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
            this.notifyIcon.Text = "YOJET Server Manager";
            this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseClick);
            // 
            // contextMenu
            // 
            this.contextMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startServerToolStripMenuItem,
            this.stopServerToolStripMenuItem,
            this.contextMenuSeparator,
            this.exitAppsToolStripMenuItem});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new System.Drawing.Size(174, 106);
            this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
            this.contextMenu.MouseEnter += new System.EventHandler(this.contextMenu_MouseEnter);
            this.contextMenu.MouseLeave += new System.EventHandler(this.contextMenu_MouseLeave);
            // 
            // startServerToolStripMenuItem
            // 
            this.startServerToolStripMenuItem.Name = "startServerToolStripMenuItem";
            this.startServerToolStripMenuItem.Size = new System.Drawing.Size(173, 32);
            this.startServerToolStripMenuItem.Text = "Start server";
            this.startServerToolStripMenuItem.Click += new System.EventHandler(this.startServerToolStripMenuItem_Click);
            // 
            // stopServerToolStripMenuItem
            // 
            this.stopServerToolStripMenuItem.Name = "stopServerToolStripMenuItem";
            this.stopServerToolStripMenuItem.Size = new System.Drawing.Size(173, 32);
            this.stopServerToolStripMenuItem.Text = "Stop server";
            this.stopServerToolStripMenuItem.Click += new System.EventHandler(this.stopServerToolStripMenuItem_Click);
            // 
            // contextMenuSeparator
            // 
            this.contextMenuSeparator.Name = "contextMenuSeparator";
            this.contextMenuSeparator.Size = new System.Drawing.Size(170, 6);
            // 
            // exitAppsToolStripMenuItem
            // 
            this.exitAppsToolStripMenuItem.Name = "exitAppsToolStripMenuItem";
            this.exitAppsToolStripMenuItem.Size = new System.Drawing.Size(173, 32);
            this.exitAppsToolStripMenuItem.Text = "Exit apps";
            this.exitAppsToolStripMenuItem.Click += new System.EventHandler(this.exitAppsToolStripMenuItem_Click);
            // 
            // fldHost
            // 
            this.fldHost.Location = new System.Drawing.Point(96, 27);
            this.fldHost.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.fldHost.Name = "fldHost";
            this.fldHost.ResetOnSpace = false;
            this.fldHost.Size = new System.Drawing.Size(256, 25);
            this.fldHost.TabIndex = 16;
            // 
            // menuStripBottom
            // 
            this.menuStripBottom.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStripBottom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyrightLabel,
            this.homepageUrl});
            this.menuStripBottom.Location = new System.Drawing.Point(0, 500);
            this.menuStripBottom.Name = "menuStripBottom";
            this.menuStripBottom.Padding = new System.Windows.Forms.Padding(1, 0, 18, 0);
            this.menuStripBottom.Size = new System.Drawing.Size(600, 32);
            this.menuStripBottom.SizingGrip = false;
            this.menuStripBottom.TabIndex = 17;
            this.menuStripBottom.Text = "statusStrip1";
            // 
            // copyrightLabel
            // 
            this.copyrightLabel.IsLink = true;
            this.copyrightLabel.LinkColor = System.Drawing.Color.Black;
            this.copyrightLabel.Name = "copyrightLabel";
            this.copyrightLabel.Size = new System.Drawing.Size(201, 25);
            this.copyrightLabel.Text = "©2022 By. Solsanex";
            this.copyrightLabel.ToolTipText = "Click to view the information of this app";
            this.copyrightLabel.Click += new System.EventHandler(this.copyrightLabel_Click);
            // 
            // homepageUrl
            // 
            this.homepageUrl.IsLink = true;
            this.homepageUrl.Name = "homepageUrl";
            this.homepageUrl.Size = new System.Drawing.Size(198, 25);
            this.homepageUrl.Text = "https://solsanex.example";
            this.homepageUrl.Click += new System.EventHandler(this.homepageUrl_Click);
            // 
            // btnOpenUrl
            // 
            this.btnOpenUrl.Location = new System.Drawing.Point(490, 27);
            this.btnOpenUrl.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOpenUrl.Name = "btnOpenUrl";
            this.btnOpenUrl.Size = new System.Drawing.Size(94, 75);
            this.btnOpenUrl.TabIndex = 18;
            this.btnOpenUrl.Text = "Open Url";
            this.btnOpenUrl.UseVisualStyleBackColor = true;
            this.btnOpenUrl.Click += new System.EventHandler(this.btnOpenUrl_Click);
            // 
            // labelModel
            // 
            this.labelModel.AutoSize = true;
            this.labelModel.Location = new System.Drawing.Point(11, 128);
            this.labelModel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelModel.Name = "labelModel";
            this.labelModel.Size = new System.Drawing.Size(52, 18);
            this.labelModel.TabIndex = 19;
            this.labelModel.Text = "Model";
            // 
            // fldModel
            // 
            this.fldModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fldModel.FormattingEnabled = true;
            this.fldModel.Items.AddRange(new object[] {
            "Sugoi Fairseq model ver. 3.3 by. Hanamura"});
            this.fldModel.Location = new System.Drawing.Point(96, 125);
            this.fldModel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.fldModel.Name = "fldModel";
            this.fldModel.Size = new System.Drawing.Size(486, 26);
            this.fldModel.TabIndex = 20;
            this.fldModel.SelectedIndexChanged += new System.EventHandler(this.fldModel_SelectedIndexChanged);
            // 
            // runAsService
            // 
            this.runAsService.AutoSize = true;
            this.runAsService.Location = new System.Drawing.Point(15, 179);
            this.runAsService.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.runAsService.Name = "runAsService";
            this.runAsService.Size = new System.Drawing.Size(158, 22);
            this.runAsService.TabIndex = 21;
            this.runAsService.Text = "&Run as a service";
            this.runAsService.UseVisualStyleBackColor = true;
            this.runAsService.CheckedChanged += new System.EventHandler(this.runAsService_CheckedChanged);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(600, 532);
            this.Controls.Add(this.runAsService);
            this.Controls.Add(this.fldModel);
            this.Controls.Add(this.labelModel);
            this.Controls.Add(this.btnOpenUrl);
            this.Controls.Add(this.menuStripBottom);
            this.Controls.Add(this.fldHost);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelConnectStatus);
            this.Controls.Add(this.btnSaveConfig);
            this.Controls.Add(this.labelHost);
            this.Controls.Add(this.startServiceOnAppOpen);
            this.Controls.Add(this.isHidden);
            this.Controls.Add(this.labelLog);
            this.Controls.Add(this.fldPort);
            this.Controls.Add(this.checkStatus);
            this.Controls.Add(this.btnStopServer);
            this.Controls.Add(this.logWindow);
            this.Controls.Add(this.useGPU);
            this.Controls.Add(this.btnStartServer);
            this.Controls.Add(this.labelPort);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "YOJET Server manager";
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.fldPort)).EndInit();
            this.contextMenu.ResumeLayout(false);
            this.menuStripBottom.ResumeLayout(false);
            this.menuStripBottom.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.Button btnStartServer;
        private System.Windows.Forms.CheckBox useGPU;
        private System.Windows.Forms.RichTextBox logWindow;
        private System.Windows.Forms.Button btnStopServer;
        private System.Windows.Forms.Button checkStatus;
        private System.Windows.Forms.NumericUpDown fldPort;
        private System.Windows.Forms.Label labelLog;
        private System.Windows.Forms.CheckBox isHidden;
        private System.Windows.Forms.CheckBox startServiceOnAppOpen;
        private System.Windows.Forms.Label labelHost;
        private System.Windows.Forms.Button btnSaveConfig;
        private System.Windows.Forms.Label labelConnectStatus;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.NotifyIcon notifyIcon;

        private System.Diagnostics.Process pProcess = new System.Diagnostics.Process();

        private string pythonPath = "Python/python.exe";
        private string configFile = "config.json";
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem startServerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopServerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitAppsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator contextMenuSeparator;

        private bool sysTrayContextMenuMouseEnter;
        private System.Windows.Forms.MaskedTextBox fldHost;
        private System.Windows.Forms.StatusStrip menuStripBottom;
        private System.Windows.Forms.ToolStripStatusLabel copyrightLabel;
        private System.Windows.Forms.ToolStripStatusLabel homepageUrl;
        private System.Windows.Forms.Button btnOpenUrl;
        private System.Windows.Forms.Label labelModel;
        private System.Windows.Forms.ComboBox fldModel;
        private System.Windows.Forms.CheckBox runAsService;
        private string serviceToolPath = "service/nssm.exe";
        private bool disableEvts = false;

        private string defaultModel = "sugoi-fairseq-levi";

        public JsonConfig thisConfig;

        public static System.Collections.Generic.Dictionary<string, string> modelDb;
        public static System.Collections.Generic.Dictionary<string, string> modelUrl;
    }
}
