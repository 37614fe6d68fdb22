using System.Windows.Controls;

namespace TimeTrack.App.Views.Administration
{
    /// <summary>
    /// Interaction logic for AdministrationView.xaml
    /// </summary>
    public partial class AdministrationView : UserControl
    {
        public AdministrationView()
        {
            InitializeComponent();
        }
    }
}
