/*
 * Code-behind for a WPF user control; the constructor just loads the XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace TimeTrack.App.Views.Administration.Views.Customers
{
    /// <summary>
    /// Interaction logic for CustomerEditView.xaml
    /// </summary>
    public partial class CustomerEditView : UserControl
    {
        public CustomerEditView()
        {
            InitializeComponent();
        }
    }
}
