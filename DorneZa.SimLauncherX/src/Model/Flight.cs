using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.Utilities;
using DorneZa.SimLauncherX.Properties;
using NLog;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;

namespace DorneZa.SimLauncherX.Model {

	/// <summary>
	/// Class Flight.
	/// </summary>
	public class Flight : ObservableINotifyDataErrorInfoObject {

		#region Constants

		/// <summary>
		/// The RENAMING property name
		/// </summary>
		public const string RenamingPropertyName = "Renaming";

		/// <summary>
		/// The IS_DRAGGING_STARTED property name
		/// </summary>
		public const string IsDraggingStartedPropertyName = "IsDraggingStarted";

		/// <summary>
		/// The IS_DIRTY property name
		/// </summary>
		public const string IsDirtyPropertyName = "IsDirty";

		/// <summary>
		/// The IS_POSITION_DIRTY property name
		/// </summary>
		public const string IsPositionDirtyPropertyName = "IsPositionDirty";

		/// <summary>
		/// The IS_TIME_DIRTY property name
		/// </summary>
		public const string IsTimeDirtyPropertyName = "IsTimeDirty";

		/// <summary>
		/// The IS_FUEL_PAYLOAD_DIRTY property name
		/// </summary>
		public const string IsFuelPayloadDirtyPropertyName = "IsFuelPayloadDirty";

		/// <summary>
		/// The IS_CURRENT property name
		/// </summary>
		public const string IsCurrentPropertyName = "IsCurrent";

		/// <summary>
		/// The AIRCRAFT property name
		/// </summary>
		public const string AircraftPropertyName = "Aircraft";

		/// <summary>
		/// The AIRCRAFT_IMAGE property name
		/// </summary>
		public const string AircraftImagePropertyName = "AircraftImage";

		/// <summary>
		/// The DESCRIPTION property name
		/// </summary>
		public const string DescriptionPropertyName = "Description";

		/// <summary>
		/// The file name only property name
		/// </summary>
		public const string FileNameOnlyPropertyName = "FileNameOnly";

		/// <summary>
		/// The file name and extension property name
		/// </summary>
		public const string FileNameAndExtensionPropertyName = "FileNameAndExtension";

		/// <summary>
		/// The HAS_ACTIVE_FLIGHT_PLAN property name
		/// </summary>
		public const string HasActiveFlightPlanPropertyName = "HasActiveFlightPlan";

		/// <summary>
		/// The HAS_REQUESTED_FLIGHT_PLAN property name
		/// </summary>
		public const string HasRequestedFlightPlanPropertyName = "HasRequestedFlightPlan";

		/// <summary>
		/// The IS_DEFAULT_FLIGHT property name
		/// </summary>
		public const string IsDefaultFlightPropertyName = "IsDefaultFlight";

		/// <summary>
		/// The REQUESTED_FLIGHT_PLAN property name
		/// </summary>
		public const string RequestedFlightPlanPropertyName = "RequestedFlightPlan";

		/// <summary>
		/// The TITLE property name
		/// </summary>
		public const string TitlePropertyName = "Title";

		/// <summary>
		/// The WEATHER property name
		/// </summary>
		public const string WeatherPropertyName = "Weather";

		/// <summary>
		/// The activeWindow property name
		/// </summary>
		public const string ActiveWindowPropertyName = "ActiveWindow";

		/// <summary>
		/// The activeCamera property name
		/// </summary>
		public const string ActiveCameraPropertyName = "ActiveCamera";

		/// <summary>
		/// The PMDG folder property name
		/// </summary>
		public const string PmdgFolderPropertyName = "PmdgFolder";
		
		#endregion // Constants

		#region Public data members

		/// <summary>
		/// Indicates whether the aircraft of this flight was changed.
		/// </summary>
		public bool AircraftChanged;

		public bool IsXml
		{
			get
			{
				return this.isXml;
			}
			set
			{
				this.isXml = value;
				
			}
		}
		/// <summary>
		/// Loads the flight file into the fields and returns true only when the whole file was
		/// read. On failure the reason is left in errors. Fields read before the failure keep their
		/// new values. isDirty is cleared only on success.
		/// </summary>
		private bool Load(Model.Common.Profile profile, string path)
		{
			var data = new SimIniData(path, "");
			if (data.HasErrors)
			{
				// Transfer errors
				errors = data.Errors;
				return false;
			}
			// Only the major part of AppVersion counts. For example, "10.0.61472" gives 10 and
			// "9.1" gives 9. A missing or blank value counts as 0, so the flight is rejected.
			this.appVersion = data.Read<string>("Main", "AppVersion");
			int iVersion;
			if (String.IsNullOrWhiteSpace(this.appVersion))
			{
				iVersion = 0;
			}
			else
			{
				var dot = this.appVersion.IndexOf('.');
				if (dot >= 0)
				{
					iVersion = this.appVersion.Substring(0, dot).ToInt();
				}
				else
				{
					iVersion = this.appVersion.ToInt();
				}
			}
			// A major version below 10 is reported as an FS9-or-earlier flight, and loading stops
			// before any other setting is read.
			if (iVersion < 10)
			{
				errors.Add("Flight: " + path + " is a flight saved with FS9 or earlier");
				return false;
			}
			// Quotes, spaces and tabs are trimmed from both ends, so a quoted value in the file is
			// stored bare.
			this.title = data.Read<string>("Main", TitlePropertyName).Trim(new[] { '"', ' ', '\t' });
			// The file keeps line breaks as the two characters backslash and n. They become real
			// newlines here, and a blank description becomes the "No description" placeholder.
			this.description = data.Read<string>("Main", DescriptionPropertyName).Trim(new[] { '"', ' ', '\t' }).Replace("\\n", "\n");
			if (String.IsNullOrWhiteSpace(this.description))
			{
				this.description = "No description";
			}
			this.flightVersion = data.Read<string>("Main", "FlightVersion");
			this.sound = data.Read<bool>("Options", "Sound");
			this.isPaused = data.Read<bool>("Options", "Pause");
			this.panelOn = data.Read<bool>("Panels", "Panel.on");
			this.hudOn = data.Read<bool>("Panels", "HUD.on");
			// Each flight plan is built only when its flag is set, so the plan field can be null
			// whenever the flag is false.
			this.hasActiveFlightPlan = data.Read<bool>("ATC_Aircraft.0", "ActiveFlightPlan");
			if (this.hasActiveFlightPlan)
			{
				this.activeFlightPlan = new FlightPlan(data, "ATC_activeflightplan.0", true, false);
			}
			this.hasRequestedFlightPlan = data.Read<bool>("ATC_Aircraft.0", RequestedFlightPlanPropertyName);
			if (this.hasRequestedFlightPlan)
			{
				this.requestedFlightPlan = new FlightPlan(data, "ATC_requestedflightplan.0", false, true);
			}
			// The aircraft must be built before GetAircraftImage and GetActiveCamera, which both
			// read it.
			this.aircraft = new Aircraft(profile, data, this);
			this.aircraftImage = GetAircraftImage();
			var windowIndex = 1;
			this.windows = new List<SimWindow>();
			// Windows are read from "Window.1" upward and reading stops at the first missing
			// index. With "Window.1" and "Window.3" only, just the first window is read.
			while (data.Sections.ContainsSection("Window." + windowIndex))
			{
				this.windows.Add(new SimWindow(data, windowIndex));
				windowIndex++;
			}
			// A flight always ends up with at least one window, so activeWindow below is never
			// null.
			if (!this.windows.Any())
			{
				this.windows.Add(SimWindow.DefaulSimWindow());
			}
			// If no window is marked active, the first window is used.
			this.activeWindow = this.windows.FirstOrDefault(x => x.Active);
			if (this.activeWindow == null)
			{
				this.activeWindow = this.windows.First();
			}
			// This must run after activeWindow is set, because the camera lookup compares against
			// its CurrentCamera.
			this.activeCamera = GetActiveCamera();
			this.weather = new Weather(data, this);
			// Loading goes through the fields rather than the property setters, so loading alone
			// never marks the flight dirty. Clearing here resets any earlier state left by a
			// reload.
			this.isDirty = false;
			return true;
		}

		/// <summary>
		/// Reloads the fuel payload.
		/// </summary>
		public void ReloadFuelPayload()
		{
			if(this.aircraft != null)
			{
				this.aircraft.LoadFuelPayload();
			}
		}

		/// <summary>
		/// Gets the flights active Camera.
		/// </summary>
		/// <returns>Camera.</returns>
		public Camera GetActiveCamera()
		{
			// Finds the camera for the active window. The search order is the aircraft type's own
			// cameras, then all cameras in the database by the same Guid, then the one titled
			// "Virtual Cockpit", then the first camera. Guids are compared ignoring case. Returns
			// null when the aircraft, its variation, its type or its camera list is missing, or
			// when no camera matches at all.
			var simContext = DatabaseService.GetContext();
			Camera activeCamera = null;
			if (this.aircraft != null && this.aircraft.Variation != null && this.aircraft.Variation.AircraftType != null && this.aircraft.Variation.AircraftType.Cameras != null)
			{
				activeCamera = this.aircraft.Variation.AircraftType.Cameras.FirstOrDefault(x => string.Equals(x.Guid, this.activeWindow.CurrentCamera, StringComparison.CurrentCultureIgnoreCase));
				if (activeCamera == null)
				{
					activeCamera = simContext.Cameras.FirstOrDefault(x => string.Equals(x.Guid, this.activeWindow.CurrentCamera, StringComparison.CurrentCultureIgnoreCase));
					if (activeCamera == null)
					{
						activeCamera = simContext.Cameras.FirstOrDefault(x => string.Equals(x.Title, "Virtual Cockpit", StringComparison.CurrentCultureIgnoreCase));
					}
					// Sometimes, it's hard to find a good default camera. We'll use the first one I guess
					if (activeCamera == null)
					{
						activeCamera = simContext.Cameras.FirstOrDefault();
					}
				}
			}
			else
			{
				// This might happen at flight creation
				logger.Trace("Unable to set active camera");
			}
			return activeCamera;
		}

		/// <summary>
		/// Sets the flights active Camera.
		/// </summary>
		public void SetActiveCamera()
		{
			// This goes through the ActiveCamera setter, so a new camera marks the flight dirty
			// and also writes its Guid into the active window.
			this.ActiveCamera = GetActiveCamera();
		}

		/// <summary>
		/// Saves the flight. Optionally save settings too.
		/// </summary>
		/// <param name="resetIsDirty">if set to <c>true</c> [reset is dirty].</param>
		/// <returns>True, it succeeds otherwise false.</returns>
		public bool Save(bool resetIsDirty = true)
		{
			// The dirty flag is cleared only after the write succeeds, so a failed save leaves
			// the flight marked dirty.
			try
			{
				// The existing file is reopened and the values are written into it, so keys this
				// class does not handle keep their values.
				var isdata = new SimIniData(this.fileName, "");
				if (isdata.HasErrors)
				{
					logger.Trace("Unable to save flight {0}", this.title);
					return false;
				}

				isdata.Write("Main", TitlePropertyName, this.title.Trim());
				// The "No description" placeholder set at load time is written back as an empty
				// value, so it never ends up in the file.
				if (this.description == "No description")
				{
					isdata.Write("Main", DescriptionPropertyName, string.Empty);
				}
				else
				{
					isdata.Write("Main", DescriptionPropertyName, this.description.Trim().Replace("\r\n", "\n").Replace("\n", "\\n"));
				}
				isdata.Write("Main", "FlightVersion", this.flightVersion);

				isdata.Write("Options", "Sound", this.sound ? "True" : "False");
				// The pause flag saved to the file always comes from the app setting, not from the
				// flight's own value. This also overwrites isPaused in memory.
				this.isPaused = Settings.Default.PauseAfterLaunch;
				isdata.Write("Options", "Pause", this.isPaused ? "True" : "False");
				isdata.Write("Panels", "Panel.on", this.panelOn ? "True" : "False");
				isdata.Write("Panels", "HUD.on", this.hudOn ? "True" : "False");
				foreach (var window in this.windows)
				{
					window.Save(isdata);
				}
				// When a plan's flag is off but a plan object still exists, its sections are
				// removed from the file. This keeps a plan that was switched off from coming back
				// on the next load.
				if (this.hasActiveFlightPlan)
				{
					this.activeFlightPlan.SaveToFlight(isdata);
				}
				else
				{
					if (this.activeFlightPlan != null)
					{
						this.activeFlightPlan.RemoveFromFlight(isdata);
					}
				}
				if (this.hasRequestedFlightPlan)
				{
					this.requestedFlightPlan.SaveToFlight(isdata);
				}
				else
				{
					if (this.requestedFlightPlan != null)
					{
						this.requestedFlightPlan.RemoveFromFlight(isdata);
					}
				}
				this.aircraft.Save(isdata);
				this.weather.Save(isdata, this.profile);
				// The PMDG panel state is handled only after the flight file is written. A save
				// with resetIsDirty false, as used by SaveToTemp, forces the panel-state files to
				// be overwritten.
				isdata.Save(false, "");
				// Force save PMDG panel state if the save comes from a menu command
				this.SavePmdgPanelState(!resetIsDirty);

				// In case of MakeRunways, we need to delete the .pnl file
				// We need to do this only if this save operation is usually followed by loading the XML (or replaced through menu option)
				if (resetIsDirty && this.isXml && this.AircraftChanged)
				{
					// Builds the .pnl name from the flight path without its extension. For
					// example, "C:\F\My.fxml" gives "C:\F\My.pnl". This runs only for XML flights
					// whose aircraft changed, and it clears AircraftChanged so the file is deleted
					// just once.
					var extension = Path.GetExtension(this.fileName);
					var pnlFilename = string.Format("{0}.pnl", this.fileName.Substring(0, this.fileName.Length - extension.Length));
					if (File.Exists(pnlFilename))
					{
						File.Delete(pnlFilename);
					}
					this.AircraftChanged = false;
				}
				if(resetIsDirty)
				{
					this.IsDirty = false;
				}
				return true;
			}
			catch(Exception ex)
			{
				// Any exception during the save is logged and turned into false. The dirty flag
				// is left as it was.
				logger.Error(string.Format("Unable to save {0}", this.fileName), ex);
				return false;
			}
		}

		/// <summary>
		/// Writes the flight to fileName in the XML format. Unsaved changes are first saved to the
		/// flight's own file, because the export reads from that file on disk, not from memory.
		/// </summary>
		public void SaveXml(string fileName)
		{
			if(this.isDirty)
			{
				this.Save();
			}
			var sid = new SimIniData(this.fileName, "");
			sid.SaveXml(fileName, false);
		}

		/// <summary>
		/// Writes the flight to fileName in the FLT format. Unsaved changes are first saved to the
		/// flight's own file, because the export reads from that file on disk.
		/// </summary>
		public void SaveFlt(string fileName)
		{
			if(this.isDirty)
			{
				this.Save();
			}
			var sid = new SimIniData(this.fileName, "");
			sid.SaveFlt(fileName, false, "");
		}

		/// <summary>
		/// Gets (and creates if needed) the temporary file name.
		/// </summary>
		/// <value>The temporary name of the file.</value>
		public string TempFileName
		{
			get
			{
				// The name is fixed on first use and depends on isXml at that moment:
				// "SimLauncherX_Temp_1.fxml" for XML, "SimLauncherX_Temp_2.FLT" otherwise. Later
				// changes to isXml do not change it.
				if(string.IsNullOrWhiteSpace(this.tempFileName))
				{
					this.tempFileName = Path.Combine(this.profile.FlightsPath, string.Format("SimLauncherX_Temp_{0}", this.isXml ? "1.fxml" : "2.FLT"));
				}
				return this.tempFileName;
			}
		}

		/// <summary>
		/// Saves the flight to a temporary file.
		/// </summary>
		/// <returns>True, if the save succeeds.</returns>
		public bool SaveToTemp()
		{
			// Save current name, as we'll be saving to
			var currentName = this.fileName;
			// Create a temp file name
			this.Copy(Path.GetFileNameWithoutExtension(this.TempFileName), true);
			// Set temp as the file name
			this.fileName = this.TempFileName;
			var result = this.Save(false);
			// For an XML flight with a changed aircraft, the temp .pnl copied from the original is
			// removed. Save(false) skips that cleanup itself.
			if (this.AircraftChanged && this.isXml && File.Exists(Path.Combine(this.profile.FlightsPath, @"SimLauncherX_Temp_1.pnl")))
			{
				File.Delete(Path.Combine(this.profile.FlightsPath, @"SimLauncherX_Temp_1.pnl"));
			}
			this.fileName = currentName;
			return result;
		}

		/// <summary>
		/// Renames a flight.
		/// </summary>
		/// <param name="newName">The new name.</param>
		/// <returns>True, if it succeedes.</returns>
		public bool SaveAs(string newName)
		{
			// Renames the flight and its companion files to newName inside FlightsPath, keeping
			// the main file's extension. Only a failure to move the main file returns false.
			// Failures on companion files are ignored.
			var oldMainFileName = this.fileName;
			var newMainName = Path.Combine(this.profile.FlightsPath, string.Format("{0}{1}", newName, Path.GetExtension(this.fileName)));
			// The extension is removed with Replace, which removes every copy of that text in the
			// path, not just the one at the end.
			var oldFileName = oldMainFileName.Replace(Path.GetExtension(oldMainFileName), string.Empty);
			var newFileName = newMainName.Replace(Path.GetExtension(this.fileName), string.Empty);
			try
			{
				File.Move(oldMainFileName, newMainName);
			}
			catch
			{
				return false;
			}
			try
			{
				File.Move(oldFileName + ".WX", newFileName + ".WX");
			}
			catch
			{ }
			try
			{
				// The source is ".FSSave" but the target is ".FSSAVE". Delete and Copy use the
				// same spellings.
				File.Move(oldFileName + ".FSSave", newFileName + ".FSSAVE");
			}
			catch
			{ }
			try
			{
				File.Move(oldFileName + ".SPB", newFileName + ".SPB");
			}
			catch
			{ }
			try
			{
				// The .PNL is carried over only for XML flights whose aircraft has not changed.
				// For a changed aircraft it is left behind so it is not reused.
				if (this.isXml && !this.AircraftChanged)
				{
					File.Move(oldFileName + ".PNL", newFileName + ".PNL");
				}
			}
			catch
			{ }
			// The PMDG files must be renamed while fileName still holds the old name. The FileName
			// setter below changes it.
			this.RenamePmdgPanelStateFiles(Path.GetFileName(this.fileName), Path.GetFileName(newMainName));
			// Set new name
			this.FileName = newMainName;
			// Update the title
			this.Title = Path.GetFileNameWithoutExtension(newMainName);
			// Save changes to settings if it was the default flight
			if (this.isDefaultFlight)
			{
				profile.ChangeDefaultFlight(this.fileName);
			}
			// Save changes in Flight file
			this.Save();
			return true;
		}

		/// <summary>
		/// Copies the flight.
		/// </summary>
		/// <param name="newName">The new name.</param>
		/// <Param name="overwrite">Overwrite or not</Param>
		public void Copy(string newName, bool overwrite = false)
		{
			// The new main file gets "fxml" when the current extension ends in "xml", and "FLT"
			// otherwise. For example, "A.fxml" copied as "B" becomes "B.fxml".
			var newMainName = Path.Combine(this.profile.FlightsPath, string.Format("{0}.{1}", newName, Path.GetExtension(this.fileName).ToLower().EndsWith("xml") ? "fxml" : "FLT"));
			var oldFileName = this.fileName.Replace(Path.GetExtension(this.fileName), string.Empty);
			var newFileName = newMainName.Replace(Path.GetExtension(newMainName), string.Empty);
			// Every copy step ignores its own failure, including the main file. A copy that is not
			// allowed to overwrite, onto an existing target, quietly keeps the old target.
			try
			{
				File.Copy(this.fileName, newMainName, overwrite);
			}
			catch
			{ }
			try
			{
				File.Copy(oldFileName + ".WX", newFileName + ".WX", overwrite);
			}
			catch
			{ }
			try
			{
				File.Copy(oldFileName + ".FSSave", newFileName + ".FSSAVE", overwrite);
			}
			catch
			{ }
			try
			{
				File.Copy(oldFileName + ".SPB", newFileName + ".SPB", overwrite);
			}
			catch
			{ }
			try
			{
				if (this.isXml && !this.AircraftChanged)
				{
					File.Copy(oldFileName + ".PNL", newFileName + ".PNL", overwrite);
				}
			}
			catch
			{ }
			// When overwriting, the target's old PMDG state files are deleted first, so no stale
			// extra files are left among the copied ones.
			if (overwrite)
			{
				this.DeletePmdgPanelStateFiles(Path.GetFileName(newMainName));
			}
			this.CopyPmdgPanelStateFiles(Path.GetFileName(this.fileName), Path.GetFileName(newMainName), overwrite);
		}

		/// <summary>
		/// Deletes the flight.
		/// </summary>
		public void Delete()
		{
			//This will fail if the file is still in use in the simulator
			// Also delete associated files
			var oldFileName = this.fileName.Replace(Path.GetExtension(this.fileName), string.Empty);
			// The main file is deleted outside any try, so a failure here throws and skips the
			// companion files. The companion deletes each ignore their own failure.
			File.Delete(this.fileName);
			try
			{
				File.Delete(oldFileName + ".WX");
			}
			catch
			{ }
			try
			{
				File.Delete(oldFileName + ".FSSave");
			}
			catch
			{ }
			try
			{
				File.Delete(oldFileName + ".SPB");
			}
			catch
			{ }
			try
			{
				File.Delete(oldFileName + ".PNL");
			}
			catch
			{ }
			this.DeletePmdgPanelStateFiles(Path.GetFileName(this.fileName));
		}

		/// <summary>
		/// Saves PMDG specific panel state
		/// </summary>
		/// <param name="overwrite">Force overwrite</param>
		public void SavePmdgPanelState(bool overwrite = false)
		{
			// Runs only for PMDG variations with a save folder, and only when "<flight file
			// name>.sav" is missing or overwrite is true. The file name used includes its
			// extension, for example "My.FLT.sav".
			if (this.aircraft.Variation.IsPmdg &&
				!String.IsNullOrWhiteSpace(this.aircraft.Variation.PmdgSaveFolder) &&
				(!File.Exists(Path.Combine(this.aircraft.Variation.PmdgSaveFolder, string.Format("{0}.sav", Path.GetFileName(this.fileName)))) || overwrite))
			{
				// Start with deleting existing stuff
				this.DeletePmdgPanelStateFiles(Path.GetFileName(this.fileName));
				// Grab the fixed file name from the ini
				var iniFilePath = Directory.GetFiles(Path.GetDirectoryName(Path.GetDirectoryName(this.aircraft.Variation.PmdgSaveFolder)), "*_Options.ini", SearchOption.TopDirectoryOnly);
				if(iniFilePath.Length > 0)
				{
					var defaultPanelStateFixedName = SimIniData.IniRead<string>(iniFilePath[0], "Panel State", "StartupPanelState", "");
					if(!String.IsNullOrWhiteSpace(defaultPanelStateFixedName))
					{
						// Replace the default fixed name with the new fileName
						foreach (var sourceFile in Directory.EnumerateFiles(this.aircraft.Variation.PmdgSaveFolder, string.Format("{0}.*", defaultPanelStateFixedName)))
						{
							// Each file of the startup panel state is copied under the flight's
							// file name. Its timestamps are then set to now. A failure on one file
							// is ignored and the loop moves on to the next.
							var destinationFile = sourceFile.Replace(defaultPanelStateFixedName, Path.GetFileName(this.fileName));
							try
							{
								File.Copy(sourceFile, destinationFile, overwrite);
								File.SetCreationTime(destinationFile, DateTime.Now);
								File.SetLastAccessTime(destinationFile, DateTime.Now);
								File.SetLastWriteTime(destinationFile, DateTime.Now);
							}
							catch
							{ }
						}
					}
				}
			}
		}

		/// <summary>
		/// Renames the Pmdg panel state files.
		/// </summary>
		/// <param name="oldName">The old name.</param>
		/// <param name="newName">The new name.</param>
		public void RenamePmdgPanelStateFiles(string oldName, string newName)
		{
			// Files are handled only when "<oldName>.sav" exists. Every "<oldName>.*" file in the
			// save folder is then moved. Replace swaps every copy of oldName in the full path,
			// including any folder name that contains it.
			if (this.aircraft.Variation.IsPmdg &&
				!String.IsNullOrWhiteSpace(this.aircraft.Variation.PmdgSaveFolder) &&
				File.Exists(Path.Combine(this.aircraft.Variation.PmdgSaveFolder, string.Format("{0}.sav", oldName))))
			{
				foreach (var sourceFile in Directory.EnumerateFiles(this.aircraft.Variation.PmdgSaveFolder, string.Format("{0}.*", oldName)))
				{
					var destinationFile = sourceFile.Replace(oldName, newName);
					try
					{
						File.Move(sourceFile, destinationFile);
						File.SetCreationTime(destinationFile, DateTime.Now);
						File.SetLastAccessTime(destinationFile, DateTime.Now);
						File.SetLastWriteTime(destinationFile, DateTime.Now);
					}
					catch
					{ }
				}
			}
		}
		/// <summary>
		/// Deletes the PMDG panel state files.
		/// </summary>
		/// <param name="oldName">The old name.</param>
		public void DeletePmdgPanelStateFiles(string oldName)
		{
			// Deletes every "<oldName>.*" file in the PMDG save folder, but only when
			// "<oldName>.sav" exists. Each failed delete is ignored.
			if (this.aircraft.Variation.IsPmdg &&
				!String.IsNullOrWhiteSpace(this.aircraft.Variation.PmdgSaveFolder) &&
				File.Exists(Path.Combine(this.aircraft.Variation.PmdgSaveFolder, string.Format("{0}.sav", oldName))))
			{
				foreach (var sourceFile in Directory.EnumerateFiles(this.aircraft.Variation.PmdgSaveFolder, string.Format("{0}.*", oldName)))
				{
					try
					{
						File.Delete(sourceFile);
					}
					catch
					{ }
				}
			}
		}
		/// <summary>
		/// Copies the PMDG panel state files.
		/// </summary>
		/// <param name="oldName">The old name.</param>
		/// <param name="newName">The new name.</param>
		/// <param name="overwrite">Overwrite the files</param>
		public void CopyPmdgPanelStateFiles(string oldName, string newName, bool overwrite = false)
		{
			// Copies every "<oldName>.*" file to the new name and sets its timestamps to now. This
			// happens only when "<oldName>.sav" exists, and failures are ignored file by file.
			if (this.aircraft.Variation.IsPmdg &&
				!String.IsNullOrWhiteSpace(this.aircraft.Variation.PmdgSaveFolder) &&
				File.Exists(Path.Combine(this.aircraft.Variation.PmdgSaveFolder, string.Format("{0}.sav", oldName))))
			{
				foreach (var sourceFile in Directory.EnumerateFiles(this.aircraft.Variation.PmdgSaveFolder, string.Format("{0}.*", oldName)))
				{
					var destinationFile = sourceFile.Replace(oldName, newName);
					try
					{
						File.Copy(sourceFile, destinationFile, overwrite);
						File.SetCreationTime(destinationFile, DateTime.Now);
						File.SetLastAccessTime(destinationFile, DateTime.Now);
						File.SetLastWriteTime(destinationFile, DateTime.Now);
					}
					catch
					{ }
				}
			}
		}
		public override string ToString()
		{
			return this.title;
		}

		#endregion // Public data members

		#region Property data members

		/// <summary>
		/// The logger
		/// </summary>
		private static Logger logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// The activeFlightPlan
		/// </summary>
		private FlightPlan activeFlightPlan;

		/// <summary>
		/// The appVersion
		/// </summary>
		private string appVersion = "10.0.61472";

		/// <summary>
		/// The errors
		/// </summary>
		private Collection<string> errors;

		/// <summary>
		/// The fileName
		/// </summary>
		private string fileName;

		/// <summary>
		/// The flightVersion
		/// </summary>
		private string flightVersion = "1";

		/// <summary>
		/// The hudOn
		/// </summary>
		private bool hudOn;

		/// <summary>
		/// The isNew
		/// </summary>
		private bool isNew;

		/// <summary>
		/// The isOriginalDefaultFlight
		/// </summary>
		private bool isOriginalDefaultFlight;

		/// <summary>
		/// The isPaused
		/// </summary>
		private bool isPaused;

		/// <summary>
		/// The isShownOnMap
		/// </summary>
		private bool isShownOnMap;

		/// <summary>
		/// The isValid
		/// </summary>
		private bool isValid = true;

		/// <summary>
		/// The loaded
		/// </summary>
		private bool loaded;

		/// <summary>
		/// The panelOn
		/// </summary>
		private bool panelOn;

		/// <summary>
		/// The profile
		/// </summary>
		private Model.Common.Profile profile;

		/// <summary>
		/// The sound
		/// </summary>
		private bool sound;

		/// <summary>
		/// The windows
		/// </summary>
		private IList<SimWindow> windows;

		/// <summary>
		/// The isXml
		/// </summary>
		private bool isXml;

		/// <summary>
		/// The temporary file name
		/// </summary>
		private string tempFileName;

		/// <summary>
		/// The aircraftImage
		/// </summary>
		private string aircraftImage = "/SimLauncherX;component/Resources/Images/Large/FlightAircraft.png";

		/// <summary>
		/// The renaming
		/// </summary>
		private bool renaming;

		/// <summary>
		/// The isDraggingStarted
		/// </summary>
		private bool isDraggingStarted;

		/// <summary>
		/// The isDirty
		/// </summary>
		private bool isDirty;

		/// <summary>
		/// The isPositionDirty
		/// </summary>
		private bool isPositionDirty;

		/// <summary>
		/// The isTimeDirty
		/// </summary>
		private bool isTimeDirty;

		/// <summary>
		/// The isFuelPayloadDirty
		/// </summary>
		private bool isFuelPayloadDirty;

		/// <summary>
		/// The isCurrent
		/// </summary>
		private bool isCurrent;

		/// <summary>
		/// The aircraft
		/// </summary>
		private Aircraft aircraft;

		/// <summary>
		/// The description
		/// </summary>
		private string description = string.Empty;

		/// <summary>
		/// The file name only
		/// </summary>
		private string fileNameOnly = string.Empty;

		/// <summary>
		/// The file name and extension
		/// </summary>
		private string fileNameAndExtension = String.Empty;

		/// <summary>
		/// The hasActiveFlightPlan
		/// </summary>
		private bool hasActiveFlightPlan;

		/// <summary>
		/// The hasRequestedFlightPlan
		/// </summary>
		private bool hasRequestedFlightPlan;

		/// <summary>
		/// The isDefaultFlight
		/// </summary>
		private bool isDefaultFlight;

		/// <summary>
		/// The requestedFlightPlan
		/// </summary>
		private FlightPlan requestedFlightPlan;

		/// <summary>
		/// The title
		/// </summary>
		private string title = string.Empty;

		/// <summary>
		/// The weather
		/// </summary>
		private Weather weather;

		/// <summary>
		/// The activeWindow
		/// </summary>
		private SimWindow activeWindow;

		/// <summary>
		/// The activeCamera
		/// </summary>
		private Camera activeCamera;

		/// <summary>
		/// The pmdg folder
		/// </summary>
		private string pmdgFolder = String.Empty;

		#endregion // Property data members

		#region Main

		/// <summary>
		/// Initializes a new instance of the <see cref="Flight"/> class.
		/// </summary>
		public Flight()
		{
			this.isShownOnMap = false;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Flight"/> class.
		/// </summary>
		/// <param name="aircraft">The aircraft.</param>
		public Flight(Aircraft aircraft)
		{
			this.aircraft = aircraft;
			this.isShownOnMap = false;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Flight"/> class from a file.
		/// </summary>
		/// <param name="profile">The profile.</param>
		/// <param name="path">The path.</param>
		public Flight(Model.Common.Profile profile, string path)
		{
			// errors is set up first so that a missing file still leaves a readable error list. On
			// that path profile and fileName stay null.
			this.errors = new Collection<string>();
			if (!File.Exists(path))
			{
				this.errors.Add(string.Format("File {0} does not exist", path));
				this.loaded = false;
				return;
			}
			this.isXml = Path.GetExtension(path).ToLower().EndsWith("xml");
			this.profile = profile;
			this.fileName = path;
			this.fileNameOnly = System.IO.Path.GetFileNameWithoutExtension(this.fileName);
			this.fileNameAndExtension = System.IO.Path.GetFileName(this.fileName);

			// Flags the flight that matches the profile's original default flight by path,
			// ignoring case.
			if (string.Equals(this.fileName, this.profile.SimSettings.OriginalDefaultFlight, StringComparison.CurrentCultureIgnoreCase))
			{
				this.isOriginalDefaultFlight = true;
			}

			this.isShownOnMap = false;

			this.loaded = false;
			try
			{
				// A failed load leaves the flight object in place with Loaded set to false.
				// Exceptions are logged, not thrown.
				this.loaded = this.Load(this.profile, this.fileName);
				if (!this.loaded)
				{
					if (this.errors.Any())
					{
						foreach (var error in this.errors)
						{
							logger.Trace(error);
						}
						return;
					}
					logger.Trace("Error loading flight: {0}", path);
				}
			}
			catch(Exception ex)
			{
				logger.Trace(string.Format("Error loading flight: {0}", path), ex);
				this.loaded = false;
			}
		}

		/// <summary>
		/// Reloads the specified path.
		/// </summary>
		/// <param name="profile">The profile.</param>
		/// <param name="path">The path.</param>
		public void Reload(Model.Common.Profile profile, string path)
		{
			this.loaded = this.Load(profile, path);
		}

		/// <summary>
		/// Reloads this file.
		/// </summary>
		public void Reload()
		{
			// Clearing errors assumes the object came through the file constructor. The other
			// constructors leave errors null.
			this.errors.Clear();
			this.loaded = this.Load(this.profile, this.fileName);
			this.aircraft.FlightData.DateTimeLocation.SetMagneticVariation();
			// Setting this to false also clears the position, time and fuel flags. When this is
			// the current flight, it also sends the change message.
			this.IsDirty = false; // Prevent unneeded save operation
			this.AircraftChanged = false;
			this.RefreshBindings();
			Messenger.Default.Send(new FlightChangedMessage(this, this));
		}

		#endregion // Main

		#region Renaming property

		/// <summary>
		/// Sets and gets the Renaming property.
		/// Changes to that property's value raise the PropertyChanged event. 
		/// </summary>
		public bool Renaming
		{
			get
			{
				return this.renaming;
			}

			set
			{
				if (this.renaming == value)
				{
					return;
				}

				this.RaisePropertyChanging(RenamingPropertyName);
				this.renaming = value;
				this.RaisePropertyChanged(RenamingPropertyName);
			}
		}

		#endregion // Renaming property

		#region IsDraggingStarted property

		/// <summary>
		/// Sets and gets the IsDraggingStarted property.
		/// Changes to that property's value raise the PropertyChanged event. 
		/// </summary>
		public bool IsDraggingStarted
		{
			get
			{
				return this.isDraggingStarted;
			}

			set
			{
				if (this.isDraggingStarted == value)
				{
					return;
				}

				this.RaisePropertyChanging(IsDraggingStartedPropertyName);
				this.isDraggingStarted = value;
				this.RaisePropertyChanged(IsDraggingStartedPropertyName);
			}
		}
		#endregion // IsDraggingStarted property

		#region IsDefaultFlight property

		/// <summary>
		/// Gets or sets the IsDefaultFlight property.
		/// </summary>
		public bool IsDefaultFlight
		{
			get
			{
				return this.isDefaultFlight;
			}

			set
			{
				if (this.isDefaultFlight == value)
				{
					return;
				}

				this.RaisePropertyChanging(IsDefaultFlightPropertyName);
				this.isDefaultFlight = value;
				this.RaisePropertyChanged(IsDefaultFlightPropertyName);
			}
		}

		#endregion // IsDefaultFlight property

		#region IsDirty property

		/// <summary>
		/// Sets and gets the IsDirty property.
		/// Changes to that property's value raise the PropertyChanged event. 
		/// </summary>

		public bool IsDirty
		{
			get
			{
				return this.isDirty;
			}

			set
			{
				// There is no same-value guard, so every set raises events. For the current
				// flight, every set also sends a FlightIsDirtyChangedMessage.
				this.RaisePropertyChanging(IsDirtyPropertyName);
				this.isDirty = value;
				if (!this.isDirty)
				{
					this.IsPositionDirty = false;
					this.IsTimeDirty = false;
					// The fuel flag is cleared through its field, so it raises no change event,
					// unlike the position and time flags.
					this.isFuelPayloadDirty = false;
				}
				// We want to change the aircraft, w/o saving the current flight if we don't
				if(this.isCurrent)
				{
					Messenger.Default.Send(new FlightIsDirtyChangedMessage(this, this, value));
				}
				this.RaisePropertyChanged(IsDirtyPropertyName);
			}
		}

		#endregion // IsDirty property

		#region IsPositionDirty property
		/// <summary>
		/// Gets or sets the IsPositionDirty property.
		/// </summary>
		/// <value>IsPositionDirty</value>
		public bool IsPositionDirty
		{
			get
			{
				return this.isPositionDirty;
			}

			set
			{
				if (this.isPositionDirty == value)
				{
					return;
				}

				this.RaisePropertyChanging(IsPositionDirtyPropertyName);
				this.isPositionDirty = value;
				// Setting any sub-flag to true also sets IsDirty. Clearing a sub-flag leaves
				// IsDirty unchanged.
				if (this.isPositionDirty)
				{
					this.IsDirty = true;
				}
				this.RaisePropertyChanged(IsPositionDirtyPropertyName);
			}
		}
		#endregion // IsPositionDirty property

		#region IsTimeDirty Property

		/// <summary>
		/// Gets or sets the IsTimeDirty property.
		/// </summary>
		public bool IsTimeDirty
		{
			get
			{
				return this.isTimeDirty;
			}

			set
			{
				if (this.isTimeDirty == value)
				{
					return;
				}

				this.RaisePropertyChanging(IsTimeDirtyPropertyName);
				this.isTimeDirty = value;
				if (this.isTimeDirty)
				{
					this.IsDirty = true;
				}
				this.RaisePropertyChanged(IsTimeDirtyPropertyName);
			}
		}

		#endregion // IsTimeDirty property

		#region IsFuelPayloadDirty property

		/// <summary>
		/// Gets or sets the IsFuelPayloadDirty property.
		/// </summary>
		public bool IsFuelPayloadDirty
		{
			get
			{
				return this.isFuelPayloadDirty;
			}

			set
			{
				if (this.isFuelPayloadDirty == value)
				{
					return;
				}

				this.RaisePropertyChanging(IsFuelPayloadDirtyPropertyName);
				this.isFuelPayloadDirty = value;
				if(this.isFuelPayloadDirty)
				{
					this.IsDirty = true;
				}
				this.RaisePropertyChanged(IsFuelPayloadDirtyPropertyName);
			}
		}

		#endregion // IsFuelPayloadDirty property

		#region IsCurrent property

		/// <summary>
		/// Gets or sets the IsCurrent property.
		/// </summary>
		public bool IsCurrent
		{
			get
			{
				return this.isCurrent;
			}

			set
			{
				if (this.isCurrent == value)
				{
					return;
				}

				this.RaisePropertyChanging(IsCurrentPropertyName);
				this.isCurrent = value;
				this.RaisePropertyChanged(IsCurrentPropertyName);
			}
		}
		#endregion // IsCurrent property

		#region ActiveFlightPlan property

		/// <summary>
		/// Gets the ActiveFlightPlan property.
		/// </summary>
		public FlightPlan ActiveFlightPlan
		{
			get
			{
				return this.activeFlightPlan;
			}

			set
			{
				this.activeFlightPlan = value;
			}
		}

		/// <summary>
		/// Gets the active flight plan description.
		/// </summary>
		/// <value>The active flight plan description.</value>
		[Display(Name = "Active flight plan", Description = "Currently active flight plan", Order = 12)]
		public string ActiveFlightPlanDescription
		{
			get
			{
				if (this.activeFlightPlan == null)
				{
					return string.Empty;
				}
				return this.activeFlightPlan.Description;
			}

			set
			{
				
			}
		}
		#endregion // ActiveFlightPlan property

		#region Aircraft property
		/// <summary>
		/// Gets or sets the Aircraft property.
		/// </summary>
		public Aircraft Aircraft
		{
			get
			{
				return this.aircraft;
			}

			set
			{
				if (this.aircraft == value)
				{
					return;
				}

				this.RaisePropertyChanging(AircraftPropertyName);
				this.aircraft = value;
				this.RaisePropertyChanged(AircraftPropertyName);
			}
		}

		#endregion // Aircraft property

		#region AircraftImage property

		/// <summary>
		/// Sets and gets the AircraftImage property.
		/// Changes to that property's value raise the PropertyChanged event. 
		/// </summary>
		public string AircraftImage
		{
			get
			{
				return this.aircraftImage;
			}

			set
			{
				if (this.aircraftImage == value)
				{
					return;
				}

				this.RaisePropertyChanging(AircraftImagePropertyName);
				this.aircraftImage = value;
				this.RaisePropertyChanged(AircraftImagePropertyName);
			}
		}

		/// <summary>
		/// Gets the aircraft image.
		/// </summary>
		/// <returns>string.</returns>
		public string GetAircraftImage()
		{
			// Chooses the rotor image for helicopters, the GA image for piston engines, and the
			// default image otherwise. It needs the aircraft, its variation and its type to be
			// set.
			if (this.aircraft.Variation.AircraftType.Category == AircraftCategories.Helicopter)
			{
				return "/SimLauncherX;component/Resources/Images/Large/FlightAircraftRotor.png";
			}

			if (this.aircraft.Variation.AircraftType.EngineType != EngineTypes.Piston)
			{
				return "/SimLauncherX;component/Resources/Images/Large/FlightAircraft.png";
			}
			return "/SimLauncherX;component/Resources/Images/Large/FlightAircraftGA.png";
		}

		#endregion // AircraftImage property

		#region AppVersion property

		/// <summary>
		/// Gets and sets the AppVersion property.
		/// </summary>
		public string AppVersion
		{
			get
			{
				return this.appVersion;
			}
			set
			{
				this.appVersion = value;
			}
		}

		#endregion // AppVersion property

		#region Description

		/// <summary>
		/// Sets and gets the Description property.
		/// Changes to that property's value raise the PropertyChanged event. 
		/// </summary>
		public string Description
		{
			get
			{
				return this.description;
			}

			set
			{
				if (this.description == value)
				{
					return;
				}

				this.RaisePropertyChanging(DescriptionPropertyName);
				this.description = value;
				this.IsDirty = true;
				this.RaisePropertyChanged(DescriptionPropertyName);
			}
		}
		#endregion // Description

		#region FileName property

		/// <summary>
		/// Gets and sets the FileName property.
		/// </summary>
		public string FileName
		{
			get
			{
				return this.fileName;
			}
			set
			{
				// Only the two derived names raise change events. The path field itself raises
				// none.
				this.fileName = value;
				this.FileNameOnly = System.IO.Path.GetFileNameWithoutExtension(this.fileName);
				this.FileNameAndExtension = System.IO.Path.GetFileName(this.fileName);
			}
		}

		#endregion // FileName property

		#region FileNameOnly property

		/// <summary>
		/// Sets and gets the FileNameOnly property.
		/// Changes to that property's value raise the PropertyChanged event. 
		/// </summary>
		public string FileNameOnly
		{
			get
			{
				return this.fileNameOnly;
			}

			set
			{
				if (this.fileNameOnly == value)
				{
					return;
				}

				this.RaisePropertyChanging(FileNameOnlyPropertyName);
				this.fileNameOnly = value;
				this.RaisePropertyChanged(FileNameOnlyPropertyName);
			}
		}
		#endregion // FileNameOnly property

		#region FileNameAndExtension property

		/// <summary>
		/// Gets the FileNameAndExtension property.
		/// </summary>
		public string FileNameAndExtension
		{
			get
			{
				return this.fileNameAndExtension;
			}

			set
			{
				if (this.fileNameAndExtension == value)
				{
					return;
				}

				this.RaisePropertyChanging(FileNameAndExtensionPropertyName);
				this.fileNameAndExtension = value;
				this.RaisePropertyChanged(FileNameAndExtensionPropertyName);
			}
		}
		#endregion // FileNameAndExtension property

		#region FlightVersion property

		/// <summary>
		/// Gets and sets the FlightVersion property.
		/// </summary>
		public string FlightVersion
		{
			get
			{
				return this.flightVersion;
			}
			set
			{
				this.flightVersion = value;
			}
		}

		#endregion // FlightVersion property

		#region HasActiveFlightPlan property

		/// <summary>
		/// Gets or sets the HasActiveFlightPlan property.
		/// </summary>
		public bool HasActiveFlightPlan
		{
			get
			{
				return this.hasActiveFlightPlan;
			}

			set
			{
				if (this.hasActiveFlightPlan == value)
				{
					return;
				}

				this.RaisePropertyChanging(HasActiveFlightPlanPropertyName);
				this.hasActiveFlightPlan = value;
				this.RaisePropertyChanged(HasActiveFlightPlanPropertyName);
			}
		}

		#endregion // HasActiveFlightPlan property

		#region HasRequestedFlightPlan property

		/// <summary>
		/// Gets or sets the HasRequestedFlightPlan property.
		/// </summary>
		public bool HasRequestedFlightPlan
		{
			get
			{
				return this.hasRequestedFlightPlan;
			}

			set
			{
				if (this.hasRequestedFlightPlan == value)
				{
					return;
				}

				this.RaisePropertyChanging(HasRequestedFlightPlanPropertyName);
				this.hasRequestedFlightPlan = value;
				this.RaisePropertyChanged(HasRequestedFlightPlanPropertyName);
			}
		}

		#endregion // HasRequestedFlightPlan property

		#region HudOn property

		/// <summary>
		/// Gets and sets the HudOn property.
		/// </summary>
		public bool HudOn
		{
			get
			{
				return this.hudOn;
			}
			set
			{
				this.hudOn = value;
			}
		}

		#endregion // HudOn property

		#region IsNew property

		/// <summary>
		/// Gets and sets the IsNew property
		/// </summary>
		public bool IsNew
		{
			get
			{
				return this.isNew;
			}
			set
			{
				this.isNew = value;
			}
		}

		#endregion // IsNew

		#region IsOriginalDefaultFlight property

		/// <summary>
		/// Gets and sets the IsOriginalDefaultFlight property
		/// </summary>
		public bool IsOriginalDefaultFlight
		{
			get
			{
				return this.isOriginalDefaultFlight;
			}
			set
			{
				this.isOriginalDefaultFlight = value;
			}
		}

		#endregion // IsOriginalDefaultFlight property

		#region IsPaused property

		/// <summary>
		/// Gets and sets the IsPaused property
		/// </summary>
		public bool IsPaused
		{
			get
			{
				return this.isPaused;
			}
			set
			{
				if (this.isPaused == value)
				{
					return;
				}
				this.isPaused = value;
			}
		}

		#endregion // IsPaused property

		#region IsShownOnMap property

		/// <summary>
		/// Gets and sets the isShownOnMap property.
		/// </summary>
		public bool IsShownOnMap
		{
			get
			{
				return this.isShownOnMap;
			}
			set
			{
				this.isShownOnMap = value;
			}
		}

		#endregion // IsShownOnMap property

		#region IsValid property

		/// <summary>
		/// Gets and sets the IsValid property
		/// </summary>
		public bool IsValid
		{
			get
			{
				return this.isValid;
			}
			set
			{
				this.isValid = value;
			}
		}

		#endregion // IsValid property

		#region Loaded property

		/// <summary>
		/// Gets and sets the Loaded property
		/// </summary>
		public bool Loaded
		{
			get
			{
				return this.loaded;
			}
			set
			{
				this.loaded = value;
			}
		}

		#endregion // Loaded property

		#region PanelOn property

		/// <summary>
		/// Gets and sets the PanelOn property
		/// </summary>
		public bool PanelOn
		{
			get
			{
				return this.panelOn;
			}
			set
			{
				this.panelOn = value;
			}
		}

		#endregion // PanelOn property

		#region RequestedFlightPlan

		/// <summary>
		/// Sets and gets the RequestedFlightPlan property.
		/// </summary>
		public FlightPlan RequestedFlightPlan
		{
			get
			{
				return this.requestedFlightPlan;
			}

			set
			{
				if (this.requestedFlightPlan == value)
				{
					return;
				}

				this.RaisePropertyChanging(RequestedFlightPlanPropertyName);
				this.requestedFlightPlan = value;
				// Assigning a plan also sets HasRequestedFlightPlan, and assigning null clears it.
				// Either way the flight is marked dirty.
				this.HasRequestedFlightPlan = value != null;
				this.IsDirty = true;
				this.RaisePropertyChanged(RequestedFlightPlanPropertyName);
			}
		}

		/// <summary>
		/// Gets the requested flight plan description.
		/// </summary>
		/// <value>The requested flight plan description.</value>
		[Display(Name = "Requested flight plan", Description = "File a new flight plan", Order = 14)]
		public string RequestedFlightPlanDescription
		{
			get
			{
				if (this.requestedFlightPlan == null)
				{
					return string.Empty;
				}
				return this.requestedFlightPlan.Description;
			}

			set
			{

			}
		}
		#endregion // RequestedFlightPlan property

		#region ShortFileName property

		/// <summary>
		/// Gets the ShortFileName property.
		/// </summary>
		public string ShortFileName
		{
			get
			{
				return "...\\" + System.IO.Path.GetFileName(this.fileName);
			}
			set
			{
			}
		}

		#endregion // ShortFileName property

		#region Sound property

		/// <summary>
		/// Gets and sets the Sound property.
		/// </summary>
		public bool Sound
		{
			get
			{
				return this.sound;
			}
			set
			{
				this.sound = value;
			}
		}

		#endregion // Sound property

		#region Title property

		/// <summary>
		/// Sets and gets the Title property.
		/// Changes to that property's value raise the PropertyChanged event. 
		/// </summary>
		public string Title
		{
			get
			{
				return this.title;
			}

			set
			{
				if (this.title == value)
				{
					return;
				}

				this.RaisePropertyChanging(TitlePropertyName);
				// IsDirty is set before the field is assigned, so listeners reacting to the dirty
				// change still see the old title.
				this.IsDirty = true;
				this.title = value;
				this.RaisePropertyChanged(TitlePropertyName);
			}
		}
		#endregion // Title property

		#region TotalFuel property

		/// <summary>
		/// Gets the total fuel.
		/// </summary>
		/// <value>The total fuel.</value>
		[Display(Name = "Total fuel", Description = "Total fuel loaded for this flight", Order = 5)]
		public string TotalFuel
		{
			get
			{
				// The sum of each tank's usable capacity scaled by its percent full, shown with
				// two decimals. For example, a 50% tank of 200 lbs and a 100% tank of 30 lbs give
				// "130.00 lbs".
				return string.Format("{0:F2} lbs", this.aircraft.FuelTanks.Sum(x => x.PercentageFull * x.UsableCapacity / 100));
			}
			set
			{
			}
		}
		#endregion // TotalFuel property

		#region TotalPayload property

		/// <summary>
		/// Gets the total payload.
		/// </summary>
		/// <value>The total payload.</value>
		[Display(Name = "Total payload", Description = "Total payload for this flight", Order = 6)]
		public string TotalPayload
		{
			get
			{
				return string.Format("{0:F2} lbs", this.aircraft.PayloadStations.Sum(x => x.Load));
			}
			set
			{
			}
		}
		#endregion // TotalPayload property

		#region Weather property

		/// <summary>
		/// Sets and gets the Weather property.
		/// </summary>
		public Weather Weather
		{
			get
			{
				return this.weather;
			}

			set
			{
				if (this.weather == value)
				{
					return;
				}

				this.RaisePropertyChanging(WeatherPropertyName);
				this.weather = value;
				this.RaisePropertyChanged(WeatherPropertyName);
			}
		}
		#endregion // Weather property

		#region Windows property

		/// <summary>
		/// Gets and sets the Windows property.
		/// </summary>
		public IList<SimWindow> Windows
		{
			get
			{
				return this.windows;
			}
			set
			{
				this.windows = value;
			}
		}

		#endregion // Windows property

		#region ActiveWindow property

		/// <summary>
		/// Sets and gets the ActiveWindow property.
		/// </summary>
		public SimWindow ActiveWindow
		{
			get
			{
				return this.activeWindow;
			}

			set
			{
				if (this.activeWindow == value)
				{
					return;
				}

				this.RaisePropertyChanging(ActiveWindowPropertyName);
				this.activeWindow = value;
				this.RaisePropertyChanged(ActiveWindowPropertyName);
			}
		}

		#endregion // ActiveWindow property

		#region ActiveCamera property

		/// <summary>
		/// Gets and sets the activeCamera property.
		/// </summary>
		public Camera ActiveCamera
		{
			get
			{
				return this.activeCamera;
			}
			set
			{
				if(this.activeCamera == value)
				{
					return;
				}
				this.RaisePropertyChanging(ActiveCameraPropertyName);
				this.activeCamera = value;
				// A new camera marks the flight dirty and stores its Guid in the active window. A
				// null camera changes only the field.
				this.IsDirty = true;
				if (this.activeCamera != null)
				{
					this.activeWindow.CurrentCamera = this.activeCamera.Guid;
				}
				this.RaisePropertyChanged(ActiveCameraPropertyName);
			}
		}

		#endregion // ActiveCamera property

		#region PmdgFolder

		/// <summary>
		/// Sets and gets the PmdgFolder property.
		/// Changes to that property's value raise the PropertyChanged event. 
		/// </summary>
		public string PmdgFolder
		{
			get
			{
				return this.pmdgFolder;
			}

			set
			{
				if (this.pmdgFolder == value)
				{
					return;
				}

				this.RaisePropertyChanging(PmdgFolderPropertyName);
				this.pmdgFolder = value;
				this.RaisePropertyChanged(PmdgFolderPropertyName);
			}
		}
		#endregion // PmdgFolder property



	}
}
