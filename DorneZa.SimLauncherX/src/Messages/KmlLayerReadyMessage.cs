/*
 * Messenger payload with the sender, a list of WPF FrameworkElements and a file name. The list is
 * stored by reference, not copied, so changes made to it after sending remain visible.
 */
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;
using System.Windows;

namespace DorneZa.SimLauncherX.Messages
{
    public class KmlLayerReadyMessage : MessageBase
    {
        public KmlLayerReadyMessage(object source, List<FrameworkElement> elements, string fileName)
        {
            this.Source = source;
            this.Elements = elements;
            this.FileName = fileName;
        }

        public object Source { get; private set; }

        public List<FrameworkElement> Elements { get; private set; }

        public string FileName { get; private set; }
    }
}
