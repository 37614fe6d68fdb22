/*
 * Points the common service locator at MVVM Light's SimpleIoc default container and registers
 * MainViewModel, which the Main property then resolves from that container.
 */
using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;

namespace TimeTrack.App.ViewModel
{
    public class ViewModelLocator
    {
        public ViewModelLocator()
        {
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            SimpleIoc.Default.Register<MainViewModel>();
        }

        public MainViewModel Main => ServiceLocator.Current.GetInstance<MainViewModel>();

        public static void Cleanup()
        {
        }
    }
}
