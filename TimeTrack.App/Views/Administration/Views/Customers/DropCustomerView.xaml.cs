/*
 * WPF user control that has no logic beyond loading its XAML layout.
 */
using System.Windows.Controls;

namespace TimeTrack.App.Views.Administration.Views.Customers
{
    public partial class DropCustomerView : UserControl
    {
        public DropCustomerView()
        {
            // Builds the XAML-defined elements; they don't exist before this call.
            InitializeComponent();
        }
    }
}
