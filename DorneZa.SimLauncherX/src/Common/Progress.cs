/*
 * Counts finished steps toward a fixed maximum and broadcasts a BusyProgressUpdateMessage through
 * the default Messenger, but only when the whole percentage rises, so subscribers get at most one
 * update per percent.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using NLog;
using System;

namespace DorneZa.SimLauncherX.Common
{
  public class Progress
  {
    private static Logger logger = LogManager.GetCurrentClassLogger();
    private object sync = new object();
    double progressValue;
    double maximum;
    string busyFormat;

    public Progress(double maxiumum)
    {
      sync = new object();
      this.maximum = maxiumum;
      this.progressValue = 0;
      this.busyFormat = string.Empty;
    }

    public Progress(double maximum, string busyFormat)
      : this(maximum)
    {
      this.busyFormat = busyFormat;
      // The starting message carries 0% and busyFormat filled with the maximum, rounded to an
      // integer.
      Messenger.Default.Send(new BusyProgressUpdateMessage(this, 0, string.Format(busyFormat, Convert.ToInt32(maximum))));
    }

    public void UpdateBusyIndicator()
    {
      try
      {
        lock (sync)
        {
          var prev = Math.Floor(100.0 * this.progressValue / this.maximum);
          // The step is counted before the percentage is taken. With maximum 200, the first call
          // gives floor(0.5) = 0 and sends nothing, and the second gives 1 and sends. Calls beyond
          // the maximum stay capped at 100.
          double result = Math.Min(Math.Floor(100.0 * (++progressValue) / this.maximum), 100.0);

          if (result > prev)
          {
            Messenger.Default.Send(new BusyProgressUpdateMessage(this, Convert.ToInt32(result), string.Format("{0} ({1:00}%)", string.Format(busyFormat, Convert.ToInt32(maximum)), result)));
          }
        }
      }
      catch (Exception exception)
      {
        logger.Trace("Error updating busy indicator", exception);
      }
    }
  }
}
