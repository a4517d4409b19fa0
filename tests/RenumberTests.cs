using System.Windows.Forms;
using Xunit;
using ZENLEREX.Server;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace Cwzz.Tests
{
    public class RenumberTests
    {
        [Fact]
        public void ANewNumberIsSavedWhenTheCursorLeavesTheRow()
        {
            using (Form form = Screen.Open("001"))
            {
                GridInput grid = Screen.Grid(form);
                Screen.Type(grid, 1, "Number", "9");
                grid.Row = 2;
                Screen.YearPeriod(form).Value = "2026.11";
                StaticVariable.sZENLEREXWebService = new ZENLEREXWebService(Screen.DataFile);
                Screen.YearPeriod(form).Value = "2026.10";
                Assert.Equal(9, grid.Rows[1]["Number"]);
            }
        }

        [Fact]
        public void ADuplicateNumberIsRefusedAndTheCursorStaysOnTheRow()
        {
            using (Form form = Screen.Open("001"))
            {
                GridInput grid = Screen.Grid(form);
                Screen.Type(grid, 1, "Number", "2");
                string message = Screen.Answering(() => grid.Row = 2, dialog => Screen.Click(dialog, "OK"));
                Assert.Contains("记, 2", message);
                Assert.Equal(1, grid.Row);
                Assert.Equal(2, grid.Rows[1]["Number"]);
            }
        }

        [Fact]
        public void LeavingARowThatWasNotEditedSendsNothing()
        {
            using (Form form = Screen.Open("001"))
            {
                GridInput grid = Screen.Grid(form);
                int raised = 0;
                grid.RowEditChange += delegate { raised++; };
                grid.Row = 2;
                grid.Row = 0;
                Assert.Equal(0, raised);
            }
        }
    }
}
