using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// All payload check boxes and all fuel check boxes have been unchecked.
/// </summary>
public class FuelPayloadResetMessage : MessageBase
{
    /// <summary>
    /// All payload check boxes and all fuel check boxes have been unchecked.
    /// </summary>
    public FuelPayloadResetMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
