// Stands in for Telerik UI for WPF: the ribbon window, view, tabs, groups, backstage and buttons; they keep their state, nothing is drawn.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Telerik.Windows;

namespace Telerik.Windows.Controls
{
    public class RadRibbonWindow : Window
    {
    }

    public class RadRibbonView : ItemsControl
    {
        private readonly ObservableCollection<RadRibbonContextualGroup> contextualGroups = new ObservableCollection<RadRibbonContextualGroup>();

        public static readonly DependencyProperty IsMinimizedProperty =
            DependencyProperty.Register("IsMinimized", typeof(bool), typeof(RadRibbonView), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty IsBackstageOpenProperty =
            DependencyProperty.Register("IsBackstageOpen", typeof(bool), typeof(RadRibbonView), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public event RadRoutedEventHandler HelpRequested;

        public QuickAccessToolBar QuickAccessToolBar { get; set; }

        public RadRibbonBackstage Backstage { get; set; }

        public ObservableCollection<RadRibbonContextualGroup> ContextualGroups
        {
            get { return contextualGroups; }
        }

        public bool IsMinimized
        {
            get { return (bool)GetValue(IsMinimizedProperty); }
            set { SetValue(IsMinimizedProperty, value); }
        }

        public bool IsBackstageOpen
        {
            get { return (bool)GetValue(IsBackstageOpenProperty); }
            set { SetValue(IsBackstageOpenProperty, value); }
        }

        /// <summary>F1 asks for help.</summary>
        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == System.Windows.Input.Key.F1 && HelpRequested != null)
            {
                HelpRequested(this, new RadRoutedEventArgs(KeyDownEvent, this));
            }
        }
    }

    public class RadRibbonTab : HeaderedItemsControl
    {
        public string ContextualGroupName { get; set; }
    }

    public class RadRibbonGroup : HeaderedItemsControl
    {
    }

    public class RadRibbonBackstage : ItemsControl
    {
    }

    public class RadRibbonButton : Button
    {
    }

    public class RadRibbonToggleButton : ToggleButton
    {
    }

    public class RadRibbonDropDownButton : Button
    {
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(RadRibbonDropDownButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public object DropDownContent { get; set; }
    }

    public class RadRibbonContextualGroup : ItemsControl
    {
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof(bool), typeof(RadRibbonContextualGroup));

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(RadRibbonContextualGroup));

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
    }

    public class RadRibbonBackstageItem : HeaderedContentControl
    {
        public event RoutedEventHandler Click;

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(RadRibbonBackstageItem));

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
    }
}
