/*
 * Code-behind for a WPF user control: its constructor only calls InitializeComponent, which loads
 * the control's XAML-defined content.
 */
using System.Windows.Controls;

namespace TimeTrack.App.Views.Administration.Views.Attendance
{
    /// <summary>
    /// Interaction logic for DailyAttendanceView.xaml
    /// </summary>
    public partial class DailyAttendanceView : UserControl
    {
        public DailyAttendanceView()
        {
            InitializeComponent();
        }
    }
}
