using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ZENLEREX.Client.Cwzz;
using ZENLEREX.Server;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Cwzz.Tests
{
    // Opens the screen as Program does, on a fresh copy of the stand-in server's data, and answers its dialogs.
    static class Screen
    {
        public static string DataFile;

        public static Cwzz_VoucherNumberChange Open(string operatorCode)
        {
            DataFile = Path.GetTempFileName();
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(Screen).Assembly.Location), "ServerData.xml"), DataFile, true);
            StaticVariable.sZENLEREXWebService = new ZENLEREXWebService(DataFile);
            StaticVariable.OperatorCode = operatorCode;
            Cwzz_VoucherNumberChange form = new Cwzz_VoucherNumberChange();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static GridInput Grid(Form form)
        {
            return (GridInput)CommonFunction.FindControl(form, "gridInputFixedRow");
        }

        public static InputComboBox YearPeriod(Form form)
        {
            return (InputComboBox)CommonFunction.FindControl(form, "YearPeriod");
        }

        public static void ClickToolBar(Cwzz_VoucherNumberChange form, string tag)
        {
            ToolBarButton button = form.toolBarBase.Buttons.Cast<ToolBarButton>().First(b => tag.Equals(b.Tag));
            typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form.toolBarBase, new object[] { new ToolBarButtonClickEventArgs(button) });
        }

        // Types text into a cell of a data row as a user would, leaving the cell in edit mode.
        public static void Type(GridInput grid, int row, string column, string text)
        {
            grid.CurrentCell = grid[column, row - grid.Rows.Fixed];
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
        }

        // Runs the action and answers the first dialog it opens; returns a message box's text, else the dialog's title.
        public static string Answering(Action action, Action<Form> answer)
        {
            string seen = null;
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (dialog == null)
                    return;
                timer.Stop();
                FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                seen = text != null ? (string)text.GetValue(dialog) : dialog.Text;
                answer(dialog);
            };
            timer.Start();
            action();
            timer.Stop();
            return seen;
        }

        public static void Click(Form dialog, string text)
        {
            All(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick();
        }

        public static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }
    }
}
