/*
 * Main window that receives its view model through the constructor; closing it shuts the
 * application down.
 */
using System;
using System.Windows;

namespace TimeTrack.App
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow(MainWindowViewModel mainWindowViewModel)
        {
            InitializeComponent();
            // Bindings in the window's XAML resolve against this view model.
            DataContext = mainWindowViewModel;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            Application.Current.Shutdown();
        }
    }
}
