namespace GrabMeViewer
{
    partial class GrabMeViewer
    {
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
            this.components = new System.ComponentModel.Container();
            this.pnlTitlebar = new System.Windows.Forms.Panel();
            this.lblTitlebar = new System.Windows.Forms.Label();
            this.chkTopMost = new System.Windows.Forms.CheckBox();
            this.btnMinimize = new System.Windows.Forms.Button();
            this.btnCloseMain = new System.Windows.Forms.Button();
            this.btnFileOpen = new System.Windows.Forms.Button();
            this.btnText = new System.Windows.Forms.Button();
            this.btnYear = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnURL = new System.Windows.Forms.Button();
            this.btnMagnet = new System.Windows.Forms.Button();
            this.imgVertical = new System.Windows.Forms.PictureBox();
            this.imgHorizontal = new System.Windows.Forms.PictureBox();
            this.cmbPlayer = new System.Windows.Forms.ComboBox();
            this.chkCaption = new System.Windows.Forms.CheckBox();
            this.cmbViewerSize = new System.Windows.Forms.ComboBox();
            this.chkDualMode = new System.Windows.Forms.CheckBox();
            this.cmbMonitor = new System.Windows.Forms.ComboBox();
            this.updateProgressBar = new System.Windows.Forms.ProgressBar();
            this.grpContent = new System.Windows.Forms.GroupBox();
            this.contentList = new System.Windows.Forms.ListView();
            this.DropFilesHere = new System.Windows.Forms.PictureBox();
            this.picDragItem = new System.Windows.Forms.PictureBox();
            this.btnCheckAllItem = new System.Windows.Forms.Button();
            this.btnDeleteItem = new System.Windows.Forms.Button();
            this.btnCleanse = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.grpFile = new System.Windows.Forms.GroupBox();
            this.savedList = new System.Windows.Forms.ListView();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnReload = new System.Windows.Forms.Button();
            this.btnCheckAllFile = new System.Windows.Forms.Button();
            this.btnDeleteFile = new System.Windows.Forms.Button();
            this.chkPreview = new System.Windows.Forms.CheckBox();
            this.grpPreview = new System.Windows.Forms.Panel();
            this.lblPreview = new System.Windows.Forms.Label();
            this.chkDisplaySelectedItem = new System.Windows.Forms.CheckBox();
            this.btnClosePreview = new System.Windows.Forms.Button();
            this.previewList = new System.Windows.Forms.ListView();
            this.btnLoad = new System.Windows.Forms.Button();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.BtnToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.commonImage = new System.Windows.Forms.ImageList(this.components);
            this.pnlTitlebar.SuspendLayout();
            this.grpContent.SuspendLayout();
            this.grpFile.SuspendLayout();
            this.grpPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgVertical)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgHorizontal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DropFilesHere)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDragItem)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTitlebar
            // 
            this.pnlTitlebar.BackColor = System.Drawing.Color.DarkSlateGray;
            this.pnlTitlebar.Controls.Add(this.lblTitlebar);
            this.pnlTitlebar.Controls.Add(this.chkTopMost);
            this.pnlTitlebar.Controls.Add(this.btnMinimize);
            this.pnlTitlebar.Controls.Add(this.btnCloseMain);
            this.pnlTitlebar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTitlebar.Location = new System.Drawing.Point(0, 0);
            this.pnlTitlebar.Name = "pnlTitlebar";
            this.pnlTitlebar.Size = new System.Drawing.Size(420, 30);
            this.pnlTitlebar.TabIndex = 0;
            this.pnlTitlebar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlTitlebar_MouseDown);
            this.pnlTitlebar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlTitlebar_MouseMove);
            this.pnlTitlebar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlTitlebar_MouseUp);
            this.pnlTitlebar.MouseHover += new System.EventHandler(this.pnlTitlebar_MouseHover);
            this.pnlTitlebar.MouseLeave += new System.EventHandler(this.pnlTitlebar_MouseLeave);
            // 
            // lblTitlebar
            // 
            this.lblTitlebar.AutoSize = true;
            this.lblTitlebar.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblTitlebar.ForeColor = System.Drawing.Color.White;
            this.lblTitlebar.Location = new System.Drawing.Point(8, 7);
            this.lblTitlebar.Name = "lblTitlebar";
            this.lblTitlebar.TabIndex = 0;
            this.lblTitlebar.Text = "GrabMe Viewer";
            this.lblTitlebar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlTitlebar_MouseDown);
            this.lblTitlebar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlTitlebar_MouseMove);
            this.lblTitlebar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlTitlebar_MouseUp);
            // 
            // chkTopMost
            // 
            this.chkTopMost.AutoSize = true;
            this.chkTopMost.Location = new System.Drawing.Point(236, 7);
            this.chkTopMost.Name = "chkTopMost";
            this.chkTopMost.TabIndex = 1;
            this.chkTopMost.Text = "Top most";
            this.chkTopMost.UseVisualStyleBackColor = true;
            this.chkTopMost.CheckedChanged += new System.EventHandler(this.chkTopMost_CheckedChanged);
            this.chkTopMost.ForeColor = System.Drawing.Color.White;
            // 
            // btnMinimize
            // 
            this.btnMinimize.Location = new System.Drawing.Point(346, 2);
            this.btnMinimize.Name = "btnMinimize";
            this.btnMinimize.Size = new System.Drawing.Size(34, 26);
            this.btnMinimize.TabIndex = 2;
            this.btnMinimize.Text = "_";
            this.btnMinimize.UseVisualStyleBackColor = true;
            this.btnMinimize.Click += new System.EventHandler(this.btnMinimize_Click);
            this.btnMinimize.ForeColor = System.Drawing.Color.White;
            this.btnMinimize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            // 
            // btnCloseMain
            // 
            this.btnCloseMain.Location = new System.Drawing.Point(382, 2);
            this.btnCloseMain.Name = "btnCloseMain";
            this.btnCloseMain.Size = new System.Drawing.Size(34, 26);
            this.btnCloseMain.TabIndex = 3;
            this.btnCloseMain.Text = "X";
            this.btnCloseMain.UseVisualStyleBackColor = true;
            this.btnCloseMain.Click += new System.EventHandler(this.btnCloseMain_Click);
            this.btnCloseMain.ForeColor = System.Drawing.Color.White;
            this.btnCloseMain.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            // 
            // btnFileOpen
            // 
            this.btnFileOpen.Location = new System.Drawing.Point(8, 36);
            this.btnFileOpen.Name = "btnFileOpen";
            this.btnFileOpen.Size = new System.Drawing.Size(62, 28);
            this.btnFileOpen.TabIndex = 4;
            this.btnFileOpen.Text = "Open";
            this.btnFileOpen.UseVisualStyleBackColor = true;
            this.btnFileOpen.Click += new System.EventHandler(this.btnFileOpen_Click);
            // 
            // btnText
            // 
            this.btnText.Location = new System.Drawing.Point(72, 36);
            this.btnText.Name = "btnText";
            this.btnText.Size = new System.Drawing.Size(62, 28);
            this.btnText.TabIndex = 5;
            this.btnText.Text = "Text";
            this.btnText.UseVisualStyleBackColor = true;
            this.btnText.Click += new System.EventHandler(this.btnText_Click);
            // 
            // btnYear
            // 
            this.btnYear.Location = new System.Drawing.Point(136, 36);
            this.btnYear.Name = "btnYear";
            this.btnYear.Size = new System.Drawing.Size(62, 28);
            this.btnYear.TabIndex = 6;
            this.btnYear.Text = "Year";
            this.btnYear.UseVisualStyleBackColor = true;
            this.btnYear.Click += new System.EventHandler(this.btnYear_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(200, 36);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(62, 28);
            this.btnUpdate.TabIndex = 7;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnURL
            // 
            this.btnURL.Location = new System.Drawing.Point(264, 36);
            this.btnURL.Name = "btnURL";
            this.btnURL.Size = new System.Drawing.Size(62, 28);
            this.btnURL.TabIndex = 8;
            this.btnURL.Text = "Web";
            this.btnURL.UseVisualStyleBackColor = true;
            this.btnURL.Click += new System.EventHandler(this.btnURL_Click);
            // 
            // btnMagnet
            // 
            this.btnMagnet.Location = new System.Drawing.Point(346, 36);
            this.btnMagnet.Name = "btnMagnet";
            this.btnMagnet.Size = new System.Drawing.Size(62, 28);
            this.btnMagnet.TabIndex = 9;
            this.btnMagnet.Text = "Magnet";
            this.btnMagnet.UseVisualStyleBackColor = true;
            this.btnMagnet.Click += new System.EventHandler(this.btnMagnet_Click);
            this.btnMagnet.VisibleChanged += new System.EventHandler(this.btnMagnet_VisibleChanged);
            // 
            // imgVertical
            // 
            this.imgVertical.BackColor = System.Drawing.Color.OrangeRed;
            this.imgVertical.TabStop = false;
            this.imgVertical.Visible = false;
            this.imgVertical.Location = new System.Drawing.Point(338, 42);
            this.imgVertical.Name = "imgVertical";
            this.imgVertical.Size = new System.Drawing.Size(6, 16);
            // 
            // imgHorizontal
            // 
            this.imgHorizontal.BackColor = System.Drawing.Color.OrangeRed;
            this.imgHorizontal.TabStop = false;
            this.imgHorizontal.Visible = false;
            this.imgHorizontal.Location = new System.Drawing.Point(369, 30);
            this.imgHorizontal.Name = "imgHorizontal";
            this.imgHorizontal.Size = new System.Drawing.Size(16, 6);
            // 
            // cmbPlayer
            // 
            this.cmbPlayer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPlayer.FormattingEnabled = true;
            this.cmbPlayer.Items.AddRange(new object[] {
            "VLC",
            "WMP"});
            this.cmbPlayer.Location = new System.Drawing.Point(8, 70);
            this.cmbPlayer.Name = "cmbPlayer";
            this.cmbPlayer.Size = new System.Drawing.Size(62, 23);
            this.cmbPlayer.TabIndex = 10;
            this.cmbPlayer.SelectedIndexChanged += new System.EventHandler(this.cmbPlayer_SelectedIndexChanged);
            // 
            // chkCaption
            // 
            this.chkCaption.AutoSize = true;
            this.chkCaption.Location = new System.Drawing.Point(74, 72);
            this.chkCaption.Name = "chkCaption";
            this.chkCaption.TabIndex = 11;
            this.chkCaption.Text = "Caption";
            this.chkCaption.UseVisualStyleBackColor = true;
            this.chkCaption.CheckedChanged += new System.EventHandler(this.chkCaption_CheckedChanged);
            // 
            // cmbViewerSize
            // 
            this.cmbViewerSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbViewerSize.FormattingEnabled = true;
            this.cmbViewerSize.Items.AddRange(new object[] {
            "50%",
            "100%",
            "150%",
            "200%"});
            this.cmbViewerSize.Location = new System.Drawing.Point(146, 70);
            this.cmbViewerSize.Name = "cmbViewerSize";
            this.cmbViewerSize.Size = new System.Drawing.Size(62, 23);
            this.cmbViewerSize.TabIndex = 12;
            this.cmbViewerSize.SelectedIndexChanged += new System.EventHandler(this.cmbViewerSize_SelectedIndexChanged);
            // 
            // chkDualMode
            // 
            this.chkDualMode.AutoSize = true;
            this.chkDualMode.Location = new System.Drawing.Point(214, 72);
            this.chkDualMode.Name = "chkDualMode";
            this.chkDualMode.TabIndex = 13;
            this.chkDualMode.Text = "Dual";
            this.chkDualMode.UseVisualStyleBackColor = true;
            this.chkDualMode.CheckedChanged += new System.EventHandler(this.chkDualMode_CheckedChanged);
            // 
            // cmbMonitor
            // 
            this.cmbMonitor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMonitor.DropDownWidth = 240;
            this.cmbMonitor.FormattingEnabled = true;
            this.cmbMonitor.Location = new System.Drawing.Point(270, 70);
            this.cmbMonitor.Name = "cmbMonitor";
            this.cmbMonitor.Size = new System.Drawing.Size(142, 23);
            this.cmbMonitor.TabIndex = 14;
            this.cmbMonitor.SelectedIndexChanged += new System.EventHandler(this.cmbMonitor_SelectedIndexChanged);
            // 
            // updateProgressBar
            // 
            this.updateProgressBar.Visible = false;
            this.updateProgressBar.Location = new System.Drawing.Point(8, 97);
            this.updateProgressBar.Name = "updateProgressBar";
            this.updateProgressBar.Size = new System.Drawing.Size(404, 6);
            this.updateProgressBar.TabIndex = 15;
            // 
            // grpContent
            // 
            this.grpContent.Controls.Add(this.txtMessage);
            this.grpContent.Controls.Add(this.picDragItem);
            this.grpContent.Controls.Add(this.DropFilesHere);
            this.grpContent.Controls.Add(this.contentList);
            this.grpContent.Controls.Add(this.btnCheckAllItem);
            this.grpContent.Controls.Add(this.btnDeleteItem);
            this.grpContent.Controls.Add(this.btnCleanse);
            this.grpContent.Controls.Add(this.progressBar);
            this.grpContent.Location = new System.Drawing.Point(8, 104);
            this.grpContent.Name = "grpContent";
            this.grpContent.Size = new System.Drawing.Size(404, 280);
            this.grpContent.TabIndex = 16;
            this.grpContent.TabStop = false;
            this.grpContent.Text = "Contents";
            // 
            // contentList
            // 
            this.contentList.AllowDrop = true;
            this.contentList.CheckBoxes = true;
            this.contentList.HideSelection = false;
            this.contentList.MultiSelect = false;
            this.contentList.UseCompatibleStateImageBehavior = false;
            this.contentList.Location = new System.Drawing.Point(6, 18);
            this.contentList.Name = "contentList";
            this.contentList.Size = new System.Drawing.Size(392, 220);
            this.contentList.TabIndex = 0;
            this.contentList.DragDrop += new System.Windows.Forms.DragEventHandler(this.contentList_DragDrop);
            this.contentList.DragEnter += new System.Windows.Forms.DragEventHandler(this.contentList_DragEnter);
            this.contentList.DragOver += new System.Windows.Forms.DragEventHandler(this.contentList_DragOver);
            this.contentList.DragLeave += new System.EventHandler(this.contentList_DragLeave);
            this.contentList.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.contentList_ItemDrag);
            this.contentList.SelectedIndexChanged += new System.EventHandler(this.contentList_SelectedIndexChanged);
            this.contentList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.contentList_KeyDown);
            this.contentList.MouseCaptureChanged += new System.EventHandler(this.contentList_MouseCaptureChanged);
            this.contentList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.contentList_MouseDown);
            this.contentList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.contentList_MouseMove);
            this.contentList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.contentList_MouseUp);
            // 
            // DropFilesHere
            // 
            this.DropFilesHere.AllowDrop = true;
            this.DropFilesHere.BackColor = System.Drawing.Color.Gainsboro;
            this.DropFilesHere.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.DropFilesHere.TabStop = false;
            this.DropFilesHere.Location = new System.Drawing.Point(142, 98);
            this.DropFilesHere.Name = "DropFilesHere";
            this.DropFilesHere.Size = new System.Drawing.Size(120, 60);
            this.DropFilesHere.DragDrop += new System.Windows.Forms.DragEventHandler(this.DropFilesHere_DragDrop);
            this.DropFilesHere.DragEnter += new System.Windows.Forms.DragEventHandler(this.DropFilesHere_DragEnter);
            // 
            // picDragItem
            // 
            this.picDragItem.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picDragItem.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picDragItem.TabStop = false;
            this.picDragItem.Visible = false;
            this.picDragItem.Location = new System.Drawing.Point(6, 18);
            this.picDragItem.Name = "picDragItem";
            this.picDragItem.Size = new System.Drawing.Size(78, 43);
            this.picDragItem.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picDragItem_MouseMove);
            this.picDragItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picDragItem_MouseUp);
            this.picDragItem.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.picDragItem_PreviewKeyDown);
            // 
            // btnCheckAllItem
            // 
            this.btnCheckAllItem.Location = new System.Drawing.Point(6, 244);
            this.btnCheckAllItem.Name = "btnCheckAllItem";
            this.btnCheckAllItem.Size = new System.Drawing.Size(90, 28);
            this.btnCheckAllItem.TabIndex = 1;
            this.btnCheckAllItem.Text = "Check All";
            this.btnCheckAllItem.UseVisualStyleBackColor = true;
            this.btnCheckAllItem.Click += new System.EventHandler(this.btnCheckAllItem_Click);
            // 
            // btnDeleteItem
            // 
            this.btnDeleteItem.Location = new System.Drawing.Point(100, 244);
            this.btnDeleteItem.Name = "btnDeleteItem";
            this.btnDeleteItem.Size = new System.Drawing.Size(90, 28);
            this.btnDeleteItem.TabIndex = 2;
            this.btnDeleteItem.Text = "Delete";
            this.btnDeleteItem.UseVisualStyleBackColor = true;
            this.btnDeleteItem.Click += new System.EventHandler(this.btnDeleteItem_Click);
            // 
            // btnCleanse
            // 
            this.btnCleanse.Location = new System.Drawing.Point(194, 244);
            this.btnCleanse.Name = "btnCleanse";
            this.btnCleanse.Size = new System.Drawing.Size(90, 28);
            this.btnCleanse.TabIndex = 3;
            this.btnCleanse.Text = "Clear All";
            this.btnCleanse.UseVisualStyleBackColor = true;
            this.btnCleanse.Click += new System.EventHandler(this.btnCleanse_Click);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(290, 250);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(108, 16);
            this.progressBar.TabIndex = 4;
            // 
            // grpFile
            // 
            this.grpFile.Controls.Add(this.savedList);
            this.grpFile.Controls.Add(this.btnSave);
            this.grpFile.Controls.Add(this.btnReload);
            this.grpFile.Controls.Add(this.btnCheckAllFile);
            this.grpFile.Controls.Add(this.btnDeleteFile);
            this.grpFile.Controls.Add(this.chkPreview);
            this.grpFile.Location = new System.Drawing.Point(8, 390);
            this.grpFile.Name = "grpFile";
            this.grpFile.Size = new System.Drawing.Size(404, 164);
            this.grpFile.TabIndex = 17;
            this.grpFile.TabStop = false;
            this.grpFile.Text = "Saved Lists";
            // 
            // savedList
            // 
            this.savedList.CheckBoxes = true;
            this.savedList.HideSelection = false;
            this.savedList.MultiSelect = false;
            this.savedList.UseCompatibleStateImageBehavior = false;
            this.savedList.View = System.Windows.Forms.View.List;
            this.savedList.Location = new System.Drawing.Point(6, 18);
            this.savedList.Name = "savedList";
            this.savedList.Size = new System.Drawing.Size(300, 140);
            this.savedList.TabIndex = 0;
            this.savedList.SelectedIndexChanged += new System.EventHandler(this.savedList_SelectedIndexChanged);
            this.savedList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.savedList_KeyDown);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(312, 18);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(86, 26);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnReload
            // 
            this.btnReload.Location = new System.Drawing.Point(312, 46);
            this.btnReload.Name = "btnReload";
            this.btnReload.Size = new System.Drawing.Size(86, 26);
            this.btnReload.TabIndex = 2;
            this.btnReload.Text = "Reload";
            this.btnReload.UseVisualStyleBackColor = true;
            this.btnReload.Click += new System.EventHandler(this.btnReload_Click);
            // 
            // btnCheckAllFile
            // 
            this.btnCheckAllFile.Location = new System.Drawing.Point(312, 74);
            this.btnCheckAllFile.Name = "btnCheckAllFile";
            this.btnCheckAllFile.Size = new System.Drawing.Size(86, 26);
            this.btnCheckAllFile.TabIndex = 3;
            this.btnCheckAllFile.Text = "Check All";
            this.btnCheckAllFile.UseVisualStyleBackColor = true;
            this.btnCheckAllFile.Click += new System.EventHandler(this.btnCheckAllFile_Click);
            // 
            // btnDeleteFile
            // 
            this.btnDeleteFile.Location = new System.Drawing.Point(312, 102);
            this.btnDeleteFile.Name = "btnDeleteFile";
            this.btnDeleteFile.Size = new System.Drawing.Size(86, 26);
            this.btnDeleteFile.TabIndex = 4;
            this.btnDeleteFile.Text = "Delete";
            this.btnDeleteFile.UseVisualStyleBackColor = true;
            this.btnDeleteFile.Click += new System.EventHandler(this.btnDeleteFile_Click);
            // 
            // chkPreview
            // 
            this.chkPreview.AutoSize = true;
            this.chkPreview.Location = new System.Drawing.Point(314, 134);
            this.chkPreview.Name = "chkPreview";
            this.chkPreview.TabIndex = 5;
            this.chkPreview.Text = "Preview";
            this.chkPreview.UseVisualStyleBackColor = true;
            this.chkPreview.CheckedChanged += new System.EventHandler(this.chkPreview_CheckedChanged);
            // 
            // grpPreview
            // 
            this.grpPreview.Controls.Add(this.lblPreview);
            this.grpPreview.Controls.Add(this.chkDisplaySelectedItem);
            this.grpPreview.Controls.Add(this.btnClosePreview);
            this.grpPreview.Controls.Add(this.previewList);
            this.grpPreview.Controls.Add(this.btnLoad);
            this.grpPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.grpPreview.Visible = false;
            this.grpPreview.Location = new System.Drawing.Point(8, 104);
            this.grpPreview.Name = "grpPreview";
            this.grpPreview.Size = new System.Drawing.Size(404, 280);
            this.grpPreview.TabIndex = 18;
            this.grpPreview.VisibleChanged += new System.EventHandler(this.grpPreview_VisibleChanged);
            // 
            // lblPreview
            // 
            this.lblPreview.AutoEllipsis = true;
            this.lblPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.lblPreview.Location = new System.Drawing.Point(6, 7);
            this.lblPreview.Name = "lblPreview";
            this.lblPreview.Size = new System.Drawing.Size(190, 18);
            this.lblPreview.TabIndex = 0;
            this.lblPreview.Text = "Preview";
            // 
            // chkDisplaySelectedItem
            // 
            this.chkDisplaySelectedItem.AutoSize = true;
            this.chkDisplaySelectedItem.Location = new System.Drawing.Point(200, 6);
            this.chkDisplaySelectedItem.Name = "chkDisplaySelectedItem";
            this.chkDisplaySelectedItem.TabIndex = 1;
            this.chkDisplaySelectedItem.Text = "Display selected item";
            this.chkDisplaySelectedItem.UseVisualStyleBackColor = true;
            this.chkDisplaySelectedItem.CheckedChanged += new System.EventHandler(this.chkDisplaySelectedItem_CheckedChanged);
            // 
            // btnClosePreview
            // 
            this.btnClosePreview.Location = new System.Drawing.Point(368, 2);
            this.btnClosePreview.Name = "btnClosePreview";
            this.btnClosePreview.Size = new System.Drawing.Size(30, 24);
            this.btnClosePreview.TabIndex = 2;
            this.btnClosePreview.Text = "X";
            this.btnClosePreview.UseVisualStyleBackColor = true;
            this.btnClosePreview.Click += new System.EventHandler(this.btnClosePreview_Click);
            // 
            // previewList
            // 
            this.previewList.HideSelection = false;
            this.previewList.MultiSelect = false;
            this.previewList.UseCompatibleStateImageBehavior = false;
            this.previewList.Location = new System.Drawing.Point(6, 30);
            this.previewList.Name = "previewList";
            this.previewList.Size = new System.Drawing.Size(392, 210);
            this.previewList.TabIndex = 3;
            this.previewList.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.previewList_ItemSelectionChanged);
            this.previewList.SelectedIndexChanged += new System.EventHandler(this.previewList_SelectedIndexChanged);
            this.previewList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.previewList_KeyDown);
            this.previewList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.previewList_MouseClick);
            // 
            // btnLoad
            // 
            this.btnLoad.Location = new System.Drawing.Point(6, 246);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(100, 28);
            this.btnLoad.TabIndex = 4;
            this.btnLoad.Text = "Restore";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // txtMessage
            // 
            this.txtMessage.BackColor = System.Drawing.Color.LightYellow;
            this.txtMessage.ReadOnly = true;
            this.txtMessage.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtMessage.Visible = false;
            this.txtMessage.Location = new System.Drawing.Point(102, 116);
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.Size = new System.Drawing.Size(200, 23);
            this.txtMessage.TabIndex = 5;
            // 
            // BtnToolTip
            // 
            this.BtnToolTip.AutoPopDelay = 5000;
            this.BtnToolTip.InitialDelay = 100;
            this.BtnToolTip.ReshowDelay = 100;
            this.BtnToolTip.ShowAlways = true;
            // 
            // commonImage
            // 
            this.commonImage.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            this.commonImage.ImageSize = new System.Drawing.Size(16, 16);
            this.commonImage.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // GrabMeViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(420, 560);
            this.Controls.Add(this.grpPreview);
            this.Controls.Add(this.grpContent);
            this.Controls.Add(this.grpFile);
            this.Controls.Add(this.updateProgressBar);
            this.Controls.Add(this.imgVertical);
            this.Controls.Add(this.imgHorizontal);
            this.Controls.Add(this.btnFileOpen);
            this.Controls.Add(this.btnText);
            this.Controls.Add(this.btnYear);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnURL);
            this.Controls.Add(this.btnMagnet);
            this.Controls.Add(this.cmbPlayer);
            this.Controls.Add(this.chkCaption);
            this.Controls.Add(this.cmbViewerSize);
            this.Controls.Add(this.chkDualMode);
            this.Controls.Add(this.cmbMonitor);
            this.Controls.Add(this.pnlTitlebar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimumSize = new System.Drawing.Size(420, 400);
            this.Name = "GrabMeViewer";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "GrabMe Viewer";
            this.Activated += new System.EventHandler(this.GrabMeViewer_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GrabMeViewer_FormClosing);
            this.Shown += new System.EventHandler(this.GrabMeViewer_Shown);
            this.LocationChanged += new System.EventHandler(this.GrabMeViewer_LocationChanged);
            this.Resize += new System.EventHandler(this.GrabMeViewer_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.imgVertical)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgHorizontal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DropFilesHere)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDragItem)).EndInit();
            this.pnlTitlebar.ResumeLayout(false);
            this.pnlTitlebar.PerformLayout();
            this.grpContent.ResumeLayout(false);
            this.grpFile.ResumeLayout(false);
            this.grpFile.PerformLayout();
            this.grpPreview.ResumeLayout(false);
            this.grpPreview.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
