using System.Linq;
using CommonServiceLocator;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace SimLauncherX.Tests
{
    public class ViewModelLocatorTests
    {
        // The start (App's Locator resource): the services the view models take resolve to the program's own classes.
        [Fact]
        public void LocatorResolvesTheServicesToTheProgramsClasses()
        {
            DesignMode.Off();
            // The constructor registers the services with ServiceLocator. The instance itself is
            // not kept.
            new ViewModelLocator();
            object[] services =
            {
                ServiceLocator.Current.GetInstance<IProfileService>(), ServiceLocator.Current.GetInstance<IFlightService>(),
                ServiceLocator.Current.GetInstance<IFlightPlanService>(), ServiceLocator.Current.GetInstance<IDatabaseService>(),
                ServiceLocator.Current.GetInstance<ISimConnectService>()
            };
            Assert.Equal(new[] { typeof(ProfileService), typeof(FlightService), typeof(FlightPlanService), typeof(DatabaseService), typeof(SimConnectService) },
                services.Select(x => x.GetType()));
            // Unregistering stops the services resolved here from receiving messages that later
            // tests send.
            foreach (object service in services)
            {
                Messenger.Default.Unregister(service);
            }
        }
    }
}
