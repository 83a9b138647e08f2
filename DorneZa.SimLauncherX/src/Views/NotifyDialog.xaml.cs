using System.ComponentModel;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    /// The one notification window (created by MainViewModel); NotifyDialogViewModel shows and
    /// hides it for each NotifyMessage.
    /// </summary>
    public partial class NotifyDialog : RadWindow
    {
        public NotifyDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closing by the user only hides it, so the next notification can show it again.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            e.Cancel = true;
            Hide();
        }
    }
}
