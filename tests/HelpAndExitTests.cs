using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Frm;

namespace Cwzz.Tests
{
    public class HelpAndExitTests
    {
        // F1 arriving at a control, as a key press does.
        private static string PressF1(Control control)
        {
            object[] message = { Message.Create(control.Handle, 0x100, (IntPtr)Keys.F1, IntPtr.Zero) };
            return Screen.Answering(() => typeof(Control).GetMethod("ProcessKeyMessage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, message), dialog => Screen.Click(dialog, "OK"));
        }

        [Fact]
        public void F1ShowsTheScreensHelpAndAFormWithoutHelpSaysSo()
        {
            using (Form form = Screen.Open("001"))
                Assert.Contains("光标离开该行时即保存", PressF1(Screen.Grid(form)));
            using (Form other = new FrmBaseInput { Name = "Other" })
            {
                other.Show();
                Assert.Contains("没有帮助", PressF1(other));
            }
        }

        [Fact]
        public void TheExitButtonClosesTheScreen()
        {
            ZENLEREX.Client.Cwzz.Cwzz_VoucherNumberChange form = Screen.Open("001");
            Screen.ClickToolBar(form, "ExitButton");
            Assert.True(form.IsDisposed);
        }
    }
}
