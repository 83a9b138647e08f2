using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.Utilities;
using System.Linq;

namespace DorneZa.SimLauncherX.Model
{
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Messaging;
    using System.IO;

    /// <summary>
    /// Weather settings of one flight, read from and written to the "Weather" section of the
    /// simulator config. Every change made through the WeatherType and WeatherTheme setters marks
    /// the parent flight dirty.
    /// </summary>
    public class Weather : ObservableObject
    {
        public const string WeatherTypePropertyName = "WeatherType";
        public const string WeatherThemePropertyName = "WeatherTheme";

        private WeatherTypes weatherType = WeatherTypes.UserDefined;
        private WeatherTheme weatherTheme;
        private int themeTime;
        private Flight parentFlight;

        /// <summary>
        /// Initializes a new instance of the Weather class.
        /// </summary>
        /// <param name="iniData"></param>
        public Weather(SimIniData iniData, Flight parentFlight)
        {
            // Store parent flight
            this.parentFlight = parentFlight;

            // Store reference to database
            var db = DatabaseService.GetContext();

            // Check if weather preset is set
            var weatherTypeName = iniData.Read<string>("Weather", WeatherTypePropertyName);

            // If no preset is set, a user defined weather preset is used
            if (string.IsNullOrWhiteSpace(weatherTypeName))
            {
                this.weatherType = WeatherTypes.UserDefined;
            }
            else
            {
                // A value that doesn't parse to a known weather type becomes Unknown rather than
                // failing. The theme lookup below then looks for a theme of type Unknown.
                this.weatherType = weatherTypeName.ToEnum(WeatherTypes.Unknown);
            }

            // If a user defined weather is defined, read theme
            if (this.weatherType == WeatherTypes.UserDefined)
            {
                var weatherName = iniData.Read<string>("Weather", "ThemeName");

                // If no theme file is specified, just use a default theme
                if (string.IsNullOrWhiteSpace(weatherName))
                {
                    this.weatherType = WeatherTypes.UserDefined;
                }
                else
                {
                    // Some themes are the same but differ the letter 'b' at the end of the file name
                    weatherName = weatherName.ToLower().TrimEnd('b');
                    // Matching is by substring on the lowered name with trailing 'b's removed, so
                    // "fair.wtb" matches a stored "fair.wt". The first match wins when several
                    // file names contain it.
                    this.weatherTheme = db.WeatherThemes.Where(x => x.FileName.Contains(weatherName)).FirstOrDefault();

                    // If no theme could be found in the array, use default theme
                    if (this.weatherTheme == null)
                    {
                        this.weatherType = WeatherTypes.UserDefined;
                    }
                }

                // Theme time
                this.themeTime = iniData.Read<int>("Weather", "ThemeTime");
            }

            // If real world static or real world dynamic is set, find theme that corresponds
            if (this.weatherType != WeatherTypes.UserDefined)
            {
                // A non-user-defined type ignores any stored theme name and takes the first theme
                // of that type, which may be null.
                this.weatherTheme = db.WeatherThemes.FirstOrDefault(wt => wt.Type == this.weatherType);
            }
        }

        /// <summary>
        /// Store weather settings in FSX.cfg file
        /// </summary>
        /// <param name="f"></param>
        public void Save(SimIniData f, Profile profile)
        {
            // Prepar3D never supports a real world weather
            if (profile.IsPrepar3dProfile)
            {
                // Real world types are downgraded in memory as well as in the file, so this object
                // stays UserDefined after saving a Prepar3D profile.
                if (this.weatherType == WeatherTypes.RealWorldStatic || this.weatherType == WeatherTypes.RealWorldDynamic)
                {
                    this.weatherType = WeatherTypes.UserDefined;
                }
            }

            f.Write("Weather", WeatherTypePropertyName, (int)this.weatherType);

            // If user defined weather selected, add theme to config file
            if (this.weatherType == WeatherTypes.UserDefined)
            {
                // The name is written relative to the "weather" folder. If FileName has no
                // "weather" segment, or the "b" variant doesn't exist on disk, the fair theme is
                // written instead.
                var pos = this.weatherTheme != null ? this.weatherTheme.FileName.IndexOf("weather") : -1;

                // weatherTheme.FileName requires a lower case b in the filename
                if (pos >= 0 && File.Exists(Path.Combine(profile.SimPath, this.weatherTheme.FileName.TrimStart('\\')) + "b"))
                {
                    f.Write("Weather", "ThemeName", this.weatherTheme.FileName.Substring(pos) + "b");
                }
                else
                {
                    // Use a default theme if whatever is in the database, doesn't exist
                    f.Write("Weather", "ThemeName", "weather\\themes\\fair.wtb");
                }

                f.Write("Weather", "ThemeTime", this.themeTime);
            }
            else
            {
                // Remove theme name to add "default" theme in FSX
                f.Sections["weather"].RemoveKey("ThemeName");
                // The "weather" section must already exist here, because it is indexed directly.
                f.Sections["weather"].RemoveKey("ThemeTime");
            }
        }

        public WeatherTypes WeatherType
        {
            get
            {
                return this.weatherType;
            }

            set
            {
                if (this.weatherType == value)
                {
                    return;
                }

                // The matching theme is assigned before the change is raised, so listeners that
                // react to the type change see the new theme. Assigning it can send its own
                // theme-changed message.
                RaisePropertyChanging(WeatherTypePropertyName);
                this.weatherType = value;
                this.parentFlight.IsDirty = true;

                // Update weatherTheme when corresponding theme in combobox
                this.WeatherTheme = DatabaseService.GetContext().WeatherThemes.OrderBy(x => x.Title).FirstOrDefault(x => x.Type == this.weatherType);

                RaisePropertyChanged(WeatherTypePropertyName);
            }
        }

        /// <summary>
        /// Gets or sets the time of the weather theme.
        /// </summary>
        public int ThemeTime
        {
            get
            {
                return this.themeTime;
            }

            set
            {
                // Changing the time doesn't mark the flight dirty, unlike the type and theme
                // setters.
                this.themeTime = value;
            }
        }

        public WeatherTheme WeatherTheme
        {
            get
            {
                return this.weatherTheme;
            }

            set
            {
                if (this.weatherTheme == value)
                {
                    return;
                }

                // Since this object might be the same in both instances,
                // ids are compared to be certain that these aren't the same.
                // This happens when multiple concurrent binding notifications pass.
                if (this.weatherTheme != null && value != null && this.weatherTheme.Id == value.Id)
                {
                    return;
                }

                this.RaisePropertyChanging(WeatherThemePropertyName);
                this.weatherTheme = value;
                this.parentFlight.IsDirty = true;

                // The message is sent before the property-changed notification.
                Messenger.Default.Send(new WeatherThemeChangedMessage(this, this.weatherTheme));

                this.RaisePropertyChanged(WeatherThemePropertyName);
            }
        }

        public override string ToString()
        {
            if (this.weatherType == WeatherTypes.UserDefined)
            {
                if (this.weatherTheme == null)
                {
                    return "[Unknown weather theme]";
                }

                return this.weatherTheme.Title;
            }
            
            return this.weatherType.ToDescription();
        }
    }
}
