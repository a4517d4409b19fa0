using System;
using System.IO;
using System.Windows.Forms;
using ZENLEREX.Server;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client.Cwzz
{
    static class Program
    {
        // Cwzz.exe OPERATOR: opens the screen for that operator.
        [STAThread]
        static void Main(string[] args)
        {
            StaticVariable.sZENLEREXWebService = new ZENLEREXWebService(Path.Combine(Application.StartupPath, "ServerData.xml"));
            StaticVariable.OperatorCode = args.Length > 0 ? args[0] : "";
            Application.Run(new Cwzz_VoucherNumberChange());
        }
    }
}
