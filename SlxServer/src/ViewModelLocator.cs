/*
 * Registers MainViewModel with SimpleIoc once, in the static constructor, and makes SimpleIoc the
 * service locator. Main resolves the view model, and by default SimpleIoc returns the same
 * instance on each call.
 */
using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;

namespace SlxServer.ViewModel
{
    public class ViewModelLocator
    {
        static ViewModelLocator()
        {
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            SimpleIoc.Default.Register<MainViewModel>();
        }

        public MainViewModel Main {
            get { return ServiceLocator.Current.GetInstance<MainViewModel>(); }
        }


        public static void Cleanup()
        {
        }
    }
}
