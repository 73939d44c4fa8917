using System.ComponentModel;
using System.Windows.Forms;
using GrabMeViewer.Properties;

namespace GrabMeViewer
{
    partial class GrabMeButton
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GrabMeButton));
            this.PlayingStatus = new Label();
            this.TrackEnd = new Label();
            this.TrackStart = new Label();
            this.btnPlay = new Button();
            this.btnStop = new Button();
            this.btnPause = new Button();
            this.btnForward = new Button();
            this.btnBackward = new Button();
            this.TrackBar = new TrackBar();
            this.BtnTimer = new Timer(this.components);
            this.MovTimer = new Timer(this.components);
            this.grnPoint = new PictureBox();
            this.BtnToolTip = new ToolTip(this.components);
            this.chkRepeat = new CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.TrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grnPoint)).BeginInit();
            this.SuspendLayout();
            // 
            // PlayingStatus
            // 
            this.PlayingStatus.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.PlayingStatus.BackColor = System.Drawing.SystemColors.Control;
            this.PlayingStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PlayingStatus.ForeColor = System.Drawing.Color.DarkSlateGray;
            this.PlayingStatus.Location = new System.Drawing.Point(303, 31);
            this.PlayingStatus.Name = "PlayingStatus";
            this.PlayingStatus.Size = new System.Drawing.Size(397, 16);
            this.PlayingStatus.TabIndex = 41;
            this.PlayingStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.PlayingStatus.MouseDown += new MouseEventHandler(this.PlayingStatus_MouseDown);
            this.PlayingStatus.MouseMove += new MouseEventHandler(this.PlayingStatus_MouseMove);
            this.PlayingStatus.MouseUp += new MouseEventHandler(this.PlayingStatus_MouseUp);
            // 
            // TrackEnd
            // 
            this.TrackEnd.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.TrackEnd.BackColor = System.Drawing.SystemColors.Control;
            this.TrackEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TrackEnd.ForeColor = System.Drawing.Color.DarkSlateGray;
            this.TrackEnd.Location = new System.Drawing.Point(706, 34);
            this.TrackEnd.Name = "TrackEnd";
            this.TrackEnd.Size = new System.Drawing.Size(55, 15);
            this.TrackEnd.TabIndex = 40;
            this.TrackEnd.Text = "00:00:00";
            this.TrackEnd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.TrackEnd.MouseDown += new MouseEventHandler(this.TrackEnd_MouseDown);
            this.TrackEnd.MouseMove += new MouseEventHandler(this.TrackEnd_MouseMove);
            this.TrackEnd.MouseUp += new MouseEventHandler(this.TrackEnd_MouseUp);
            // 
            // TrackStart
            // 
            this.TrackStart.BackColor = System.Drawing.SystemColors.Control;
            this.TrackStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TrackStart.ForeColor = System.Drawing.Color.DarkSlateGray;
            this.TrackStart.Location = new System.Drawing.Point(288, 34);
            this.TrackStart.Name = "TrackStart";
            this.TrackStart.Size = new System.Drawing.Size(55, 15);
            this.TrackStart.TabIndex = 39;
            this.TrackStart.Text = "00:00:00";
            this.TrackStart.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.TrackStart.MouseDown += new MouseEventHandler(this.TrackStart_MouseDown);
            this.TrackStart.MouseMove += new MouseEventHandler(this.TrackStart_MouseMove);
            this.TrackStart.MouseUp += new MouseEventHandler(this.TrackStart_MouseUp);
            // 
            // btnPlay
            // 
            this.btnPlay.BackColor = System.Drawing.Color.Transparent;
            this.btnPlay.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnPlay.FlatAppearance.CheckedBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnPlay.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gainsboro;
            this.btnPlay.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.btnPlay.FlatStyle = FlatStyle.Flat;
            this.btnPlay.Image = ((System.Drawing.Image)(resources.GetObject("btnPlay.Image")));
            this.btnPlay.Location = new System.Drawing.Point(51, 4);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(40, 40);
            this.btnPlay.TabIndex = 1;
            this.btnPlay.UseVisualStyleBackColor = false;
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // btnStop
            // 
            this.btnStop.BackColor = System.Drawing.Color.Transparent;
            this.btnStop.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnStop.FlatAppearance.CheckedBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnStop.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gainsboro;
            this.btnStop.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.btnStop.FlatStyle = FlatStyle.Flat;
            this.btnStop.Image = ((System.Drawing.Image)(resources.GetObject("btnStop.Image")));
            this.btnStop.Location = new System.Drawing.Point(143, 4);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(40, 40);
            this.btnStop.TabIndex = 3;
            this.btnStop.UseVisualStyleBackColor = false;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            this.btnStop.MouseDown += new MouseEventHandler(this.btnStop_MouseDown);
            this.btnStop.MouseUp += new MouseEventHandler(this.btnStop_MouseUp);
            // 
            // btnPause
            // 
            this.btnPause.BackColor = System.Drawing.Color.Transparent;
            this.btnPause.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnPause.FlatAppearance.CheckedBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnPause.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gainsboro;
            this.btnPause.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.btnPause.FlatStyle = FlatStyle.Flat;
            this.btnPause.Image = ((System.Drawing.Image)(resources.GetObject("btnPause.Image")));
            this.btnPause.Location = new System.Drawing.Point(97, 4);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new System.Drawing.Size(40, 40);
            this.btnPause.TabIndex = 2;
            this.btnPause.UseVisualStyleBackColor = false;
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // btnForward
            // 
            this.btnForward.BackColor = System.Drawing.Color.Transparent;
            this.btnForward.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnForward.FlatAppearance.CheckedBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnForward.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gainsboro;
            this.btnForward.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.btnForward.FlatStyle = FlatStyle.Flat;
            this.btnForward.Image = ((System.Drawing.Image)(resources.GetObject("btnForward.Image")));
            this.btnForward.Location = new System.Drawing.Point(189, 4);
            this.btnForward.Name = "btnForward";
            this.btnForward.Size = new System.Drawing.Size(40, 40);
            this.btnForward.TabIndex = 5;
            this.btnForward.UseVisualStyleBackColor = false;
            this.btnForward.Click += new System.EventHandler(this.btnForward_Click);
            this.btnForward.MouseDown += new MouseEventHandler(this.btnForward_MouseDown);
            this.btnForward.MouseUp += new MouseEventHandler(this.btnForward_MouseUp);
            // 
            // btnBackward
            // 
            this.btnBackward.BackColor = System.Drawing.Color.Transparent;
            this.btnBackward.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnBackward.FlatAppearance.CheckedBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnBackward.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gainsboro;
            this.btnBackward.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.btnBackward.FlatStyle = FlatStyle.Flat;
            this.btnBackward.Image = ((System.Drawing.Image)(resources.GetObject("btnBackward.Image")));
            this.btnBackward.Location = new System.Drawing.Point(5, 4);
            this.btnBackward.Name = "btnBackward";
            this.btnBackward.Size = new System.Drawing.Size(40, 40);
            this.btnBackward.TabIndex = 4;
            this.btnBackward.UseVisualStyleBackColor = false;
            this.btnBackward.Click += new System.EventHandler(this.btnBackward_Click);
            this.btnBackward.MouseDown += new MouseEventHandler(this.btnBackward_MouseDown);
            this.btnBackward.MouseUp += new MouseEventHandler(this.btnBackward_MouseUp);
            // 
            // TrackBar
            // 
            this.TrackBar.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.TrackBar.BackColor = System.Drawing.SystemColors.Control;
            this.TrackBar.Location = new System.Drawing.Point(284, 5);
            this.TrackBar.Margin = new Padding(1);
            this.TrackBar.Name = "TrackBar";
            this.TrackBar.Size = new System.Drawing.Size(482, 45);
            this.TrackBar.TabIndex = 32;
            this.TrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.TrackBar.Scroll += new System.EventHandler(this.TrackBar_Scroll);
            this.TrackBar.KeyDown += new KeyEventHandler(this.TrackBar_KeyDown);
            this.TrackBar.MouseDown += new MouseEventHandler(this.TrackBar_MouseDown);
            this.TrackBar.MouseUp += new MouseEventHandler(this.TrackBar_MouseUp);
            // 
            // BtnTimer
            // 
            this.BtnTimer.Interval = 500;
            this.BtnTimer.Tick += new System.EventHandler(this.BtnTimer_Tick);
            // 
            // MovTimer
            // 
            this.MovTimer.Interval = 1000;
            this.MovTimer.Tick += new System.EventHandler(this.MovTimer_Tick);
            // 
            // grnPoint
            // 
            this.grnPoint.BackColor = System.Drawing.Color.Transparent;
            this.grnPoint.ErrorImage = null;
            this.grnPoint.Image = ((System.Drawing.Image)(resources.GetObject("grnPoint.Image")));
            this.grnPoint.InitialImage = null;
            this.grnPoint.Location = new System.Drawing.Point(232, 32);
            this.grnPoint.Margin = new Padding(0);
            this.grnPoint.Name = "grnPoint";
            this.grnPoint.Size = new System.Drawing.Size(5, 5);
            this.grnPoint.SizeMode = PictureBoxSizeMode.CenterImage;
            this.grnPoint.TabIndex = 42;
            this.grnPoint.TabStop = false;
            this.grnPoint.Visible = false;
            // 
            // BtnToolTip
            // 
            this.BtnToolTip.AutoPopDelay = 5000;
            this.BtnToolTip.InitialDelay = 100;
            this.BtnToolTip.ReshowDelay = 100;
            this.BtnToolTip.ShowAlways = true;
            // 
            // chkRepeat
            // 
            this.chkRepeat.Appearance = Appearance.Button;
            this.chkRepeat.AutoSize = true;
            this.chkRepeat.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.chkRepeat.Image = ((System.Drawing.Image)(resources.GetObject("chkRepeat.Image")));
            this.chkRepeat.Location = new System.Drawing.Point(235, 4);
            this.chkRepeat.Name = "chkRepeat";
            this.chkRepeat.Size = new System.Drawing.Size(41, 41);
            this.chkRepeat.TabIndex = 43;
            this.chkRepeat.UseVisualStyleBackColor = true;
            // 
            // GrabMeButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(768, 60);
            this.ControlBox = false;
            this.Controls.Add(this.chkRepeat);
            this.Controls.Add(this.TrackStart);
            this.Controls.Add(this.PlayingStatus);
            this.Controls.Add(this.grnPoint);
            this.Controls.Add(this.TrackEnd);
            this.Controls.Add(this.btnPlay);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnPause);
            this.Controls.Add(this.btnForward);
            this.Controls.Add(this.btnBackward);
            this.Controls.Add(this.TrackBar);
            this.Font = new System.Drawing.Font("Times New Roman", 9F);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(0, 49);
            this.Name = "GrabMeButton";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "GrabMeButton";
            this.FormClosing += new FormClosingEventHandler(this.GrabButton_FormClosing);
            this.MouseDown += new MouseEventHandler(this.GrabButton_MouseDown);
            this.MouseMove += new MouseEventHandler(this.GrabButton_MouseMove);
            this.MouseUp += new MouseEventHandler(this.GrabButton_MouseUp);
            this.Resize += new System.EventHandler(this.GrabButton_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.TrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grnPoint)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}

        #endregion
	}
}
