// Stands in for Telerik UI for WPF: RadDocking with its split containers, pane groups, panes and tool windows; it keeps panes and their state and saves/loads that state as its layout, nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Telerik.Windows;
using Telerik.Windows.Controls.Docking;

namespace Telerik.Windows.Controls
{
    public class RadDocking : ItemsControl
    {
        public static readonly DependencyProperty ActivePaneProperty =
            DependencyProperty.Register("ActivePane", typeof(RadPane), typeof(RadDocking), new PropertyMetadata(null, OnActivePaneChanged));

        public event EventHandler<ActivePangeChangedEventArgs> ActivePaneChanged;

        public event RadRoutedEventHandler PaneStateChange;

        /// <summary>
        /// Never raised in this stub, nor is LayoutChangeEnded; Telerik raises them around a layout
        /// change the user makes.
        /// </summary>
        public event EventHandler LayoutChangeStarted;

        public event EventHandler LayoutChangeEnded;

        public RadPane ActivePane
        {
            get { return (RadPane)GetValue(ActivePaneProperty); }
            set { SetValue(ActivePaneProperty, value); }
        }

        /// <summary>Every pane of the docking, found through the logical tree.</summary>
        public IEnumerable<RadPane> Panes
        {
            get { return FindPanes(this).ToList(); }
        }

        /// <summary>Writes each pane's name and hidden state.</summary>
        public void SaveLayout(Stream destination)
        {
            // Telerik's SaveLayout writes the whole layout, with split containers, groups and
            // where each pane sits. This stub writes only each pane's name and hidden state.
            var layout = new XElement("RadDocking",
                Panes.Select(p => new XElement("RadPane", new XAttribute("Name", p.Name ?? string.Empty), new XAttribute("IsHidden", p.IsHidden))));
            layout.Save(destination);
        }

        /// <summary>Reads back what SaveLayout wrote and sets the hidden state of the panes it names.</summary>
        public void LoadLayout(Stream source)
        {
            XElement layout = XElement.Load(source);
            List<RadPane> panes = Panes.ToList();
            foreach (XElement element in layout.Elements("RadPane"))
            {
                // Panes are matched by Name here, while Telerik matches them by their
                // serialization tag.
                RadPane pane = panes.FirstOrDefault(p => p.Name == (string)element.Attribute("Name"));
                if (pane != null)
                {
                    pane.IsHidden = (bool)element.Attribute("IsHidden");
                }
            }
        }

        internal void OnPaneStateChange(RadPane pane)
        {
            if (PaneStateChange != null)
            {
                PaneStateChange(this, new RadRoutedEventArgs(RadPane.IsHiddenChangedEvent, pane));
            }
        }

        private static IEnumerable<RadPane> FindPanes(DependencyObject parent)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                if (child is RadPane)
                {
                    yield return (RadPane)child;
                }
                else if (child is DependencyObject)
                {
                    foreach (RadPane pane in FindPanes((DependencyObject)child))
                    {
                        yield return pane;
                    }
                }
            }
        }

        private static void OnActivePaneChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var docking = (RadDocking)d;
            var oldPane = e.OldValue as RadPane;
            var newPane = e.NewValue as RadPane;
            if (oldPane != null)
            {
                oldPane.IsActive = false;
            }

            if (newPane != null)
            {
                newPane.IsActive = true;
            }

            if (docking.ActivePaneChanged != null)
            {
                docking.ActivePaneChanged(docking, new ActivePangeChangedEventArgs(oldPane, newPane));
            }
        }
    }

    public class RadSplitContainer : ItemsControl
    {
    }

    public class RadPaneGroup : ItemsControl
    {
        public double ItemWidth { get; set; }
    }

    public class RadPane : HeaderedContentControl
    {
        public static readonly DependencyProperty IsHiddenProperty =
            DependencyProperty.Register("IsHidden", typeof(bool), typeof(RadPane), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsHiddenChanged));

        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof(bool), typeof(RadPane));

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(RadPane));

        internal static readonly RoutedEvent IsHiddenChangedEvent =
            EventManager.RegisterRoutedEvent("IsHiddenChanged", RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadPane));

        public object Title
        {
            get { return Header; }
            set { Header = value; }
        }

        public bool IsHidden
        {
            get { return (bool)GetValue(IsHiddenProperty); }
            set { SetValue(IsHiddenProperty, value); }
        }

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

        /// <summary>A pane is floating when it sits in a tool window.</summary>
        public bool IsFloating
        {
            get { return this.ParentOfType<ToolWindow>() != null; }
        }

        public bool IsOnScreen
        {
            get { return !IsHidden; }
        }

        /// <summary>Lets a floating pane be docked again; a floating pane is always dockable here.</summary>
        public void MakeFloatingDockable()
        {
        }

        private static void OnIsHiddenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pane = (RadPane)d;
            RadDocking docking = pane.ParentOfType<RadDocking>();
            if (docking != null)
            {
                docking.OnPaneStateChange(pane);
            }
        }
    }
}

namespace Telerik.Windows.Controls.Docking
{
    public class ActivePangeChangedEventArgs : EventArgs
    {
        public ActivePangeChangedEventArgs(RadPane oldPane, RadPane newPane)
        {
            OldPane = oldPane;
            NewPane = newPane;
        }

        public RadPane OldPane { get; private set; }

        public RadPane NewPane { get; private set; }
    }

    /// <summary>The window a floating pane sits in.</summary>
    public class ToolWindow : Window
    {
    }
}
