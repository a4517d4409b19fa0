/*
 * Shows the grid rows the server returns for one year-period and sends each edited row back to the
 * server as soon as the user moves off it. On load, the form sets the server object codes and the
 * style code, checks the operator's permission, and reads the current year and period. It then
 * selects that period in the YearPeriod box and runs the selection handler by hand. That handler
 * reloads the grid and decides whether editing is allowed, using the current period in BeginKjYear
 * and BeginPeriod and the bSecurity flag. The toolbar buttons cover print setup, print, preview,
 * help and exit.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Resources;
using ZENLEREX.Win.UserControl;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Frm;
using C1.Win.C1FlexGrid;



namespace ZENLEREX.Client.Cwzz
{
    /// <summary>
    /// 凭证字号调整
    /// </summary>
    public class Cwzz_VoucherNumberChange : ZENLEREX.Win.Frm.FrmBaseInput
    {
        private System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.ToolBar toolBarBase;
        private System.Windows.Forms.ToolBarButton PrintSetButton;
        private System.Windows.Forms.ToolBarButton PrintButton;
        private System.Windows.Forms.ToolBarButton PrintViewButton;
        private System.Windows.Forms.ToolBarButton toolBarButton;
        public System.Windows.Forms.ImageList imageListBase;
        private System.Windows.Forms.ToolBarButton SysHelpButton;
        private System.Windows.Forms.ToolBarButton ExitButton;
        private GridInput gridInputFixedRow;
        private System.Windows.Forms.Panel panel2;
     

     

        private string _InputControlsStylesCode = string.Empty;
         [Category("新增")]
         [Description("控件组外观编码")]
         public string InputControlsStylesCode
         {
             get { return _InputControlsStylesCode; }
             set { _InputControlsStylesCode = value; }
         }

         private string _ServerQueryOperationObjectCode = string.Empty;
         /// <summary>
         /// Server端进行查询操作的对象代码
         /// </summary>
         [Category("新增")]
         [Description("Server端进行查询操作的对象代码")]
         public string ServerQueryOperationObjectCode
         {
             get { return _ServerQueryOperationObjectCode; }
             set { _ServerQueryOperationObjectCode = value; }
         }
         private string _ServerUpdateOperationObjectCode = string.Empty;
         /// <summary>
         /// Server端进行修改操作的对象代码
         /// </summary>
         [Category("新增")]
         [Description("Server端进行修改操作的对象代码")]
         public string ServerUpdateOperationObjectCode
         {
             get { return _ServerUpdateOperationObjectCode; }
             set { _ServerUpdateOperationObjectCode = value; }
         }
         private string _OperationColumnID = string.Empty;




         /// <summary>
         /// These hold the current year and period read by QueryCurrYearPeriod. If the server
         /// returns no row they stay empty, so the period built from them is only ".".
         /// </summary>
         private string BeginKjYear = "";
         private string BeginPeriod = "";


        private System.ComponentModel.IContainer components = null;

        public Cwzz_VoucherNumberChange()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();

        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Cwzz_VoucherNumberChange));
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolBarBase = new System.Windows.Forms.ToolBar();
            this.PrintSetButton = new System.Windows.Forms.ToolBarButton();
            this.PrintButton = new System.Windows.Forms.ToolBarButton();
            this.PrintViewButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton = new System.Windows.Forms.ToolBarButton();
            this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
            this.ExitButton = new System.Windows.Forms.ToolBarButton();
            this.imageListBase = new System.Windows.Forms.ImageList(this.components);
            this.gridInputFixedRow = new GridInput();
            this.panel2 = new System.Windows.Forms.Panel();

         
          
          
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridInputFixedRow)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.Controls.Add(this.toolBarBase);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(656, 42);
            this.panel1.TabIndex = 13;
            // 
            // toolBarBase
            // 
            this.toolBarBase.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.toolBarBase.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.PrintSetButton,
            this.PrintButton,
            this.PrintViewButton,
            this.toolBarButton,
            this.SysHelpButton,
            this.ExitButton});
            this.toolBarBase.ButtonSize = new System.Drawing.Size(37, 39);
            this.toolBarBase.Divider = false;
            this.toolBarBase.Dock = System.Windows.Forms.DockStyle.None;
            this.toolBarBase.DropDownArrows = true;
            this.toolBarBase.ImageList = this.imageListBase;
            this.toolBarBase.Location = new System.Drawing.Point(10, 1);
            this.toolBarBase.Name = "toolBarBase";
            this.toolBarBase.ShowToolTips = true;
            this.toolBarBase.Size = new System.Drawing.Size(657, 43);
            this.toolBarBase.TabIndex = 13;
            this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarBase_ButtonClick);
            // 
            // PrintSetButton
            // 
            this.PrintSetButton.ImageIndex = 1;
            this.PrintSetButton.Tag = "PrintSetButton";
            this.PrintSetButton.Text = "设置"; 
            this.PrintSetButton.ToolTipText = "打印设置";
			// 
			// PrintButton
			// 
			this.PrintButton.ImageIndex = 0;
			this.PrintButton.Tag = "PrintButton";
			this.PrintButton.Text = "打印"; 
			this.PrintButton.ToolTipText = "打印当前表格内容";
			// 
			// PrintViewButton
			// 
			this.PrintViewButton.ImageIndex = 2;
			this.PrintViewButton.Tag = "PrintViewButton";
			this.PrintViewButton.Text = "预览"; 
			this.PrintViewButton.ToolTipText = "打印预览";
			// 
			// toolBarButton
			// 
			this.toolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// SysHelpButton
			// 
			this.SysHelpButton.ImageIndex = 9;
			this.SysHelpButton.Tag = "SysHelpButton";
			this.SysHelpButton.Text = "帮助"; 
			this.SysHelpButton.ToolTipText = "系统帮助信息(F1)";
			// 
			// ExitButton
			// 
			this.ExitButton.ImageIndex = 10;
			this.ExitButton.Tag = "ExitButton";
			this.ExitButton.Text = "退出";
			// 
			// imageListBase
			// 
			this.imageListBase.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageListBase.ImageSize = new System.Drawing.Size(20, 20);
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			this.imageListBase.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(213)), ((System.Byte)(221)), ((System.Byte)(231)));
            // 
            // gridInputFixedRow
            // 
            this.gridInputFixedRow.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.FixedOnly;
            this.gridInputFixedRow.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.gridInputFixedRow.BackColor = System.Drawing.SystemColors.Window;
            this.gridInputFixedRow.CellButtonImage = ((System.Drawing.Image)(resources.GetObject("gridInputFixedRow.CellButtonImage")));
            this.gridInputFixedRow.Colmns = null;
			this.gridInputFixedRow.ColumnInfo = "5,1,0,0,0,75,Columns:";
            this.gridInputFixedRow.CopyOperation = false;
            this.gridInputFixedRow.DataRows = 8;
            this.gridInputFixedRow.DataTableName = "";
            this.gridInputFixedRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridInputFixedRow.FixedRowHeigth = 21;
            this.gridInputFixedRow.ForeColor = System.Drawing.SystemColors.WindowText;
            this.gridInputFixedRow.GridDataSource = null;
            this.gridInputFixedRow.GridStylesCode = "";
			this.gridInputFixedRow.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
			this.gridInputFixedRow.Location = new System.Drawing.Point(0, 0);
            this.gridInputFixedRow.Name = "gridInputFixedRow";
            this.gridInputFixedRow.OperationState = 0;
            this.gridInputFixedRow.Print = false;
            this.gridInputFixedRow.ReferenceDataOperation = false;
            this.gridInputFixedRow.Resume = true;
            this.gridInputFixedRow.ReturnData = true;
            this.gridInputFixedRow.RowHeigth = 21;
            this.gridInputFixedRow.Rows.Count = 9;
            this.gridInputFixedRow.SelectColumnName = "";
            this.gridInputFixedRow.ShowDelete = false;
            this.gridInputFixedRow.ShowErrMessage = false;
            this.gridInputFixedRow.ShowFixedRowInput = false;
            this.gridInputFixedRow.ShowInsert = false;
            this.gridInputFixedRow.ShowSelectColumn = false;
            this.gridInputFixedRow.ShowSumGrid = false;
            this.gridInputFixedRow.Size = new System.Drawing.Size(656, 354);            this.gridInputFixedRow.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Fixed{BackColor:Control;ForeColor:ControlText;Border:Flat,1,ControlDark,Both;}\tHighlight{BackC" +
                    "olor:Highlight;ForeColor:HighlightText;}\tSearch{BackColor:Highlight;ForeColor:H" +
                    "ighlightText;}\tFrozen{BackColor:Beige;}\tEmptyArea{BackColor:AppWorkspace;Border:" +
                    "Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubt" +
                    "otal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor:ControlD" +
                    "arkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White;" +
                    "}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackColor:Co" +
                    "ntrolDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:W" +
                    "hite;}\t");
            this.gridInputFixedRow.StylesData = null;
            this.gridInputFixedRow.StylesDataColmns = null;
            this.gridInputFixedRow.StylesDatas = null;
            this.gridInputFixedRow.SumGridBackColor = System.Drawing.Color.Empty;
            this.gridInputFixedRow.SumLabel = "";
            this.gridInputFixedRow.TabIndex = 16;
            this.gridInputFixedRow.RowEditChange += new ZENLEREX.Win.UserControl.GridInput.RowChangeEventHandler(this.gridInputFixedRow_RowEditChange);
            this.gridInputFixedRow.Leave += new System.EventHandler(this.gridInputFixedRow_Leave);
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.gridInputFixedRow);
            this.panel2.Location = new System.Drawing.Point(0, 78);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(656, 354);
            this.panel2.TabIndex = 17;
            // 
            // Cwzz_VoucherNumberChange
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(234)), ((System.Byte)(236)), ((System.Byte)(243)));
            this.ClientSize = new System.Drawing.Size(656, 429);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "Cwzz_VoucherNumberChange";
            this.StateExplain = false;
            this.InputComboBoxSelectedIndexChanged += new System.EventHandler(this.Cwzz_VoucherNumberChange_InputComboBoxSelectedIndexChanged);
            this.Load += new System.EventHandler(this.Cwzz_VoucherNumberChange_Load);
                      
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridInputFixedRow)).EndInit();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


        private void Cwzz_VoucherNumberChange_Load(object sender, System.EventArgs e)
        {
            // These codes are set here, before any query or save, because QueryOperation and
            // SaveRow build their requests from them.
            ServerQueryOperationObjectCode = "Cwzz_VoucherNumberChange_QueryAll";
            ServerUpdateOperationObjectCode = "Cwzz_VoucherNumberChange_Update";
            InputControlsStylesCode = "Cwzz_VoucherNumberChange";
            // The style code must be set first, because it is passed to this call and later used
            // by the print operations.
            CommonlyInputInitialize(InputControlsStylesCode, 0);
            if (!this.SecurityOperation())
            {
                this.gridInputFixedRow.AllowEditing = false;
                // The flag is cleared as well as editing, so a later change of period cannot
                // switch editing back on for an operator without permission.
                this.bSecurity = false;
            }
            this.QueryCurrYearPeriod();
            InputComboBox comboBoxYearPeriod = (InputComboBox)CommonFunction.FindControl(this, "YearPeriod");
            // The period is padded to two digits, so a period of "3" shows as year plus ".03".
            // This matches the format the selection handler compares against.
            comboBoxYearPeriod.Value = this.BeginKjYear + "." + this.BeginPeriod.PadLeft(2, '0');
            // The handler is called directly so the first load fills the grid and applies the
            // editing rules without waiting for a user selection.
            Cwzz_VoucherNumberChange_InputComboBoxSelectedIndexChanged(comboBoxYearPeriod, null);
 
        }

        public void QueryCurrYearPeriod()
        {
            //进行查询操作
            AccessDataSet ads = new AccessDataSet();
            // This fixed object code asks the server for the current accounting year and period.
            // Only the first returned row is read.
            DataSet dsIn = ads.CreatInDataSet("Cwzz_BookIn_GetPeriod");
            DataSet dsOut = new DataSet();

            if (StaticVariable.sZENLEREXWebService.Execute(dsIn, ref dsOut))
            {
                if (dsOut.Tables["ReturnTable"].Rows.Count > 0)
                {
                    BeginKjYear = dsOut.Tables["ReturnTable"].Rows[0]["KjYear"].ToString().Trim();
                    BeginPeriod = dsOut.Tables["ReturnTable"].Rows[0]["Period"].ToString().Trim();
                }
            }
            else
            {
                // On failure the server's message comes from the first row of its Exception table.
                MessageWindow.Show(dsOut.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void QueryOperation()
        {
            InputComboBox comboBoxYearPeriod = (InputComboBox)CommonFunction.FindControl(this, "YearPeriod");
            //进行查询操作
            AccessDataSet ads = new AccessDataSet();
            DataSet dsIn = ads.CreatInDataSet(this.ServerQueryOperationObjectCode);

            //转化为DataSet
            DataTable dt = new DataTable("QueryCondition");
            dt.Columns.Add("Name");
            dt.Columns.Add("Value");

            DataRow dr = dt.NewRow();
            dr["Name"] = "YearPeriod";
            // The dot is removed before sending, so a value such as year plus ".07" is sent as the
            // year followed by "07".
            dr["Value"] = comboBoxYearPeriod.Value.ToString().Trim().Replace(".", "");
            dt.Rows.Add(dr);
            dsIn.Tables.Add(dt);

            DataSet dsOut = new DataSet();
            if (StaticVariable.sZENLEREXWebService.Execute(dsIn, ref dsOut))
            {
                // The grid is bound to the BaseSetDataTable table of the reply.
                gridInputFixedRow.GridDataSource = dsOut.Tables["BaseSetDataTable"];
            }
            else
            {
                // A failed query empties the grid, so no row of the previous period stays to be
                // edited and saved under the newly chosen one.
                gridInputFixedRow.GridDataSource = null;
                MessageWindow.Show(dsOut.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        private void toolBarBase_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {

            // The separator button has no tag, so a click on it ends here.
            if (e.Button.Tag == null)
                return;

            switch (e.Button.Tag.ToString())
            {
                case "SysHelpButton":

                    //帮助按钮
                    System.Windows.Forms.SendKeys.Send("{F1}");
                    break;
                case "ExitButton":

                    //退出
                    this.Close();
                    break;
                case "PrintSetButton":

                    //打印设置
                    PrintSetButtonOperation();
                    break;
                case "PrintButton":

                    //打印
                    PrintButtonOperation();
                    break;
                case "PrintViewButton":

                    //打印预览
                    PrintViewButtonOperation();
                    break;

               
                default :

                    break;
            }
        }


        /// <summary>
        /// 打印设置
        /// </summary>
        private void PrintSetButtonOperation()
        {            
            PrintSetupOperation(this.InputControlsStylesCode);
        }

        //预览
        private void PrintViewButtonOperation()
        {
            //打印预览
            PrintViewOperation(this.InputControlsStylesCode, this.gridInputFixedRow);
        }
        //打印
        private void PrintButtonOperation()
        {

            PrintOperation(this.InputControlsStylesCode,this.gridInputFixedRow);
        }

        private void gridInputFixedRow_RowEditChange(object sender, GridInput.RowChangeEventArgs e)
        {
            // A row is saved when the user moves off it after an edit. If the server rejects the
            // save, the move is cancelled and the cursor goes back to that row, so the user stays
            // on the unsaved change.
            if (!SaveRow(e.Row))
            {
                e.Cancel = true;
                this.gridInputFixedRow.Row = e.Row;
            }
        }

        private bool SaveRow(int CurrentRow)
        {
            InputComboBox comboBoxYearPeriod = (InputComboBox)CommonFunction.FindControl(this, "YearPeriod");
            AccessDataSet ads = new AccessDataSet();
            // The update request uses the same YearPeriod condition table as the query, so the row
            // is saved under the period that is currently selected.
            DataSet dsIn = ads.CreatInDataSet(this.ServerUpdateOperationObjectCode);

            //转化为DataSet
            DataTable dt = new DataTable("QueryCondition");
            dt.Columns.Add("Name");
            dt.Columns.Add("Value");

            DataRow dr = dt.NewRow();
            dr["Name"] = "YearPeriod";
            dr["Value"] = comboBoxYearPeriod.Value.ToString().Trim().Replace(".", "");
            dt.Rows.Add(dr);
            dsIn.Tables.Add(dt);

            // The edited row is sent as a second table next to the condition table.
            dsIn.Tables.Add(this.gridInputFixedRow.GetGridRowData(CurrentRow));
            DataSet dsOut = new DataSet();
            if (StaticVariable.sZENLEREXWebService.Execute(dsIn, ref dsOut))
            {

                return true;
            }
            else
            {
                // The error text is taken from the reply's Exception table. A false return makes
                // the edit handler keep the row.
                MessageWindow.Show(dsOut.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }

        }

        /// <summary>
        /// This flag starts true and is cleared only when the permission check fails on load. The
        /// selection handler reads it on every period change.
        /// </summary>
        private bool bSecurity = true;
       
        //有权限的操作员可修改当前期间往后的期间。
        private void Cwzz_VoucherNumberChange_InputComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            // The grid is reloaded before the editing rules run, because the BookFlag check below
            // reads the new rows.
            QueryOperation();

            InputComboBox comboBoxYearPeriod = (InputComboBox)CommonFunction.FindControl(this, "YearPeriod");
            // The comparison works as a string comparison because both periods are padded to two
            // digits. Period "10" sorts after "09". Without padding, ".9" would sort after ".10".
            string BeginYearPeriod = this.BeginKjYear + "." + this.BeginPeriod.PadLeft(2, '0');

            // Editing is allowed only for the current period or a later one, and only when the
            // permission check passed.
            if (comboBoxYearPeriod.Value.CompareTo(BeginYearPeriod) >= 0 && bSecurity)
            {
                gridInputFixedRow.AllowEditing = true;
            }
            else
            {
                gridInputFixedRow.AllowEditing = false;
            }

            // The BookFlag check runs only when the grid has rows beyond its fixed rows.
            if (gridInputFixedRow.Rows.Count > gridInputFixedRow.Rows.Fixed)
            {
                // If row 1 has BookFlag set to "True", editing is turned off for the whole period,
                // whatever the period and permission checks decided above.
                if (gridInputFixedRow.Rows[1]["BookFlag"].ToString().Trim() == "True")
                    gridInputFixedRow.AllowEditing = false;
            }


        }

        private bool SecurityOperation()
        {
            string strClassName = "Cwzz_VoucherNumberChange";
            // The form's class name is used as the key for the permission check. The false
            // argument is passed through unchanged.
            return CommonFunction.Security(strClassName, false);
        }

        private void gridInputFixedRow_Leave(object sender, EventArgs e)
        {
            // When focus leaves the grid, its current row is set back to row 0.
            gridInputFixedRow.Row = 0;
        }
    }
}
