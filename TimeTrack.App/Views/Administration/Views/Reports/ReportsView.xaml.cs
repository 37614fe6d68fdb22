using System.Windows.Controls;

namespace TimeTrack.App.Views.Administration.Views.Reports
{
    /// <summary>
    /// Interaction logic for ReportsView.xaml
    /// </summary>
    public partial class ReportsView : UserControl
    {
        public ReportsView()
        {
            InitializeComponent();
        }
    }
}
