/*
 * Scroll viewer for the grids that returns to the left edge after a theme or layout change. It
 * also ignores the mouse wheel while the pointer is over a chart, so the chart keeps the wheel
 * input.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace DorneZa.SimLauncherX.Views
{
    public class MySV : GridViewScrollViewer
    {
        private bool themeChanged;
        /// <summary>
        /// Counts scroll changes seen since a theme or layout message set the flag.
        /// </summary>
        private int i;

        public MySV()
        {
            Messenger.Default.Register<ThemeChangedMessage>(this, _ => { themeChanged = true; });
            Messenger.Default.Register<LayoutChangedMessage>(this, _ => { themeChanged = true; });
        }

        protected override void OnScrollChanged(ScrollChangedEventArgs e)
        {
            if (themeChanged)
            {
                // The count grows only while the flag is set.
                i++;
            }
            base.OnScrollChanged(e);
            // On the fourth scroll change after a message, the flag and count reset and the view
            // jumps to its left end.
            if (i == 4)
            {
                themeChanged = false;
                i = 0;
                ScrollToLeftEnd();
            }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            //prevent scrolling mouse wheel change value form radcartesianchart
            Point pos = e.GetPosition(this);
            List<DependencyObject> visualHits = new List<DependencyObject>();
            // The filter callback adds every visual it is offered. Non-UIElement visuals are added
            // as null.
            VisualTreeHelper.HitTest(this, d =>
            {
                UIElement uiElement = d as UIElement;
                visualHits.Add(uiElement);
                return HitTestFilterBehavior.Continue;
            },
                r => HitTestResultBehavior.Continue,
                new PointHitTestParameters(pos));

            if (visualHits.Any(v => v is RadCartesianChart))
            {
                // Marking the event handled and skipping the base call stops this viewer from
                // scrolling while the pointer is over a chart.
                e.Handled = true;
                return;
            }
            base.OnMouseWheel(e);
        }
    }
}
