using System.Data;
using System.Linq;
using System.Windows.Forms;
using ZENLEREX.Server;

namespace ZENLEREX.Win.Common
{
    public static class StaticVariable
    {
        public static ZENLEREXWebService sZENLEREXWebService;
        public static string MessageBoxTitle = "系统提示";
        public static string OperatorCode = "";
    }

    public class AccessDataSet
    {
        // The request names the server operation and the operator who asks for it.
        public DataSet CreatInDataSet(string objectCode)
        {
            DataSet dsIn = new DataSet();
            DataTable request = dsIn.Tables.Add("Request");
            request.Columns.Add("ObjectCode");
            request.Columns.Add("Operator");
            request.Rows.Add(objectCode, StaticVariable.OperatorCode);
            return dsIn;
        }

        // A request with one QueryCondition row.
        internal DataSet CreatInDataSet(string objectCode, string conditionName, string conditionValue)
        {
            DataSet dsIn = CreatInDataSet(objectCode);
            DataTable condition = dsIn.Tables.Add("QueryCondition");
            condition.Columns.Add("Name");
            condition.Columns.Add("Value");
            condition.Rows.Add(conditionName, conditionValue);
            return dsIn;
        }
    }

    public static class MessageWindow
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }

        internal static void ShowException(DataSet dsOut)
        {
            Show(dsOut.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    public static class CommonFunction
    {
        public static Control FindControl(Control parent, string name)
        {
            return parent.Controls.Find(name, true).FirstOrDefault();
        }

        // Whether the current operator holds the right to the class; showMessage tells the user when not.
        public static bool Security(string className, bool showMessage)
        {
            DataSet dsIn = new AccessDataSet().CreatInDataSet("Sys_Security", "ClassName", className);
            DataSet dsOut = new DataSet();
            if (StaticVariable.sZENLEREXWebService.Execute(dsIn, ref dsOut))
                return true;
            if (showMessage)
                MessageWindow.ShowException(dsOut);
            return false;
        }
    }
}
