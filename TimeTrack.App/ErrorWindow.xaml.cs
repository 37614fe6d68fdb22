/*
 * Error window whose closing shuts down the whole application through
 * Application.Current.Shutdown, after the base close handling has run.
 */
using System;
using System.Windows;

namespace TimeTrack.App
{
    /// <summary>
    /// Interaction logic for ErrorWindow.xaml
    /// </summary>
    public partial class ErrorWindow : Window
    {
        public ErrorWindow()
        {
            InitializeComponent();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            Application.Current.Shutdown();
        }
    }
}
