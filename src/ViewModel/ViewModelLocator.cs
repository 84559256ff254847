/*
 * Sets up MVVM Light's SimpleIoc as the service locator once, in the static constructor,
 * registering DataService as IDataService and MainViewModel.
 */
using CommonServiceLocator;
using FillBlank.Model;

namespace FillBlank.ViewModel
{
    public class ViewModelLocator
    {
        private static MainViewModel _main;
        static ViewModelLocator()
        {
            ServiceLocator.SetLocatorProvider(() => GalaSoft.MvvmLight.Ioc.SimpleIoc.Default);

            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Register<IDataService, DataService>();

            GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.Register<MainViewModel>();
        }

        public MainViewModel Main
        {
            get
            {
                // SimpleIoc caches the default instance, so each read returns the same
                // MainViewModel.
                _main = ServiceLocator.Current.GetInstance<MainViewModel>();
                return _main;
            }
        }

        public static void Cleanup()
        {
        }
    }
}
