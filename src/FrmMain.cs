/*
 * Drives one distribution run from a form. Load fills a checkbox tree of governorates and their
 * areas; a run click copies the month, week count and restriction options into a new MainDist,
 * gathers its candidates and places on the UI thread, then runs it on a BackgroundWorker. On
 * completion the result rows fill the grid, whose grade column can be edited and saved, and the
 * sort buttons reorder and redraw the same result. mohafdhatList is shared between Load and
 * candidate gathering, and mainDist between run, stop, completion and sorting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mosques
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// Filled once in FrmMain_Load; the area nodes' Tags are these same Mnateka objects, so
        /// ticks in the tree show up here.
        /// </summary>
        List<Mohafdhat> mohafdhatList;
        /// <summary>
        /// Replaced on each run click; stop, display and the sort buttons all act on the latest
        /// one.
        /// </summary>
        MainDist mainDist;

        public FrmMain()
        {
            InitializeComponent();
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            mohafdhatList = Mohafdhat.GetAll();
            foreach (Mohafdhat mohafdha in mohafdhatList)
            {
                // Fills mnatekaList, which the inner loop below and GetEmamListForDist both walk.
                mohafdha.LoadMnatekaList();
                // Governorate nodes get no Tag; AfterCheck relies on that null Tag to tell them
                // from area nodes.
                TreeNode mohafdhaNode = treeMnateka.Nodes.Add(mohafdha.mohafdha);
                foreach (Mnateka mnateka in mohafdha.mnatekaList)
                {
                    mohafdhaNode.Nodes.Add(mnateka.mnteka).Tag = mnateka;
                }
            }
        }

        private void treeMnateka_AfterCheck(object sender, TreeViewEventArgs e)
        {
            Mnateka mnateka = e.Node.Tag as Mnateka;
            if (mnateka != null)
            {
                mnateka.isChecked = e.Node.Checked;
                return;
            }
            // Checking a governorate checks all of its areas.
            foreach (TreeNode mnatekaNode in e.Node.Nodes)
            {
                // Setting Checked on each child raises AfterCheck for it, which records the state
                // on its Mnateka; a governorate's own tick is never stored.
                mnatekaNode.Checked = e.Node.Checked;
            }
        }

        /// <summary>
        /// The candidates of the checked areas, or all candidates when no area is checked, each
        /// with his lists and week arrays of the month filled as MainDist reads them.
        /// </summary>
        private List<Emam> GetEmamListForDist(int pMonth, int pWeeksNum)
        {
            List<Emam> emamList = new List<Emam>();
            bool isAnyChecked = false;
            foreach (Mohafdhat mohafdha in mohafdhatList)
            {
                foreach (Mnateka mnateka in mohafdha.mnatekaList)
                {
                    if (mnateka.isChecked)
                    {
                        isAnyChecked = true;
                        emamList.AddRange(Emam.GetAllByMnatekaID(pMonth, mnateka.mn_id));
                    }
                }
            }
            if (!isAnyChecked)
            {
                // Example: with no area ticked, the area results are discarded and every candidate
                // of the month is used.
                emamList = Emam.GetAllCandidates(pMonth);
            }
            // Each candidate's month lists are loaded first and his week arrays filled after, for
            // pWeeksNum weeks.
            foreach (Emam emam in emamList)
            {
                emam.LoadEmamPreventListByMonthID(pMonth);
                emam.LoadEmamMasjedPreventListByMonthID(pMonth);
                emam.LoadEmamMasjedFixListByMonthID(pMonth);
                emam.FillEmamPreventList_arr_FromHisList(pMonth, pWeeksNum);
                emam.FillEmamMsajedPreventList_arr_FromHisList(pMonth, pWeeksNum);
            }
            return emamList;
        }

        private void btnRun_Click(object sender, EventArgs e)
        {
            // Settings are copied from the controls here because DoWork runs off the UI thread;
            // the database reads on the next lines still run on the UI thread before the worker
            // starts.
            mainDist = new MainDist();
            mainDist.Month = (int)numMonth.Value;
            mainDist.WeeksNum = (int)numWeeks.Value;
            mainDist.IsRestrictMohafadat = chkRestrictMohafadat.Checked;
            mainDist.IsRestrictFea = chkRestrictFea.Checked;
            mainDist.emamList = GetEmamListForDist(mainDist.Month, mainDist.WeeksNum);
            mainDist.msajedList = Msajed.GetAll();

            // Disabling Run keeps RunWorkerAsync from being called again while the worker is busy,
            // which would throw.
            btnRun.Enabled = false;
            btnStop.Enabled = true;
            grpSort.Enabled = false;
            lblStatus.Text = "جاري التوزيع ...";
            bgwDist.RunWorkerAsync();
        }

        private void bgwDist_DoWork(object sender, DoWorkEventArgs e)
        {
            // An exception thrown by Run arrives as e.Error in RunWorkerCompleted instead of
            // escaping here.
            mainDist.Run();
        }

        private void bgwDist_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btnRun.Enabled = true;
            btnStop.Enabled = false;
            // On error the grid keeps its previous rows and the sort group stays disabled.
            if (e.Error != null)
            {
                lblStatus.Text = string.Empty;
                MessageBox.Show(e.Error.Message, "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Stopped and incomplete runs still show whatever rows were produced.
            if (mainDist.IsOk == MainDist.SudokoRetType.True)
            {
                lblStatus.Text = "تم التوزيع";
            }
            else if (mainDist.IsOk == MainDist.SudokoRetType.Stop)
            {
                lblStatus.Text = "تم إيقاف التوزيع";
            }
            else
            {
                lblStatus.Text = "لم تكتمل تعبئة كل الخلايا";
            }
            ShowDistItemList();
            grpSort.Enabled = true;
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // Only raises a flag; the worker is not cancelled, so Run must notice IsStop itself
            // and completion arrives as usual.
            mainDist.IsStop = true;
        }

        private void ShowDistItemList()
        {
            // Hidden for four-week months, though the fifth cell is still filled.
            colWeek5.Visible = mainDist.WeeksNum == 5;
            grdDist.Rows.Clear();
            foreach (DistItem item in mainDist.distItemList)
            {
                // The grade goes in as text, so a typed value reaches CellValidating unparsed.
                int rowIndex = grdDist.Rows.Add(item.emamID, item.emamName, item.emam.fea_e.ToString(),
                    GetMsajedName(item.msajed1), GetMsajedName(item.msajed2), GetMsajedName(item.msajed3),
                    GetMsajedName(item.msajed4), GetMsajedName(item.msajed5), item.numOfEmpty, item.hasRepeat);
                // Kept so CellValidating can reach the row's preacher; every sort clears and
                // rebuilds the rows, renewing these Tags.
                grdDist.Rows[rowIndex].Tag = item;
            }
        }

        private static string GetMsajedName(Msajed pMsajed)
        {
            // An empty week shows as a blank cell.
            return pMsajed == null ? string.Empty : pMsajed.msjed;
        }

        private void btnSortByEmamID_Click(object sender, EventArgs e)
        {
            mainDist.SortDistItemListForViewByEmamID();
            ShowDistItemList();
        }

        private void btnSortByEmamName_Click(object sender, EventArgs e)
        {
            mainDist.SortDistItemListForViewByEmamName();
            ShowDistItemList();
        }

        private void btnSortByEmpty_Click(object sender, EventArgs e)
        {
            mainDist.SortDistItemListForViewByEmpty();
            ShowDistItemList();
        }

        /// <summary>
        /// A changed grade cell holding a whole number becomes the preacher's grade and is saved;
        /// anything else is refused and the cell stays in edit.
        /// </summary>
        private void grdDist_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Leaving the grade cell with the same text saves nothing: a cell showing "2" left as
            // "2" returns here.
            if (e.ColumnIndex != colFea.Index ||
                Convert.ToString(e.FormattedValue) == Convert.ToString(grdDist[e.ColumnIndex, e.RowIndex].Value))
            {
                return;
            }
            int fea;
            // Example: "2.5" or an empty cell fails TryParse, and Cancel keeps the cell in edit
            // until a whole number is typed.
            if (!int.TryParse(Convert.ToString(e.FormattedValue), out fea))
            {
                MessageBox.Show("الفئة يجب أن تكون رقماً صحيحاً", "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }
            Emam emam = ((DistItem)grdDist.Rows[e.RowIndex].Tag).emam;
            // Updates the shared Emam object, then persists it through Save_Fea_Update.
            emam.fea_e = fea;
            emam.Save_Fea_Update();
        }
    }
}
