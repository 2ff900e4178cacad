using System;
using System.Windows.Forms;

namespace Mosques
{
    static class Program
    {
        /// <summary>
        /// Asks for the password first; only a valid one opens the distribution window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            FrmLogin frmLogin = new FrmLogin();
            frmLogin.ShowDialog();
            if (!frmLogin.IsOK)
            {
                return;
            }
            Application.Run(new FrmMain());
        }
    }
}
