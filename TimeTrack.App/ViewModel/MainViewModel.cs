using System.Windows.Controls;
using GalaSoft.MvvmLight;

namespace TimeTrack.App.ViewModel
{
    /// <summary>
    /// This class contains properties that the main View can data bind to.
    /// 
    /// See http://www.mvvmlight.net
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the MainViewModel class.
        /// </summary>
        public MainViewModel()
        {
        }
    }
}
