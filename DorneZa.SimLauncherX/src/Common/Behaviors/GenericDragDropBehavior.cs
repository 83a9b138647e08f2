/*
 * Lets XAML switch drag-and-drop handling on a control of type T through the attached IsEnabled
 * property. Each change of the property goes through OnIsEnabledPropertyChanged to SetIsEnabled,
 * which looks up or creates the single behavior instance kept for that control in a static
 * dictionary. It then hooks or unhooks six Telerik DragDropManager handlers. The handlers are
 * virtual hooks, and only the feedback one acts here, so subclasses supply the drag logic.
 */
namespace DorneZa.SimLauncherX.Common.Behaviors
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;
    using Telerik.Windows.DragDrop;
    using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;
    using GiveFeedbackEventArgs = Telerik.Windows.DragDrop.GiveFeedbackEventArgs;

    public class GenericDragDropBehavior<T> where T : DependencyObject
    {
        private T associatedObject;
        /// <summary>
        /// Being static in a generic class, each closed type T gets its own dictionary. Disabling
        /// only unhooks handlers, so the entry stays and a later enable reuses the same instance.
        /// </summary>
        private static Dictionary<T, GenericDragDropBehavior<T>> instances;

        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached(
                "IsEnabled",
                typeof(bool),
                typeof(GenericDragDropBehavior<T>),
                new PropertyMetadata(OnIsEnabledPropertyChanged));

        public T AssociatedObject
        {
            set
            {
                this.associatedObject = value;
            }

            get
            {
                return this.associatedObject;
            }
        }

        static GenericDragDropBehavior()
        {
            instances = new Dictionary<T, GenericDragDropBehavior<T>>();
        }

        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        /// <summary>
        /// obj must be a T, because the as cast yields null otherwise and the dictionary lookup
        /// throws on a null key. A direct call runs setup twice: once here, and once more when
        /// SetValue below raises the change callback.
        /// </summary>
        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            GenericDragDropBehavior<T> behavior = GetAttachedBehavior(obj as T);
            behavior.AssociatedObject = obj as T;

            if (value)
                behavior.Initialize();
            else
                behavior.CleanUp();         

            // When reached from the change callback the property already holds this value, so no
            // further callback is raised and the recursion ends.
            obj.SetValue(IsEnabledProperty, value);
        }

        public static void OnIsEnabledPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            SetIsEnabled(dependencyObject, (bool)e.NewValue);
        }

        private static GenericDragDropBehavior<T> GetAttachedBehavior(T control)
        {
            if (!instances.ContainsKey(control))
            {
                instances[control] = new GenericDragDropBehavior<T>();
                instances[control].AssociatedObject = control;
            }

            return instances[control];
        }

        /// <summary>
        /// Removing before adding keeps exactly one set of handlers on repeated enables; without it
        /// each call would add another copy and every event would fire several times.
        /// </summary>
        protected virtual void Initialize()
        {
            this.UnsubscribeFromDragDropEvents();
            this.SubscribeToDragDropEvents();
        }

        protected virtual void CleanUp()
        {
            UnsubscribeFromDragDropEvents();
        }

        private void SubscribeToDragDropEvents()
        {
            DragDropManager.AddDragInitializeHandler(this.AssociatedObject, this.OnDragInitialize);
            DragDropManager.AddGiveFeedbackHandler(this.AssociatedObject, this.OnGiveFeedback);
            DragDropManager.AddDropHandler(this.AssociatedObject, this.OnDrop);
            DragDropManager.AddDragDropCompletedHandler(this.AssociatedObject, this.OnDragDropCompleted);
            DragDropManager.AddDragOverHandler(this.AssociatedObject, this.OnDragOver);
            DragDropManager.AddDragLeaveHandler(this.AssociatedObject, this.OnDragLeave);
        }

        private void UnsubscribeFromDragDropEvents()
        {
            DragDropManager.RemoveDragInitializeHandler(this.AssociatedObject, this.OnDragInitialize);
            DragDropManager.RemoveGiveFeedbackHandler(this.AssociatedObject, this.OnGiveFeedback);
            DragDropManager.RemoveDropHandler(this.AssociatedObject, this.OnDrop);
            DragDropManager.RemoveDragDropCompletedHandler(this.AssociatedObject, this.OnDragDropCompleted);
            DragDropManager.RemoveDragOverHandler(this.AssociatedObject, this.OnDragOver);
            DragDropManager.RemoveDragLeaveHandler(this.AssociatedObject, this.OnDragLeave);
        }

        /// <summary>
        /// An empty hook for subclasses, like the drop, drag-over, drag-leave and completed
        /// handlers below.
        /// </summary>
        protected virtual void OnDragInitialize(object sender, DragInitializeEventArgs e)
        {            
        }

        /// <summary>
        /// Forces a plain arrow cursor during the drag. Marking the event handled keeps it from
        /// reaching handlers that skip handled events.
        /// </summary>
        protected virtual void OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {    
            e.SetCursor(Cursors.Arrow);
            e.Handled = true;
        }

        protected virtual void OnDragDropCompleted(object sender, DragDropCompletedEventArgs e)
        { 
        }

        protected virtual void OnDrop(object sender, DragEventArgs e)
        {            
        }

        protected virtual void OnDragOver(object sender, DragEventArgs e)
        {         
        }

        protected virtual void OnDragLeave(object sender, DragEventArgs e)
        {        
        }
    }
}
