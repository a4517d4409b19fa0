using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm
{
    public class FrmBaseInput : Form
    {
        private static readonly Dictionary<string, PageSettings> pageSettings = new Dictionary<string, PageSettings>();

        public FrmBaseInput()
        {
            KeyPreview = true;
        }

        public bool StateExplain { get; set; }

        public event EventHandler InputComboBoxSelectedIndexChanged;

        // Builds the input controls that the server defines for the styles code, in the band below the toolbar.
        public void CommonlyInputInitialize(string stylesCode, int style)
        {
            DataSet dsIn = new AccessDataSet().CreatInDataSet("Sys_InputControls", "StylesCode", stylesCode);
            DataSet dsOut = new DataSet();
            if (!StaticVariable.sZENLEREXWebService.Execute(dsIn, ref dsOut))
            {
                MessageWindow.ShowException(dsOut);
                return;
            }
            int left = 10;
            foreach (DataRow control in dsOut.Tables["InputControls"].Rows)
            {
                Controls.Add(new Label { Text = control["Caption"].ToString(), Location = new Point(left, 52), AutoSize = true });
                InputComboBox comboBox = new InputComboBox { Name = control["Name"].ToString(), Location = new Point(left + 70, 48) };
                comboBox.Items.AddRange(control["Items"].ToString().Split(','));
                comboBox.SelectedIndexChanged += delegate(object sender, EventArgs e)
                {
                    if (InputComboBoxSelectedIndexChanged != null)
                        InputComboBoxSelectedIndexChanged(sender, e);
                };
                Controls.Add(comboBox);
                left += 240;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode != Keys.F1)
                return;
            string helpFile = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), Name + ".txt");
            MessageWindow.Show(File.Exists(helpFile) ? File.ReadAllText(helpFile) : "本画面没有帮助。", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private static PageSettings PageSettingsOf(string stylesCode)
        {
            if (!pageSettings.ContainsKey(stylesCode))
                pageSettings[stylesCode] = new PageSettings();
            return pageSettings[stylesCode];
        }

        private static PrintDocument PrintDocumentOf(string stylesCode, C1FlexGrid grid)
        {
            PrintDocument document = grid.PrintParameters.PrintDocument;
            document.DocumentName = stylesCode;
            PageSettings settings = (PageSettings)PageSettingsOf(stylesCode).Clone();
            // Mono's preview draws a landscape page on upright paper, so the document gets the paper turned instead.
            if (settings.Landscape)
            {
                settings.PaperSize = new PaperSize(settings.PaperSize.PaperName, settings.PaperSize.Height, settings.PaperSize.Width);
                settings.Landscape = false;
            }
            document.DefaultPageSettings = settings;
            return document;
        }

        public void PrintSetupOperation(string stylesCode)
        {
            using (PageSetupDialog dialog = new PageSetupDialog())
            {
                dialog.PageSettings = PageSettingsOf(stylesCode);
                dialog.ShowDialog(this);
            }
        }

        public void PrintViewOperation(string stylesCode, C1FlexGrid grid)
        {
            using (PrintPreviewDialog dialog = new PrintPreviewDialog())
            {
                dialog.Document = PrintDocumentOf(stylesCode, grid);
                dialog.ShowDialog(this);
            }
        }

        public void PrintOperation(string stylesCode, C1FlexGrid grid)
        {
            using (PrintDialog dialog = new PrintDialog())
            {
                dialog.Document = PrintDocumentOf(stylesCode, grid);
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                // Mono's preview leaves its own print controller on the document.
                dialog.Document.PrintController = new StandardPrintController();
                dialog.Document.Print();
            }
        }
    }
}
