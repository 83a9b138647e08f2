/*
 * Camera holds the settings of one camera view: a GUID, an initial zoom, translation and rotation
 * strings, and also a title, an aircraft link, a default flag and an id. It can be filled from
 * parsed ini data under a section named "Camera.<window>.<camera>", and Save writes the four ini
 * values back to such a section. The properties other than CameraNumber and WindowNumber raise
 * PropertyChanging before a change and PropertyChanged after it. They do so only when the new
 * value differs from the stored one.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Telerik.OpenAccess;
using DorneZa.SimLauncherX.Model.Common;


namespace DorneZa.SimLauncherX.Model
{
    public class Camera : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private int windowNumber;
        private int cameraNumber;
        private string title;
        private string guid;
        private double initialZoom;
        private Nullable<int> aircraftId;
        private bool isDefault;
        private string translation;
        private string rotation;
        private int id;
        private AircraftType aircraftType;

        /// <summary>
        /// The window and camera numbers are set on the fields directly. The other defaults go
        /// through the property setters, so they pass the change check. The zoom of 1.0 and the "0,
        /// 0, 0" vectors match the fallback that Save writes for blank vectors.
        /// </summary>
        public Camera()
        {
            windowNumber = 0;
            cameraNumber = 0;

            this.Guid = "";
            this.InitialZoom = 1.0;
            this.Translation = "0, 0, 0";
            this.Rotation = "0, 0, 0";
        }

        /// <summary>
        /// Reads four keys from the section built from the two numbers: for example, window 2 and
        /// camera 1 give "Camera.2.1". Title, AircraftId, IsDefault, Id and AircraftType are not
        /// read and keep their default values.
        /// </summary>
        public Camera(Common.SimIniData parsedData, int windowNumber, int cameraNumber)
        {
            this.windowNumber = windowNumber;
            this.cameraNumber = cameraNumber;

            this.Guid = parsedData.Read<String>("Camera." + windowNumber + "." + cameraNumber, "GUID");
            this.InitialZoom = parsedData.Read<double>("Camera." + windowNumber + "." + cameraNumber, "Zoom");
            this.Translation = parsedData.Read<String>("Camera." + windowNumber + "." + cameraNumber, "Translation");
            this.Rotation = parsedData.Read<String>("Camera." + windowNumber + "." + cameraNumber, "Rotation");
        }

        /// <summary>
        /// This property and WindowNumber are plain field wrappers that raise no change events, so
        /// listeners are not told when they are set.
        /// </summary>
        public int CameraNumber
        {
            get { return cameraNumber; }
            set { cameraNumber = value; }
        }


        public int WindowNumber
        {
            get { return windowNumber; }
            set { windowNumber = value; }
        }


        /// <summary>
        /// Stores this camera in the given ini data.
        /// </summary>
        public void Save(SimIniData f, int windowNumber, int cameraNumber)
        {
            // The section name is built from the parameters, not from the stored numbers. For
            // example, Save(f, 0, 3) writes to "Camera.0.3" whatever WindowNumber and CameraNumber
            // hold. Only Guid, Zoom, Translation and Rotation are written.
            f.Write<String>(String.Format("Camera.{0}.{1}", windowNumber, cameraNumber), "Guid", this.Guid);
            f.Write<Double>(String.Format("Camera.{0}.{1}", windowNumber, cameraNumber), "Zoom", this.InitialZoom);
            // A null, empty or whitespace-only Translation is written as "0, 0, 0", so the file
            // always gets a three-part value. Rotation gets the same treatment below, while Guid
            // and zoom are written as they are.
            f.Write<String>(String.Format("Camera.{0}.{1}", windowNumber, cameraNumber), "Translation",
                String.IsNullOrWhiteSpace(this.Translation) ? "0, 0, 0" : this.Translation);
            f.Write<String>(String.Format("Camera.{0}.{1}", windowNumber, cameraNumber), "Rotation",
                String.IsNullOrWhiteSpace(this.Rotation) ? "0, 0, 0" : this.Rotation);
        }

        public virtual System.String Title
        {
            get
            {
                return this.title;
            }
            set
            {
                // Strings are compared by value, so assigning the same text again raises no
                // events.
                if (this.title != value)
                {
                    this.OnPropertyChanging("Title");
                    this.title = value;
                    this.OnPropertyChanged("Title");
                }
            }
        }

        public virtual System.String Guid
        {
            get
            {
                return this.guid;
            }
            set
            {
                if (this.guid != value)
                {
                    this.OnPropertyChanging("Guid");
                    this.guid = value;
                    this.OnPropertyChanged("Guid");
                }
            }
        }

        public virtual System.Double InitialZoom
        {
            get
            {
                return this.initialZoom;
            }
            set
            {
                // The double comparison means assigning NaN always raises both events, because NaN
                // never equals itself.
                if (this.initialZoom != value)
                {
                    this.OnPropertyChanging("InitialZoom");
                    this.initialZoom = value;
                    this.OnPropertyChanged("InitialZoom");
                }
            }
        }

        public virtual System.Nullable<System.Int32> AircraftId
        {
            get
            {
                return this.aircraftId;
            }
            set
            {
                // The nullable comparison treats null and null as equal, but null and 0 as
                // different, so moving between those two values does raise events.
                if (this.aircraftId != value)
                {
                    this.OnPropertyChanging("AircraftId");
                    this.aircraftId = value;
                    this.OnPropertyChanged("AircraftId");
                }
            }
        }

        public virtual System.Boolean IsDefault
        {
            get
            {
                return this.isDefault;
            }
            set
            {
                if (this.isDefault != value)
                {
                    this.OnPropertyChanging("IsDefault");
                    this.isDefault = value;
                    this.OnPropertyChanged("IsDefault");
                }
            }
        }


        /// <summary>
        /// Translation field. Format: x, y, z, e.g. 0, 0, 0
        /// </summary>
        public virtual System.String Translation
        {
            get
            {
                return this.translation;
            }
            set
            {
                if (this.translation != value)
                {
                    this.OnPropertyChanging("Translation");
                    this.translation = value;
                    this.OnPropertyChanged("Translation");
                }
            }
        }


        /// <summary>
        /// Rotation field. Format x, y, z, e.g. 0, 0, 0
        /// </summary>
        public virtual System.String Rotation
        {
            get
            {
                return this.rotation;
            }
            set
            {
                if (this.rotation != value)
                {
                    this.OnPropertyChanging("Rotation");
                    this.rotation = value;
                    this.OnPropertyChanged("Rotation");
                }
            }
        }

        /// <summary>
        /// Id follows the same pattern: the events fire only when the value actually changes.
        /// </summary>
        public virtual System.Int32 Id
        {
            get
            {
                return this.id;
            }
            set
            {
                if (this.id != value)
                {
                    this.OnPropertyChanging("Id");
                    this.id = value;
                    this.OnPropertyChanged("Id");
                }
            }
        }

        public virtual AircraftType AircraftType
        {
            get
            {
                return this.aircraftType;
            }
            set
            {
                // Casting both sides to object makes this a reference comparison that ignores any
                // equality defined by AircraftType. A distinct but equal instance still raises the
                // events and replaces the stored reference.
                if ((object)this.aircraftType != (object)value)
                {
                    this.OnPropertyChanging("AircraftType");
                    this.aircraftType = value;
                    this.OnPropertyChanged("AircraftType");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;
        protected virtual void OnPropertyChanging(string propertyName)
        {
            // With no subscribers the event is null, so the check avoids a NullReferenceException.
            // OnPropertyChanged below does the same.
            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
