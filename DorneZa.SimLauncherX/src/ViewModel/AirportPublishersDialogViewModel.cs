using GalaSoft.MvvmLight;

namespace DorneZa.SimLauncherX.ViewModel
{
    /// <summary>
    /// Registered in the ViewModelLocator (AirportPublishers); no dialog or code uses it yet.
    /// </summary>
    public class AirportPublishersDialogViewModel : ViewModelBase
    {
    }
}
