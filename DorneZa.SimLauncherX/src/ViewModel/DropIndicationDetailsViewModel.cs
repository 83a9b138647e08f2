/*
 * Holds the state shown while an item is dragged over a Telerik drag-and-drop target: the dragged
 * item, the item under the pointer, the DropPosition relative to it, whether a drop is allowed and
 * a text to display. Every property except DropIndex raises PropertyChanging and PropertyChanged
 * only when the new value differs from the stored one.
 */
using GalaSoft.MvvmLight;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.ViewModel
{
    public class DropIndicationDetailsViewModel : ViewModelBase
    {
        /// <summary>
        /// Plain auto-property, so changing it raises no notification and bindings will not see
        /// updates.
        /// </summary>
        public int DropIndex { get; set; }

        public const string CurrentDraggedOverItemPropertyName = "CurrentDraggedOverItem";
        /// <summary>
        /// Starts as a boxed false rather than null. Because the field is typed object, the ==
        /// check in the setter compares references, so a separately boxed false or another equal
        /// value type still counts as a change and notifies.
        /// </summary>
        private object currentDraggedOverItem = false;
        public object CurrentDraggedOverItem
        {
            get
            {
                return this.currentDraggedOverItem;
            }
            set
            {
                if (this.currentDraggedOverItem == value)
                {
                    return;
                }
                this.RaisePropertyChanging(CurrentDraggedOverItemPropertyName);
                this.currentDraggedOverItem = value;
                this.RaisePropertyChanged(CurrentDraggedOverItemPropertyName);
            }
        }
        
        public const string CurrentDropPositionPropertyName = "CurrentDropPosition";
        /// <summary>
        /// Stays Undefined until a drop position is assigned.
        /// </summary>
        private DropPosition currentDropPosition = DropPosition.Undefined;
        public DropPosition CurrentDropPosition
        {
            get
            {
                return this.currentDropPosition;
            }
            set
            {
                if (this.currentDropPosition == value)
                {
                    return;
                }
                this.RaisePropertyChanging(CurrentDropPositionPropertyName);
                this.currentDropPosition = value;
                this.RaisePropertyChanged(CurrentDropPositionPropertyName);
            }
        }
        
        public const string CurrentDraggedItemPropertyName = "CurrentDraggedItem";
        private object currentDraggedItem = null;
        public object CurrentDraggedItem
        {
            get
            {
                return this.currentDraggedItem;
            }
            set
            {
                if (this.currentDraggedItem == value)
                {
                    return;
                }
                this.RaisePropertyChanging(CurrentDraggedItemPropertyName);
                this.currentDraggedItem = value;
                this.RaisePropertyChanged(CurrentDraggedItemPropertyName);
            }
        }

        public const string CanDropPropertyName = "CanDrop";
        /// <summary>
        /// Starts false, so no drop counts as allowed until a handler sets it.
        /// </summary>
        private bool canDrop = false;
        public bool CanDrop
        {
            get
            {
                return this.canDrop;
            }
            set
            {
                if (this.canDrop == value)
                {
                    return;
                }
                this.RaisePropertyChanging(CanDropPropertyName);
                this.canDrop = value;
                this.RaisePropertyChanged(CanDropPropertyName);
            }
        }

        public const string DropTextPropertyName = "DropText";
        /// <summary>
        /// Starts empty rather than null. String == compares contents, so assigning an equal string
        /// raises nothing.
        /// </summary>
        private string dropText = string.Empty;
        public string DropText
        {
            get
            {
                return this.dropText;
            }
            set
            {
                if (this.dropText == value)
                {
                    return;
                }
                this.RaisePropertyChanging(DropTextPropertyName);
                this.dropText = value;
                this.RaisePropertyChanged(DropTextPropertyName);
            }
        }
    }
}
