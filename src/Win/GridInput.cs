using System.Data;
using System.Drawing;
using C1.Win.C1FlexGrid;

namespace ZENLEREX.Win.UserControl
{
    public class GridInput : C1FlexGrid
    {
        public delegate void RowChangeEventHandler(object sender, RowChangeEventArgs e);

        public class RowChangeEventArgs
        {
            public int Row;
            public bool Cancel;
        }

        // Raised for an edited row before the cursor leaves it; Cancel keeps the cursor on the row.
        public event RowChangeEventHandler RowEditChange;

        private bool rowEdited;
        private DataTable gridDataSource;

        public DataTable GridDataSource
        {
            get { return gridDataSource; }
            set
            {
                rowEdited = false;
                gridDataSource = value;
                DataSource = value;
            }
        }

        public Image CellButtonImage { get; set; }
        public object Colmns { get; set; }
        public bool CopyOperation { get; set; }
        public int DataRows { get; set; }
        public string DataTableName { get; set; }
        public int FixedRowHeigth { get; set; }
        public string GridStylesCode { get; set; }
        public int OperationState { get; set; }
        public bool Print { get; set; }
        public bool ReferenceDataOperation { get; set; }
        public bool Resume { get; set; }
        public bool ReturnData { get; set; }
        public int RowHeigth { get; set; }
        public string SelectColumnName { get; set; }
        public bool ShowDelete { get; set; }
        public bool ShowErrMessage { get; set; }
        public bool ShowFixedRowInput { get; set; }
        public bool ShowInsert { get; set; }
        public bool ShowSelectColumn { get; set; }
        public bool ShowSumGrid { get; set; }
        public object StylesData { get; set; }
        public object StylesDataColmns { get; set; }
        public object StylesDatas { get; set; }
        public Color SumGridBackColor { get; set; }
        public string SumLabel { get; set; }

        // A one-row table with the columns of GridDataSource and the row's values as edited.
        public DataTable GetGridRowData(int row)
        {
            DataTable rowData = GridDataSource.Clone();
            DataRow dataRow = rowData.NewRow();
            foreach (DataColumn column in rowData.Columns)
                dataRow[column] = Rows[row][column.ColumnName];
            rowData.Rows.Add(dataRow);
            return rowData;
        }

        protected override void OnAfterEdit(RowColEventArgs e)
        {
            base.OnAfterEdit(e);
            rowEdited = true;
        }

        protected override void OnBeforeRowColChange(RangeEventArgs e)
        {
            base.OnBeforeRowColChange(e);
            if (!rowEdited || e.NewRange.r1 == e.OldRange.r1 || RowEditChange == null)
                return;
            RowChangeEventArgs args = new RowChangeEventArgs { Row = e.OldRange.r1 };
            RowEditChange(this, args);
            e.Cancel = args.Cancel;
            rowEdited = args.Cancel;
        }
    }
}
