/*
 * Messenger payload with the AircraftType as Source and its new camera list. The list is stored by
 * reference, so later edits to that list show through.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;
using System.Collections.Generic;

namespace DorneZa.SimLauncherX.Messages
{
    public class AircraftCamerasChangedMessage : MessageBase
    {
        public AircraftCamerasChangedMessage(AircraftType source, IList<Camera> newCameras)
        {
            this.Source = source;
            this.NewCameras = newCameras;
        }

        public AircraftType Source { get; private set; }

        public IList<Camera> NewCameras { get; private set; }
    }
}
