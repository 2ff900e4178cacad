namespace Mosques
{
    partial class FrmMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.treeMnateka = new System.Windows.Forms.TreeView();
            this.lblMonth = new System.Windows.Forms.Label();
            this.numMonth = new System.Windows.Forms.NumericUpDown();
            this.lblWeeks = new System.Windows.Forms.Label();
            this.numWeeks = new System.Windows.Forms.NumericUpDown();
            this.chkRestrictMohafadat = new System.Windows.Forms.CheckBox();
            this.chkRestrictFea = new System.Windows.Forms.CheckBox();
            this.btnRun = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.grpSort = new System.Windows.Forms.GroupBox();
            this.btnSortByEmamID = new System.Windows.Forms.Button();
            this.btnSortByEmamName = new System.Windows.Forms.Button();
            this.btnSortByEmpty = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.grdDist = new Mosques.MyDataGridView();
            this.colEmamID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEmamName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFea = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colWeek1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colWeek2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colWeek3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colWeek4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colWeek5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNumOfEmpty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colHasRepeat = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.bgwDist = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.numMonth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWeeks)).BeginInit();
            this.grpSort.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdDist)).BeginInit();
            this.SuspendLayout();
            // 
            // treeMnateka
            // 
            this.treeMnateka.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeMnateka.CheckBoxes = true;
            this.treeMnateka.Location = new System.Drawing.Point(790, 12);
            this.treeMnateka.Name = "treeMnateka";
            this.treeMnateka.Size = new System.Drawing.Size(198, 576);
            this.treeMnateka.TabIndex = 0;
            this.treeMnateka.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeMnateka_AfterCheck);
            // 
            // lblMonth
            // 
            this.lblMonth.AutoSize = true;
            this.lblMonth.Location = new System.Drawing.Point(730, 16);
            this.lblMonth.Name = "lblMonth";
            this.lblMonth.Size = new System.Drawing.Size(45, 14);
            this.lblMonth.TabIndex = 1;
            this.lblMonth.Text = "الشهر:";
            // 
            // numMonth
            // 
            this.numMonth.Location = new System.Drawing.Point(650, 12);
            this.numMonth.Maximum = new decimal(new int[] { 12, 0, 0, 0 });
            this.numMonth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numMonth.Name = "numMonth";
            this.numMonth.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numMonth.Size = new System.Drawing.Size(70, 22);
            this.numMonth.TabIndex = 2;
            this.numMonth.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblWeeks
            // 
            this.lblWeeks.AutoSize = true;
            this.lblWeeks.Location = new System.Drawing.Point(540, 16);
            this.lblWeeks.Name = "lblWeeks";
            this.lblWeeks.Size = new System.Drawing.Size(90, 14);
            this.lblWeeks.TabIndex = 3;
            this.lblWeeks.Text = "عدد الأسابيع:";
            // 
            // numWeeks
            // 
            this.numWeeks.Location = new System.Drawing.Point(470, 12);
            this.numWeeks.Maximum = new decimal(new int[] { 5, 0, 0, 0 });
            this.numWeeks.Minimum = new decimal(new int[] { 4, 0, 0, 0 });
            this.numWeeks.Name = "numWeeks";
            this.numWeeks.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numWeeks.Size = new System.Drawing.Size(60, 22);
            this.numWeeks.TabIndex = 4;
            this.numWeeks.Value = new decimal(new int[] { 4, 0, 0, 0 });
            // 
            // chkRestrictMohafadat
            // 
            this.chkRestrictMohafadat.AutoSize = true;
            this.chkRestrictMohafadat.Location = new System.Drawing.Point(560, 46);
            this.chkRestrictMohafadat.Name = "chkRestrictMohafadat";
            this.chkRestrictMohafadat.Size = new System.Drawing.Size(215, 18);
            this.chkRestrictMohafadat.TabIndex = 5;
            this.chkRestrictMohafadat.Text = "مراعاة المحافظة والمنطقة";
            this.chkRestrictMohafadat.UseVisualStyleBackColor = true;
            // 
            // chkRestrictFea
            // 
            this.chkRestrictFea.AutoSize = true;
            this.chkRestrictFea.Location = new System.Drawing.Point(420, 46);
            this.chkRestrictFea.Name = "chkRestrictFea";
            this.chkRestrictFea.Size = new System.Drawing.Size(110, 18);
            this.chkRestrictFea.TabIndex = 6;
            this.chkRestrictFea.Text = "مراعاة الفئة";
            this.chkRestrictFea.UseVisualStyleBackColor = true;
            // 
            // btnRun
            // 
            this.btnRun.Location = new System.Drawing.Point(670, 76);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(105, 38);
            this.btnRun.TabIndex = 7;
            this.btnRun.Text = "توزيع";
            this.btnRun.UseVisualStyleBackColor = true;
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // btnStop
            // 
            this.btnStop.Enabled = false;
            this.btnStop.Location = new System.Drawing.Point(555, 76);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(105, 38);
            this.btnStop.TabIndex = 8;
            this.btnStop.Text = "إيقاف";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // grpSort
            // 
            this.grpSort.Controls.Add(this.btnSortByEmamID);
            this.grpSort.Controls.Add(this.btnSortByEmamName);
            this.grpSort.Controls.Add(this.btnSortByEmpty);
            this.grpSort.Enabled = false;
            this.grpSort.Location = new System.Drawing.Point(12, 60);
            this.grpSort.Name = "grpSort";
            this.grpSort.Size = new System.Drawing.Size(520, 60);
            this.grpSort.TabIndex = 9;
            this.grpSort.TabStop = false;
            this.grpSort.Text = "ترتيب النتيجة";
            // 
            // btnSortByEmamID
            // 
            this.btnSortByEmamID.Location = new System.Drawing.Point(350, 18);
            this.btnSortByEmamID.Name = "btnSortByEmamID";
            this.btnSortByEmamID.Size = new System.Drawing.Size(160, 34);
            this.btnSortByEmamID.TabIndex = 0;
            this.btnSortByEmamID.Text = "حسب رقم الخطيب";
            this.btnSortByEmamID.UseVisualStyleBackColor = true;
            this.btnSortByEmamID.Click += new System.EventHandler(this.btnSortByEmamID_Click);
            // 
            // btnSortByEmamName
            // 
            this.btnSortByEmamName.Location = new System.Drawing.Point(180, 18);
            this.btnSortByEmamName.Name = "btnSortByEmamName";
            this.btnSortByEmamName.Size = new System.Drawing.Size(160, 34);
            this.btnSortByEmamName.TabIndex = 1;
            this.btnSortByEmamName.Text = "حسب اسم الخطيب";
            this.btnSortByEmamName.UseVisualStyleBackColor = true;
            this.btnSortByEmamName.Click += new System.EventHandler(this.btnSortByEmamName_Click);
            // 
            // btnSortByEmpty
            // 
            this.btnSortByEmpty.Location = new System.Drawing.Point(10, 18);
            this.btnSortByEmpty.Name = "btnSortByEmpty";
            this.btnSortByEmpty.Size = new System.Drawing.Size(160, 34);
            this.btnSortByEmpty.TabIndex = 2;
            this.btnSortByEmpty.Text = "حسب عدد الفراغات";
            this.btnSortByEmpty.UseVisualStyleBackColor = true;
            this.btnSortByEmpty.Click += new System.EventHandler(this.btnSortByEmpty_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(12, 130);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(0, 14);
            this.lblStatus.TabIndex = 10;
            // 
            // grdDist
            // 
            this.grdDist.AllowUserToAddRows = false;
            this.grdDist.AllowUserToDeleteRows = false;
            this.grdDist.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdDist.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colEmamID,
            this.colEmamName,
            this.colFea,
            this.colWeek1,
            this.colWeek2,
            this.colWeek3,
            this.colWeek4,
            this.colWeek5,
            this.colNumOfEmpty,
            this.colHasRepeat});
            this.grdDist.Location = new System.Drawing.Point(12, 152);
            this.grdDist.Name = "grdDist";
            this.grdDist.Size = new System.Drawing.Size(770, 436);
            this.grdDist.TabIndex = 11;
            this.grdDist.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.grdDist_CellValidating);
            // 
            // colEmamID
            // 
            this.colEmamID.HeaderText = "رقم الخطيب";
            this.colEmamID.Name = "colEmamID";
            this.colEmamID.ReadOnly = true;
            this.colEmamID.Width = 60;
            // 
            // colEmamName
            // 
            this.colEmamName.HeaderText = "اسم الخطيب";
            this.colEmamName.Name = "colEmamName";
            this.colEmamName.ReadOnly = true;
            this.colEmamName.Width = 150;
            // 
            // colFea
            // 
            this.colFea.HeaderText = "الفئة";
            this.colFea.Name = "colFea";
            this.colFea.Width = 50;
            // 
            // colWeek1
            // 
            this.colWeek1.HeaderText = "الأسبوع 1";
            this.colWeek1.Name = "colWeek1";
            this.colWeek1.ReadOnly = true;
            // 
            // colWeek2
            // 
            this.colWeek2.HeaderText = "الأسبوع 2";
            this.colWeek2.Name = "colWeek2";
            this.colWeek2.ReadOnly = true;
            // 
            // colWeek3
            // 
            this.colWeek3.HeaderText = "الأسبوع 3";
            this.colWeek3.Name = "colWeek3";
            this.colWeek3.ReadOnly = true;
            // 
            // colWeek4
            // 
            this.colWeek4.HeaderText = "الأسبوع 4";
            this.colWeek4.Name = "colWeek4";
            this.colWeek4.ReadOnly = true;
            // 
            // colWeek5
            // 
            this.colWeek5.HeaderText = "الأسبوع 5";
            this.colWeek5.Name = "colWeek5";
            this.colWeek5.ReadOnly = true;
            // 
            // colNumOfEmpty
            // 
            this.colNumOfEmpty.HeaderText = "الفراغات";
            this.colNumOfEmpty.Name = "colNumOfEmpty";
            this.colNumOfEmpty.ReadOnly = true;
            this.colNumOfEmpty.Width = 60;
            // 
            // colHasRepeat
            // 
            this.colHasRepeat.HeaderText = "تكرار";
            this.colHasRepeat.Name = "colHasRepeat";
            this.colHasRepeat.ReadOnly = true;
            this.colHasRepeat.Width = 50;
            // 
            // bgwDist
            // 
            this.bgwDist.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwDist_DoWork);
            this.bgwDist.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwDist_RunWorkerCompleted);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 600);
            this.Controls.Add(this.grdDist);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.grpSort);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnRun);
            this.Controls.Add(this.chkRestrictFea);
            this.Controls.Add(this.chkRestrictMohafadat);
            this.Controls.Add(this.numWeeks);
            this.Controls.Add(this.lblWeeks);
            this.Controls.Add(this.numMonth);
            this.Controls.Add(this.lblMonth);
            this.Controls.Add(this.treeMnateka);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.Name = "FrmMain";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "توزيع خطباء المساجد";
            this.Load += new System.EventHandler(this.FrmMain_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numMonth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWeeks)).EndInit();
            this.grpSort.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdDist)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TreeView treeMnateka;
        private System.Windows.Forms.Label lblMonth;
        private System.Windows.Forms.NumericUpDown numMonth;
        private System.Windows.Forms.Label lblWeeks;
        private System.Windows.Forms.NumericUpDown numWeeks;
        private System.Windows.Forms.CheckBox chkRestrictMohafadat;
        private System.Windows.Forms.CheckBox chkRestrictFea;
        private System.Windows.Forms.Button btnRun;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.GroupBox grpSort;
        private System.Windows.Forms.Button btnSortByEmamID;
        private System.Windows.Forms.Button btnSortByEmamName;
        private System.Windows.Forms.Button btnSortByEmpty;
        private System.Windows.Forms.Label lblStatus;
        private MyDataGridView grdDist;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEmamID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEmamName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFea;
        private System.Windows.Forms.DataGridViewTextBoxColumn colWeek1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colWeek2;
        private System.Windows.Forms.DataGridViewTextBoxColumn colWeek3;
        private System.Windows.Forms.DataGridViewTextBoxColumn colWeek4;
        private System.Windows.Forms.DataGridViewTextBoxColumn colWeek5;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNumOfEmpty;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colHasRepeat;
        private System.ComponentModel.BackgroundWorker bgwDist;
    }
}
