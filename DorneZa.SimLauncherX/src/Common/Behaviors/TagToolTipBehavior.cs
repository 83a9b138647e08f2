/*
 * Shows a tooltip taken from an element's Tag while the mouse is over it. On MouseEnter, the value
 * of a public property named ToolTip on the Tag object, found by reflection, becomes the element's
 * ToolTip; MouseLeave sets it back to null.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
    public class TagToolTipBehavior : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.MouseEnter += SetToolTip;
            AssociatedObject.MouseLeave += RemoveToolTip;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.MouseEnter -= SetToolTip;
            AssociatedObject.MouseLeave -= RemoveToolTip;
        }

        private void SetToolTip(object sender, MouseEventArgs e)
        {
            var fwElement = sender as FrameworkElement;
            if (fwElement != null && fwElement.Tag != null)
            {
                // Any Tag type works as long as it has a public property named ToolTip. A null
                // Tag, or one without that property, leaves the current tooltip unchanged.
                var property = fwElement.Tag.GetType().GetProperty("ToolTip");
                if (property != null)
                {
                    fwElement.ToolTip = property.GetValue(fwElement.Tag);
                }
            }
        }

        private void RemoveToolTip(object sender, MouseEventArgs e)
        {
            var fwElement = sender as FrameworkElement;
            if (fwElement != null)
            {
                fwElement.ToolTip = null;
            }
        }
    }
}
