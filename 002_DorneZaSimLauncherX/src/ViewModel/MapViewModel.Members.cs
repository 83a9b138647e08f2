using System.Collections.ObjectModel;
using DorneZa.SimLauncherX.Common;
using GalaSoft.MvvmLight;

namespace DorneZa.SimLauncherX.ViewModel
{
    public partial class MapViewModel : ViewModelBase
    {
        /// <summary>
        /// The <see cref="MapHelperClasses" /> property's name.
        /// </summary>
        public const string MapHelperClassesPropertyName = "MapHelperClasses";

        private ObservableCollection<MapHelper> mapHelperClasses = new ObservableCollection<MapHelper>();

        /// <summary>
        /// The helpers that put information on the map (the weather helpers first).
        /// </summary>
        public ObservableCollection<MapHelper> MapHelperClasses
        {
            get { return mapHelperClasses; }
            set
            {
                if (mapHelperClasses == value)
                {
                    return;
                }

                RaisePropertyChanging(MapHelperClassesPropertyName);
                mapHelperClasses = value;
                RaisePropertyChanged(MapHelperClassesPropertyName);
            }
        }
    }
}
