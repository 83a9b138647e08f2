/*
 * Adds nothing to ContentControl; the empty constructor leaves all behavior inherited.
 */
using System.Windows.Controls;

namespace DorneZa.SimLauncherX.Common.UserControls
{
    public class TestControl : ContentControl
    {
        #region " Constructor "

        public TestControl()
        {
        }

        #endregion
    }
}
