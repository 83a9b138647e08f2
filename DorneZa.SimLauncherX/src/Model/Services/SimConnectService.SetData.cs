/*
 * Sends values from the app to the simulator's user object over SimConnect: the weather mode,
 * position, altitude, heading, altimeter setting and GPS-to-NAV1 coupling. Each public method
 * moves its work onto the UI thread through DispatcherHelper.UIDispatcher. It then fills a small
 * data structure and passes it to SetDataOnUserSimObject, or makes a weather-mode call, but only
 * after checking the connection fields that this partial class shares with the rest of
 * SimConnectService. Exceptions thrown by those SimConnect calls are caught and logged, not
 * rethrown, so the returned tasks still complete when a send fails.
 */
using System;
using System.Threading.Tasks;
using System.Device.Location;
using Telerik.Windows.Controls.Map;

#region SimConnect dependencies

using System.Windows.Forms;

#endregion

using DorneZa.Utilities;
using DorneZa.SimLauncherX.Common;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Threading;
using System.Diagnostics;
using System.IO;

namespace DorneZa.SimLauncherX.Model.Services
{
    public partial class SimConnectService : ServiceBase, ISimConnectService, IDisposable
    {
        public async Task WeatherLoadAsync(Weather weather)
        {
            // InvokeAsync hands back the lambda's task, which is awaited as well, so callers
            // resume only after the weather mode has been sent.
            await await DispatcherHelper.UIDispatcher.InvokeAsync(async () =>
            {
                // Weather, heading, Kollsman and GPS coupling need isConnected and no open dialog.
                // Location, position and altitude check status != SimConnectStatuses.Red
                // instead, so they are still sent while a dialog is shown.
                if (this.simConnect != null && this.isConnected && !this.isInDialogMode)
                {
                    logger.Trace("Loading weather: {0}", weather.WeatherTheme.Title);
                    // This message is awaited before the weather mode is set, so it appears first.
                    // It sits outside the try block, so only the SimConnect calls below are
                    // covered by the error logging.
                    await this.ShowMessageAsync(string.Format("Setting weather to: {0}", weather.WeatherTheme.Title));
                    try
                    {
                        if (weather.WeatherType == WeatherTypes.Theme)
                        {
                            // The theme's file path is passed with its extension removed. For
                            // example, C:\Themes\Clear.wt becomes C:\Themes\Clear. If FileName has
                            // no directory part, GetDirectoryName gives an empty string and
                            // Combine returns just the bare name.
                            this.simConnect.WeatherSetModeTheme(Path.Combine(Path.GetDirectoryName(weather.WeatherTheme.FileName), Path.GetFileNameWithoutExtension(weather.WeatherTheme.FileName)));
                        }
                        else
                        {
                            // Any WeatherType other than Theme switches the simulator to custom
                            // mode. No custom weather data is sent by this method.
                            this.simConnect.WeatherSetModeCustom();
                        }
                    }
                    catch (Exception exc)
                    {
                        logger.Error("Error loading weather", exc);
                    }
                }
            });
        }

        public async Task SetPositionAsync(Telerik.Windows.Controls.Map.Location location)
        {
            // When IsNull reports true, nothing is dispatched and the returned task completes at
            // once.
            if (!location.IsNull())
            {
                // The lambda here is synchronous, so one await is enough. WeatherLoadAsync needs
                // two awaits because its lambda is async.
                await DispatcherHelper.UIDispatcher.InvokeAsync(() =>
                {
                    // Only latitude and longitude are put into the structure that is sent. Unlike
                    // the other overloads, this one has no altitude or attitude fields.
                    Location simObjectLocation = new Location();
                    simObjectLocation.Latitude = location.Latitude;
                    simObjectLocation.Longitude = location.Longitude;

                    if (this.simConnect != null && this.status != SimConnectStatuses.Red)
                    {
                        try
                        {
                            this.simConnect.SetDataOnUserSimObject(simObjectLocation);
                        }
                        catch (Exception exc)
                        {
                            logger.Error("Error setting location", exc);
                        }
                    }
                });
            }
        }

        public async Task SetPositionAsync(FlightData flightData)
        {
            if (flightData != null)
            {
                await DispatcherHelper.UIDispatcher.InvokeAsync(() =>
                {
                    // Here the structure is built only after the connection check passes, whereas
                    // the ILocation overload builds it first.
                    if (this.simConnect != null && this.status != SimConnectStatuses.Red)
                    {
                        Position position = new Position();
                        position.Latitude = flightData.DateTimeLocation.Latitude;
                        position.Longitude = flightData.DateTimeLocation.Longitude;
                        // The altitude is read from AltitudeInFeet, so the value sent is in feet.
                        position.Altitude = flightData.DateTimeLocation.AltitudeInFeet;
                        position.Pitch = flightData.Pitch;
                        position.Bank = flightData.Bank;
                        position.Heading = flightData.Heading;

                        try
                        {
                            this.simConnect.SetDataOnUserSimObject(position);
                        }
                        catch (Exception exc)
                        {
                            logger.Error("Error setting position", exc);
                        }
                    }
                });
            }
        }

        public async Task SetPositionAsync(ILocation location)
        {
            // The call is skipped when location is null or when its converted Telerik location
            // reports IsNull. The null check comes first, so location.Location is never read on a
            // null location.
            if (location != null && !location.Location.ToTelerikLocation().IsNull())
            {
                await DispatcherHelper.UIDispatcher.InvokeAsync(() =>
                {
                    Position position = new Position();
                    position.Latitude = location.Location.Latitude;
                    position.Longitude = location.Location.Longitude;
                    // Unlike the FlightData overload, this altitude is copied straight from
                    // location.Location.Altitude with no feet-specific property.
                    position.Altitude = location.Location.Altitude;
                    // Pitch and bank are sent as zero, so only the heading is taken from the
                    // source.
                    position.Pitch = 0;
                    position.Bank = 0;
                    position.Heading = location.Heading;

                    if (this.simConnect != null && this.status != SimConnectStatuses.Red)
                    {
                        try
                        {
                            this.simConnect.SetDataOnUserSimObject(position);
                        }
                        catch (Exception exc)
                        {
                            logger.Error("Error setting location", exc);
                        }
                    }
                });
            }
        }

        public async Task SetAltitudeAsync(double altitude)
        {
            // The altitude is passed through unchanged, with no range check. The status-based
            // guard also lets it be sent while a dialog is open.
            await DispatcherHelper.UIDispatcher.InvokeAsync(() =>
            {
                Altitude alt_data = new Altitude();
                alt_data.Alt = altitude;

                if (this.simConnect != null && this.status != SimConnectStatuses.Red)
                {
                    try
                    {
                        this.simConnect.SetDataOnUserSimObject(alt_data);
                    }
                    catch (Exception exc)
                    {
                        logger.Error("Error setting altitude", exc);
                    }
                }
            });
        }

        public async Task SetHeadingAsync(double heading)
        {
            await DispatcherHelper.UIDispatcher.InvokeAsync(() =>
            {
                // The heading value is copied as-is. Any normalisation, such as wrapping 370 to
                // 10, is left to whatever receives it.
                Heading hdg_data = new Heading();
                hdg_data.Hdg = heading;
                if (this.simConnect != null && this.isConnected && !this.isInDialogMode)
                {
                    try
                    {
                        this.simConnect.SetDataOnUserSimObject(hdg_data);
                    }
                    catch (Exception exc)
                    {
                        // Only the exception message is logged here, not the exception object as
                        // the position and altitude methods do.
                        logger.Error(exc.Message);
                    }
                }
            });
        }

        public async Task SetKollsmanSettingAsync(double kollsmansetting)
        {
            await DispatcherHelper.UIDispatcher.InvokeAsync(() =>
            {
                Kollsman kol_data = new Kollsman();
                // The caller's value goes into KollsmanSetting unchanged. Any unit conversion
                // happens outside this method.
                kol_data.KollsmanSetting = kollsmansetting;
                if( this.simConnect != null && this.isConnected && !this.isInDialogMode )
                {
                    try
                    {
                        this.simConnect.SetDataOnUserSimObject(kol_data);
                    }
                    catch(Exception exc)
                    {
                        logger.Error(exc.Message);
                    }
                }                
            });
        }

        public async Task SetGpsDrivesNav1Async(bool gpsDrivesNav1)
        {
            await DispatcherHelper.UIDispatcher.InvokeAsync(() =>
            {
                // The flag is wrapped in its own structure so it can be sent through the same
                // SetDataOnUserSimObject call as the other values.
                Gps_DrivesNav1 gn1_data = new Gps_DrivesNav1();
                gn1_data.GpsDrivesNav1 = gpsDrivesNav1;
                if (this.simConnect != null && this.isConnected && !this.isInDialogMode)
                {
                    try
                    {
                        this.simConnect.SetDataOnUserSimObject(gn1_data);
                    }
                    catch (Exception exc)
                    {
                        // As with heading and Kollsman, a failure is logged by its message alone
                        // and is not passed back to the caller.
                        logger.Error(exc.Message);
                    }
                }
            });
        }
    }
}
