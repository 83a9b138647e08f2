using System.ComponentModel;
using System.IO;
using DorneZa.SimLauncherX.Model.Common;

namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// A weather theme of the simulator (Weather\themes\*.wt, an INI file whose [Theme] section holds
    /// Title, Description and Picture) or one of the built-in real world and user defined entries.
    /// Stored in the database; FileName is lower case and relative to the simulator folder once stored.
    /// </summary>
    public class WeatherTheme : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private int id;
        private string title;
        private string description;
        private string picture;
        private string fileName;
        private WeatherTypes type;

        public WeatherTheme()
        {
        }

        /// <summary>
        /// Reads a theme file. A theme without a title is named after its file.
        /// </summary>
        public WeatherTheme(string wtFile, Profile profile)
        {
            var data = new SimIniData(wtFile);
            this.type = WeatherTypes.Theme;
            this.fileName = wtFile;
            this.title = data.Read<string>("Theme", "Title");
            if (string.IsNullOrWhiteSpace(this.title))
            {
                this.title = Path.GetFileNameWithoutExtension(wtFile);
            }
            this.description = data.Read<string>("Theme", "Description") ?? string.Empty;
            this.picture = data.Read<string>("Theme", "Picture") ?? string.Empty;
        }

        public virtual int Id
        {
            get { return this.id; }
            set { this.Set(ref this.id, value, "Id"); }
        }

        public virtual string Title
        {
            get { return this.title; }
            set { this.Set(ref this.title, value, "Title"); }
        }

        public virtual string Description
        {
            get { return this.description; }
            set { this.Set(ref this.description, value, "Description"); }
        }

        public virtual string Picture
        {
            get { return this.picture; }
            set { this.Set(ref this.picture, value, "Picture"); }
        }

        public virtual string FileName
        {
            get { return this.fileName; }
            set { this.Set(ref this.fileName, value, "FileName"); }
        }

        public virtual WeatherTypes Type
        {
            get { return this.type; }
            set { this.Set(ref this.type, value, "Type"); }
        }

        public override string ToString()
        {
            return this.title;
        }

        private void Set<T>(ref T field, T value, string propertyName)
        {
            if (Equals(field, value))
            {
                return;
            }

            OnPropertyChanging(propertyName);
            field = value;
            OnPropertyChanged(propertyName);
        }

        public event PropertyChangingEventHandler PropertyChanging;

        protected virtual void OnPropertyChanging(string propertyName)
        {
            if (this.PropertyChanging != null)
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
