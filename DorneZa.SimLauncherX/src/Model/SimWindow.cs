namespace DorneZa.SimLauncherX.Model
{
    using DorneZa.Utilities;
    using DorneZa.SimLauncherX.Model.Common;
    using DorneZa.SimLauncherX.Model.Services;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// One "Window.N" section of the config together with its "Camera.N.M" sections. Only cameras
    /// known to the database are kept.
    /// </summary>
    public class SimWindow
    {
        private bool active;
        private IList<Camera> cameras;
        private string currentCamera;
        private bool maximized;
        private int order;
        private bool undocked;
        private int windowNumber;

        /// <summary>
        /// This is the highest camera number read or assigned so far. New cameras are numbered
        /// above it so they don't collide with existing ones.
        /// </summary>
        private int maxCameraNumber = 0;

        /// <summary>
        /// Initializes a new read-only instance of the SimWindow class.
        /// </summary>
        /// <param name="iniData">The source to parse the window.</param>
        /// <param name="windowNumber">The window number in the ini file</param>
        public SimWindow(SimIniData iniData, int windowNumber)
        {
            this.windowNumber = windowNumber;

            order = iniData.Read<int>("Window." + windowNumber, "Order");
            active = iniData.Read<bool>("Window." + windowNumber, "Active");
            maximized = iniData.Read<bool>("Window." + windowNumber, "Maximized");
            currentCamera = iniData.Read<string>("Window." + windowNumber, "CurrentCamera");

            cameras = new List<Camera>();
            foreach (var section in iniData.Sections)
            {
                // This is a substring test, so "Camera.1." also matches "Camera.11." sections.
                // Numbers are parsed from what remains after the pattern is removed.
                if (section.SectionName.Contains(string.Format("Camera.{0}.", windowNumber)))
                {
                    var camNumber = section.SectionName.Replace(string.Format("Camera.{0}.", windowNumber), "").ToInt();

                    var camera = new Camera(iniData, windowNumber, camNumber);

                    // Only add cameras to SimWindows that exist in the database
                    if (DatabaseService.GetContext().Cameras.FirstOrDefault(x => x.Guid == camera.Guid) != null)
                    {
                        cameras.Add(camera);
                        if (camNumber > maxCameraNumber)
                        {
                            maxCameraNumber = camNumber;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Initializes an empty instance of the SimWindow class.
        /// </summary>
        public SimWindow()
        {
        }

        /// <summary>
        /// Creates a default SimWindow
        /// </summary>
        /// <returns></returns>
        public static SimWindow DefaulSimWindow()
        {
            // Create database context
            var db = DatabaseService.GetContext();

            var sw = new SimWindow();

            // Maximized, active window
            sw.order = 0;
            sw.active = true;
            sw.maximized = true;

            // VC camera
            var cam = db.Cameras.FirstOrDefault(x => x.Title == "Virtual Cockpit");
            if (cam == null)
            {
                cam = db.Cameras.First();
            }

            // The window number is left at 0 here. Callers set WindowNumber before saving.
            sw.currentCamera = cam.Guid;
            sw.cameras = new List<Camera>();
            sw.cameras.Add(cam);

            return sw;
        }

        /// <summary>
        /// Saves this instance to the specified ini file.
        /// </summary>
        /// <param name="f">The file.</param>
        public void Save(SimIniData f)
        {
            string section = string.Format("Window.{0}", this.windowNumber);
            f.Write(section, "Order", order);
            f.Write(section, "Active", active ? "True" : "False");
            f.Write(section, "Maximized", maximized ? "True" : "False");
            f.Write(section, "CurrentCamera", currentCamera);

            // Save all cameras
            for (int i = 0; i < cameras.Count; i++)
            {
                var camera = cameras.ElementAt(i);
                // Cameras are saved with numbers 1..Count in list order, no matter what number
                // they had when read. For example, read cameras 2 and 5 are written as 1 and 2.
                camera.Save(f, this.windowNumber, i + 1);
            }
        }

        public bool Active
        {
            get
            {
                return active;
            }

            set
            {
                active = value;
            }
        }

        public IList<Camera> Cameras
        {
            get
            {
                return cameras;
            }

            set
            {
                cameras = value;
            }
        }

        public string CurrentCamera
        {
            get
            {
                return currentCamera;
            }

            set
            {
                var cam = this.cameras.FirstOrDefault(x => x.Guid == value);

                // If requested camera isn't found in existing cameras, look for the camera in the database
                // and add it to the list of cameras.
                // For example when a camera is removed and added, the camera numbers in the settings are incorrect and associated with a given window in the database.
                if (cam == null)
                {
                    // The database lookup returns null for an unknown guid, and the next line then
                    // throws.
                    cam = DatabaseService.GetContext().Cameras.FirstOrDefault(x => x.Guid == value);

                    // Make camera number unique by increasing the maxCameraNumber and assigning it to the newly added camera
                    this.maxCameraNumber++;
                    // The database camera object itself gets the new number.
                    cam.CameraNumber = this.maxCameraNumber;

                    this.cameras.Add(cam);
                }

                currentCamera = value;
            }
        }

        public bool Maximized
        {
            get
            {
                return maximized;
            }

            set
            {
                maximized = value;
            }
        }

        public int Order
        {
            get
            {
                return order;
            }

            set
            {
                order = value;
            }
        }

        public bool Undocked
        {
            get
            {
                return undocked;
            }

            set
            {
                undocked = value;
            }
        }

        public int WindowNumber
        {
            get
            {
                return windowNumber;
            }

            set
            {
                windowNumber = value;
            }
        }

        public int MaxCameraNumber
        {
            get
            {
                return maxCameraNumber;
            }

            set
            {
                maxCameraNumber = value;
            }
        }
    }
}
