/*
 * Code-behind for a WPF user control; its constructor only runs InitializeComponent to build the
 * XAML content.
 */
using System.Windows.Controls;

namespace TimeTrack.App.Views.Administration.Views.Customers
{
    /// <summary>
    /// Interaction logic for CustomersView.xaml
    /// </summary>
    public partial class CustomersView : UserControl
    {
        public CustomersView()
        {
            InitializeComponent();
        }
    }
}
