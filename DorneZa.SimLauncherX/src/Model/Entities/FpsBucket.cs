using GalaSoft.MvvmLight;

namespace DorneZa.SimLauncherX.Model.Entities
{
    /// <summary>
    /// One bar of the FPS histogram: how many samples rounded to Fps, and their share of all samples in percent.
    /// </summary>
    public class FpsBucket : ObservableObject
    {
        /// <summary>
        /// The <see cref="Fps" /> property's name.
        /// </summary>
        public const string FpsPropertyName = "Fps";

        private int fps;

        /// <summary>
        /// The frame rate of the bucket.
        /// </summary>
        public int Fps
        {
            get
            {
                return fps;
            }
            set
            {
                if (fps == value)
                {
                    return;
                }

                RaisePropertyChanging(FpsPropertyName);
                fps = value;
                RaisePropertyChanged(FpsPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="Count" /> property's name.
        /// </summary>
        public const string CountPropertyName = "Count";

        private int count;

        /// <summary>
        /// The number of samples in the bucket.
        /// </summary>
        public int Count
        {
            get
            {
                return count;
            }
            set
            {
                if (count == value)
                {
                    return;
                }

                RaisePropertyChanging(CountPropertyName);
                count = value;
                RaisePropertyChanged(CountPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="Percentage" /> property's name.
        /// </summary>
        public const string PercentagePropertyName = "Percentage";

        private double percentage;

        /// <summary>
        /// The bucket's share of all samples, in percent.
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
