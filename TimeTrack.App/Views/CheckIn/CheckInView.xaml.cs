/*
 * Check-in user control with no logic of its own beyond loading its XAML; any behaviour comes from
 * the markup or its data context.
 */
using System.Windows;
using System.Windows.Controls;
using TimeTrack.Business.Managers;
using TimeTrack.Data.Models;
using TimeTrack.Data.Repositories;
using TimeTrack.Data.Services;

namespace TimeTrack.App.Views.CheckIn
{
    /// <summary>
    /// Interaction logic for CheckInView.xaml
    /// </summary>
    public partial class CheckInView : UserControl
    {

        public CheckInView()
        {
            InitializeComponent();
        }

    }
}
