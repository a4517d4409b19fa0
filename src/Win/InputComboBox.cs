using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl
{
    public class InputComboBox : ComboBox
    {
        public InputComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        // The selected item; setting it selects the item of that text.
        public string Value
        {
            get { return Text; }
            set { SelectedItem = value; }
        }
    }
}
