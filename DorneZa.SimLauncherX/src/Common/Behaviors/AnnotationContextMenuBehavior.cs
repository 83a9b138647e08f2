/*
 * Attaches a two-item Edit and Delete context menu to a chart annotation element; each item's
 * command sends a message carrying that element as a CartesianGridLineAnnotation.
 */
namespace DorneZa.SimLauncherX.Common.Behaviors
{
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;
    using DorneZa.SimLauncherX.Messages;
    using DorneZa.SimLauncherX.Model;
    using System.Windows;
    using System.Windows.Interactivity;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.ChartView;

    public class AnnotationContextMenuBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Being static, the field is shared by all instances: each constructor replaces it with a
        /// new menu whose commands belong to the new instance, and OnAttached assigns whichever
        /// menu the field holds at that moment.
        /// </summary>
        private static RadContextMenu contextMenu;
        private RelayCommand editAnnotationCommand;
        private RelayCommand deleteAnnotationCommand;

        public AnnotationContextMenuBehavior()
        {
            contextMenu = new RadContextMenu();
            // A width of 0 removes the icon column; neither item sets an icon.
            contextMenu.IconColumnWidth = 0;

            RadMenuItem menuItem = new RadMenuItem();
            menuItem.Header = "Edit";
            // Reading the property creates the command on first access and reuses it afterwards.
            menuItem.Command = EditAnnotationCommand;
            contextMenu.Items.Add(menuItem);

            menuItem = new RadMenuItem();
            menuItem.Header = "Delete";
            menuItem.Command = DeleteAnnotationCommand;
            contextMenu.Items.Add(menuItem);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            RadContextMenu.SetContextMenu(AssociatedObject, contextMenu);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Clears the menu from the element, so it no longer opens there after detaching.
            RadContextMenu.SetContextMenu(AssociatedObject, null);
        }

        public RelayCommand EditAnnotationCommand
        {
            get
            {
                return editAnnotationCommand ??
                    (
                    editAnnotationCommand = new RelayCommand(
                        () =>
                        {
                            // If the element is not a CartesianGridLineAnnotation, the message
                            // carries null.
                            Messenger.Default.Send(new EditAnnotationMessage(this, AssociatedObject as CartesianGridLineAnnotation));
                        }
                    )
                    );
            }
        }

        public RelayCommand DeleteAnnotationCommand
        {
            get
            {
                return deleteAnnotationCommand ??
                    (
                    deleteAnnotationCommand = new RelayCommand(
                        () =>
                        {
                            // As with edit, the message carries null when the element is of
                            // another type.
                            Messenger.Default.Send(new DeleteAnnotationMessage(this, AssociatedObject as CartesianGridLineAnnotation));
                        }
                    )
                    );
            }
        }
    }
}
