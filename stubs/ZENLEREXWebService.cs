// Stand-in for the application server behind StaticVariable.sZENLEREXWebService: it runs in-process
// and does the server's work on the DataSet kept in a data file (stubs/ServerData.xml), which it
// writes back after every change.
using System;
using System.Data;
using System.Linq;

namespace ZENLEREX.Server
{
    public class ZENLEREXWebService
    {
        private readonly string path;
        private readonly DataSet data = new DataSet("ServerData");

        public ZENLEREXWebService(string path)
        {
            this.path = path;
            foreach (string table in new[] {
                "BookIn KjYear:Int32 Period:Int32",
                "Voucher Id:Int32 KjYear:Int32 Period:Int32 Word Number:Int32 Date:DateTime Summary BookFlag:Boolean",
                "InputControl StylesCode Name Caption Items",
                "Operator Code Name Rights" })
            {
                string[] columns = table.Split(' ');
                DataTable t = data.Tables.Add(columns[0]);
                foreach (string column in columns.Skip(1))
                {
                    string[] nameType = (column + ":String").Split(':');
                    t.Columns.Add(nameType[0], Type.GetType("System." + nameType[1])).ColumnMapping = MappingType.Attribute;
                }
            }
            DataTable vouchers = data.Tables["Voucher"];
            vouchers.Columns["Date"].DateTimeMode = DataSetDateTime.Unspecified;
            vouchers.PrimaryKey = new[] { vouchers.Columns["Id"] };
            vouchers.Constraints.Add("WordNumber", new[] { vouchers.Columns["KjYear"], vouchers.Columns["Period"], vouchers.Columns["Word"], vouchers.Columns["Number"] }, false);
            data.ReadXml(path);
            data.AcceptChanges();
        }

        public bool Execute(DataSet dsIn, ref DataSet dsOut)
        {
            dsOut = new DataSet();
            try
            {
                DataRow request = dsIn.Tables["Request"].Rows[0];
                string objectCode = request["ObjectCode"].ToString();
                switch (objectCode)
                {
                    case "Cwzz_BookIn_GetPeriod":
                        dsOut.Tables.Add(Copy("BookIn", r => true, "ReturnTable", "KjYear", "Period"));
                        break;
                    case "Cwzz_VoucherNumberChange_QueryAll":
                        dsOut.Tables.Add(Copy("Voucher", InPeriod(dsIn), "BaseSetDataTable", "Id", "Word", "Number", "Date", "Summary", "BookFlag"));
                        break;
                    case "Cwzz_VoucherNumberChange_Update":
                        DataRow changed = dsIn.Tables["BaseSetDataTable"].Rows[0];
                        DataRow voucher = data.Tables["Voucher"].Rows.Find(changed["Id"]);
                        if (voucher == null || !InPeriod(dsIn)(voucher))
                            throw new ArgumentException("该期间没有凭证 " + changed["Id"]);
                        voucher.BeginEdit();
                        voucher["Word"] = changed["Word"];
                        voucher["Number"] = changed["Number"];
                        voucher.EndEdit();
                        data.AcceptChanges();
                        data.WriteXml(path);
                        break;
                    case "Sys_InputControls":
                        string stylesCode = Condition(dsIn, "StylesCode");
                        dsOut.Tables.Add(Copy("InputControl", r => r["StylesCode"].Equals(stylesCode), "InputControls", "Name", "Caption", "Items"));
                        break;
                    case "Sys_Security":
                        string className = Condition(dsIn, "ClassName");
                        if (!data.Tables["Operator"].Rows.Cast<DataRow>().Any(r => r["Code"].Equals(request["Operator"]) && r["Rights"].ToString().Split(',').Contains(className)))
                            throw new UnauthorizedAccessException("操作员 " + request["Operator"] + " 没有 " + className + " 的权限");
                        break;
                    default:
                        throw new ArgumentException("未知的操作 " + objectCode);
                }
                return true;
            }
            catch (Exception ex)
            {
                data.RejectChanges();
                DataTable exception = dsOut.Tables.Add("Exception");
                exception.Columns.Add("Message");
                exception.Rows.Add(ex.Message);
                return false;
            }
        }

        private static string Condition(DataSet dsIn, string name)
        {
            return dsIn.Tables["QueryCondition"].Rows.Cast<DataRow>().First(r => r["Name"].Equals(name))["Value"].ToString();
        }

        // "YYYYMM", as the client sends the period.
        private static Func<DataRow, bool> InPeriod(DataSet dsIn)
        {
            string yearPeriod = Condition(dsIn, "YearPeriod");
            int year = int.Parse(yearPeriod.Substring(0, 4)), period = int.Parse(yearPeriod.Substring(4));
            return r => r["KjYear"].Equals(year) && r["Period"].Equals(period);
        }

        private DataTable Copy(string table, Func<DataRow, bool> where, string name, params string[] columns)
        {
            DataTable rows = data.Tables[table].Clone();
            foreach (DataRow row in data.Tables[table].Rows.Cast<DataRow>().Where(where))
                rows.ImportRow(row);
            return new DataView(rows).ToTable(name, false, columns);
        }
    }
}
