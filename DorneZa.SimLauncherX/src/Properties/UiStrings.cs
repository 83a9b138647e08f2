namespace DorneZa.SimLauncherX.Properties
{
    /// <summary>
    /// Texts of the user interface. It lives beside Resources: a DorneZa.SimLauncherX.Resources
    /// namespace would hide Properties.Resources from the code under DorneZa.SimLauncherX.
    /// </summary>
    internal static class UiStrings
    {
        public const string Msg_G1000LdgLogbook = "LDG LOGBOOK";
    }
}
