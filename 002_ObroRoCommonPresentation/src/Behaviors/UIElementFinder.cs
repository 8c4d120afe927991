using System;
using System.Windows;
using System.Windows.Media;

namespace ObroRo.Common.Presentation.Behaviors
{
    /// <summary>
    ///   Mixin class to navigate the visual tree in WPF.
    /// </summary>
    internal static class UIElementFinder
    {
        /// <summary>
        ///   Finds the child of a given type (with a given name).
        /// </summary>
        /// <param name="control">
        ///   The root of the UI element containing the desired child.
        /// </param>
        /// <param name="childType">
        ///   The child class' type.
        /// </param>
        /// <param name="childName">
        ///   Optional child name.
        /// </param>
        /// <returns>
        ///   Qualifying child UI element; otherwise, <code>null</code>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        ///   If <paramref name="control"/> is <code>null</code>.
        /// </exception>
        public static DependencyObject FindChild(this DependencyObject control, Type childType, string childName = null)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            // The search is depth-first: each non-matching child is searched fully before its next
            // sibling, and the first match in that order wins.
            var childrenCount = VisualTreeHelper.GetChildrenCount(control);
            for (var i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(control, i);
                // The type must match exactly, so subclasses of childType are not matched. A child
                // of the right type is not searched further.
                if (child.GetType() != childType)
                {
                    var innerSearchResult = child.FindChild(childType, childName);
                    if (innerSearchResult != null)
                    {
                        return innerSearchResult;
                    }
                    continue;
                }

                // With no name, the first child of the type is returned. With a name, children of
                // the type that carry another name are skipped, along with their subtrees.
                if (!string.IsNullOrEmpty(childName))
                {
                    var childFrameworkElement = child as FrameworkElement;
                    if (childFrameworkElement != null && childFrameworkElement.Name == childName)
                    {
                        return child;
                    }
                    continue;
                }

                return child;
            }
            return null;
        }

        /// <summary>
        ///   Walks the visual tree up until finding a parent it can cast 
        ///   to the specified type.
        /// </summary>
        /// <typeparam name="TParent">The parent element type.</typeparam>
        /// <param name="control">The child element to start searching from.</param>
        /// <returns>
        ///   Returns the relative parent of the specified type or <code>null</code> if 
        ///   no relative parent of the specified type exists.
        /// </returns>
        public static TParent FindParentOfType<TParent>(this DependencyObject control)
            where TParent : DependencyObject
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            var parent = VisualTreeHelper.GetParent(control);
            // Follows visual parents only. Unlike FindChild, the cast also matches derived types.
            // Returns null at the root of the visual tree.
            return parent as TParent ?? (parent == null ? null : parent.FindParentOfType<TParent>());
        }
    }
}
