using GalaSoft.MvvmLight;

namespace DorneZa.SimLauncherX.Model.Entities
{
    /// <summary>
    /// One slice of the FPS colour chart: the share in percent of the samples in the red, orange or green band.
    /// </summary>
    public class FpsColorRecord : ObservableObject
    {
        /// <summary>
        /// The <see cref="Color" /> property's name.
        /// </summary>
        public const string ColorPropertyName = "Color";

        private string color;

        /// <summary>
        /// The band's colour name (Red, Orange or Green).
        /// </summary>
        public string Color
        {
            get
            {
                return color;
            }
            set
            {
                if (color == value)
                {
                    return;
                }

                RaisePropertyChanging(ColorPropertyName);
                color = value;
                RaisePropertyChanged(ColorPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="Percentage" /> property's name.
        /// </summary>
        public const string PercentagePropertyName = "Percentage";

        private double percentage;

        /// <summary>
        /// The band's share of the samples, in percent.
        /// </summary>
        public double Percentage
        {
            get
            {
                return percentage;
            }
            set
            {
                if (percentage == value)
                {
                    return;
                }

                RaisePropertyChanging(PercentagePropertyName);
                percentage = value;
                RaisePropertyChanged(PercentagePropertyName);
            }
        }
    }
}
