using System;
using System.Windows.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Views;

namespace DorneZa.SimLauncherX.ViewModel
{
    /// <summary>
    /// Receives every NotifyMessage and shows its header and text in the one NotifyDialog (created
    /// by MainViewModel) for the message's ShowTime in seconds; an empty text hides the dialog.
    /// </summary>
    public class NotifyDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// The dialog shared by every notification.
        /// </summary>
        public static NotifyDialog NotifyDialog { get; set; }

        /// <summary>
        /// The <see cref="Header" /> property's name.
        /// </summary>
        public const string HeaderPropertyName = "Header";

        private string header;

        /// <summary>
        /// Sets and gets the Header property.
        /// </summary>
        public string Header
        {
            get
            {
                return header;
            }
            set
            {
                if (header == value)
                {
                    return;
                }

                RaisePropertyChanging(HeaderPropertyName);
                header = value;
                RaisePropertyChanged(HeaderPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="Message" /> property's name.
        /// </summary>
        public const string MessagePropertyName = "Message";

        private string message;

        /// <summary>
        /// Sets and gets the Message property.
        /// </summary>
        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                if (message == value)
                {
                    return;
                }

                RaisePropertyChanging(MessagePropertyName);
                message = value;
                RaisePropertyChanged(MessagePropertyName);
            }
        }

        private DispatcherTimer hideTimer = new DispatcherTimer();

        /// <summary>
        /// Initializes a new instance of the NotifyDialogViewModel class.
        /// </summary>
        public NotifyDialogViewModel()
        {
            hideTimer.Tick += (sender, e) =>
            {
                hideTimer.Stop();
                NotifyDialog?.Hide();
            };

            Messenger.Default.Register<NotifyMessage>(this, notifyMessage =>
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() => Notify(notifyMessage));
            });
        }

        private void Notify(NotifyMessage notifyMessage)
        {
            hideTimer.Stop();
            Header = notifyMessage.Header;
            Message = notifyMessage.Message;
            if (NotifyDialog == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(notifyMessage.Message))
            {
                NotifyDialog.Hide();
                return;
            }

            NotifyDialog.Show();
            hideTimer.Interval = TimeSpan.FromSeconds(Math.Max(notifyMessage.ShowTime, 0));
            hideTimer.Start();
        }
    }
}
