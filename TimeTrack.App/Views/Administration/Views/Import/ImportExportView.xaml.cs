/*
 * Code-behind for a WPF user control whose constructor only loads its XAML content via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace TimeTrack.App.Views.Administration.Views.Import
{
    /// <summary>
    /// Interaction logic for ImportExportView.xaml
    /// </summary>
    public partial class ImportExportView : UserControl
    {
        public ImportExportView()
        {
            InitializeComponent();
        }
    }
}
