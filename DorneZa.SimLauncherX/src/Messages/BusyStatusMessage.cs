/*
 * Messenger payload with the sender, a WPF taskbar progress state (None, Indeterminate, Normal,
 * Error or Paused) and a double progress value. The constructor enforces no range on that value.
 */
using System.Windows.Shell;
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class BusyStatusMessage : MessageBase
    {
        public BusyStatusMessage(object source, TaskbarItemProgressState state, double progressValue)
        {
            this.Source = source;
            this.State = state;
            this.ProgressValue = progressValue;
        }

        public object Source { get; private set; }

        public TaskbarItemProgressState State { get; private set; }

        public double ProgressValue { get; private set; }
    }
}
