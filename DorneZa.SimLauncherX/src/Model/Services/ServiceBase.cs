using GalaSoft.MvvmLight;

namespace DorneZa.SimLauncherX.Model.Services
{
    /// <summary>
    /// Base of the services: change notification for the view models that bind to their
    /// properties. Each service keeps its own logger.
    /// </summary>
    public abstract class ServiceBase : ObservableObject
    {
    }
}
