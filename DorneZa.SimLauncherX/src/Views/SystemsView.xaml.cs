/*
 * Code-behind that focuses the systems tabs when the Time pane activates and pushes simulator data
 * after a bound value updates its source.
 */
using DorneZa.SimLauncherX.ViewModel;
using System.Windows.Controls;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Common;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Data;
using System;

namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    /// Interaction logic for SystemsView.xaml
    /// </summary>
    public partial class SystemsView : UserControl
    {
        public SystemsView()
        {
            InitializeComponent();
            // Registered on the default messenger with this control as the recipient.
            Messenger.Default.Register<PaneActivatedMessage>(this, message =>
            {
                if (message.NewPane == PaneTypes.Time)
                {
                    xSystemsTabControl.Focus();
                }
            });
        }
        private async void xSourceUpdated(object sender, DataTransferEventArgs e)
        {
            // The cast needs DataContext to be a SystemsViewModel; any other type makes it throw.
            await ((SystemsViewModel)DataContext).SendSimulatorData();
        }
    }
}
