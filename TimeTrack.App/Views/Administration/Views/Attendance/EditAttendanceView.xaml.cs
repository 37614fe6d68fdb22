/*
 * Code-behind for a WPF user control whose constructor only calls InitializeComponent to load the
 * layout defined in XAML.
 */
using System.Windows.Controls;

namespace TimeTrack.App.Views.Administration.Views.Attendance
{
    /// <summary>
    /// Interaction logic for EditAttendanceView.xaml
    /// </summary>
    public partial class EditAttendanceView : UserControl
    {
        public EditAttendanceView()
        {
            InitializeComponent();
        }
    }
}
