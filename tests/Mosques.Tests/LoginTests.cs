/*
 * Tests the login form and the two password checks against a database holding one user who can
 * update and one who cannot.
 */
using System.Windows.Forms;
using Xunit;

namespace Mosques.Tests
{
    public class LoginTests
    {
        /// <summary>
        /// xUnit runs the constructor before each test, so every test starts from a fresh database
        /// with both users.
        /// </summary>
        public LoginTests()
        {
            TestDb.Create();
            TestDb.Exec("INSERT INTO [TeblUser] ([Passwd], [CanUpdate]) VALUES (@Passwd, @CanUpdate)", "right", true);
            TestDb.Exec("INSERT INTO [TeblUser] ([Passwd], [CanUpdate]) VALUES (@Passwd, @CanUpdate)", "readonly", false);
        }

        [Fact]
        public void RightPasswordOpensTheProgram()
        {
            using (FrmLogin frmLogin = new FrmLogin())
            {
                frmLogin.Show();
                // Controls.Find searches nested controls too, and IsOK is read after the OK
                // button's click has run.
                frmLogin.Controls.Find("txtPassword", true)[0].Text = "right";
                ((Button)frmLogin.Controls.Find("btnOK", true)[0]).PerformClick();

                Assert.True(frmLogin.IsOK);
            }
        }

        [Fact]
        public void OnlyAStoredPasswordOfAUserWhoCanUpdateIsValid()
        {
            Assert.True(TeblUser.IsPassValid("right"));
            Assert.False(TeblUser.IsPassValid("wrong"));
            // A stored password is still refused when its user has CanUpdate false.
            Assert.False(TeblUser.IsPassValid("readonly"));
        }

        [Fact]
        public void TblPassAcceptsOnlyAStoredPassword()
        {
            TestDb.Exec("INSERT INTO [tblPass] ([Qu]) VALUES (@Qu)", "secret");

            Assert.True(TblPass.IsPassValid("secret"));
            Assert.False(TblPass.IsPassValid("other"));
        }
    }
}
