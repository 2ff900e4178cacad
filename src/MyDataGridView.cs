/*
 * A DataGridView that turns on double buffering when it is created.
 */
using System.Windows.Forms;

namespace Mosques
{
    public class MyDataGridView:DataGridView
    {
        bool mIsAutoComplete;
        public MyDataGridView():base()
        {
            this.DoubleBuffered = true;
        }
    }
}
