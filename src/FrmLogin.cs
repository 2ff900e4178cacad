/*
 * Asks for a password and checks it with TeblUser.IsPassValid, closing the form with IsOK true
 * only on a match. A wrong password shows an error and leaves the form open with the text selected
 * for retyping.
 */
using System;
using System.Windows.Forms;

namespace Mosques
{
    public partial class FrmLogin : Form
    {

        /// <summary>
        /// Stays false unless a valid password is entered.
        /// </summary>
        bool mIsOK;
        public bool IsOK { get { return mIsOK; } }

        public FrmLogin()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
                      
            if (TeblUser.IsPassValid(txtPassword.Text))
            {
                mIsOK = true;
                this.Close();

            }
            else
            {
                MessageBox.Show("كلمة المرور خاطئة", "خطأ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtPassword.Focus();
                txtPassword.SelectAll();
            }

      }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            mIsOK = false;
            this.Close();
        }

        private void FrmLogin_Activated(object sender, EventArgs e)
        {
            txtPassword.Focus();
        }

      
    }
}
