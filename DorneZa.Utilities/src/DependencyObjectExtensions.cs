/*
 * Walks the WPF visual tree through VisualTreeHelper to find descendants or ancestors of a given
 * type. The downward searches go depth-first and finish a child's subtree before moving to its
 * next sibling, while the upward search climbs one parent at a time. Nothing is cached, and the
 * starting node itself is never part of a result.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace DorneZa.Utilities
{
    public static class DependencyObjectExtensions
    {
        /// <summary>
        /// Returns the first T in depth-first order whose FrameworkElement Name equals childName,
        /// or the first T of any name when childName is null or empty; returns null if none is
        /// found. A T that is not a FrameworkElement cannot match a name, but its subtree is still
        /// searched.
        /// </summary>
        public static T FindChild<T>(this DependencyObject parent, string childName)
           where T : DependencyObject
        {
            T foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (!(child is T))
                {
                    foundChild = child.FindChild<T>(childName);

                    if (foundChild != null) break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        foundChild = (T)child;
                        break;
                    }
                    else
                    {
                        // A T whose name does not match is searched deeper, and the loop stops at
                        // the first match.
                        foundChild = child.FindChild<T>(childName);

                        if (foundChild != null) break;
                    }
                }
                else
                {
                    foundChild = (T)child;
                    break;
                }
            }

            return foundChild;
        }

        /// <summary>
        /// Collects every descendant of type T in pre-order, including T's nested inside other T's;
        /// returns an empty collection when nothing matches.
        /// </summary>
        public static IEnumerable<T> FindChildrenOfType<T>(this DependencyObject parent)
            where T : DependencyObject
        {
            var children = new System.Collections.ObjectModel.Collection<T>();

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                if (child is T)
                {
                    children.Add((T)child);
                }
                foreach (T grandchild in child.FindChildrenOfType<T>())
                {
                    children.Add(grandchild);
                }
            }
            return children;
        }

        /// <summary>
        /// Returns the nearest ancestor of type T, typed as DependencyObject, or null once the root
        /// is passed.
        /// </summary>
        public static DependencyObject FindParentOfType<T>(this DependencyObject child)
            where T : DependencyObject
        {
            //get parent item
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            //we've reached the end of the tree
            if (parentObject == null)
                return null;

            //check if the parent matches the type we're looking for
            T parent = parentObject as T;
            if (parent != null)
                return parent;
            else
                return parentObject.FindParentOfType<T>();
        }
    }
}
