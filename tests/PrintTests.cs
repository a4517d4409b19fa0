using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Cwzz.Tests
{
    public class PrintTests
    {
        private static string Run(string program, string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true }))
                return process.StandardOutput.ReadToEnd();
        }

        [Fact]
        public void TheChosenLandscapeSetupReachesThePrintedVouchersAfterAPreview()
        {
            using (ZENLEREX.Client.Cwzz.Cwzz_VoucherNumberChange form = Screen.Open("001"))
            {
                DateTime start = DateTime.Now;
                Screen.Answering(() => Screen.ClickToolBar(form, "PrintSetButton"), dialog =>
                {
                    Screen.All(dialog).OfType<RadioButton>().First(r => r.Text.Replace("&", "") == "Landscape").Checked = true;
                    Screen.Click(dialog, "OK");
                });
                Screen.Answering(() => Screen.ClickToolBar(form, "PrintViewButton"), dialog => dialog.Close());
                Screen.Answering(() => Screen.ClickToolBar(form, "PrintButton"), dialog => Screen.Click(dialog, "OK"));
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
                FileInfo pdf = null;
                for (int i = 0; i < 60 && pdf == null; i++, Thread.Sleep(500))
                    pdf = Directory.Exists(folder) ? new DirectoryInfo(folder).GetFiles("*.pdf").FirstOrDefault(f => f.LastWriteTime >= start.AddSeconds(-1)) : null;
                Assert.NotNull(pdf);
                Assert.Contains("采购原材料", Run("pdftotext", "\"" + pdf.FullName + "\" -"));
                Assert.Matches(@"Page size: +84\d.* x 59\d", Run("pdfinfo", "\"" + pdf.FullName + "\""));
            }
        }
    }
}
