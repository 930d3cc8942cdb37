using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace HolterDatabase
{
    /// <summary>
    /// Permet d'ajouter des taches a toutes les classes dérivees de Visual
    /// </summary>
    public static class Visual_ExtensionMethods
    {
        /// <summary>
        /// Permet de chercher un descendant de l'element sur
        /// lequel les taches s'appliquent en verifiant le prédicat donné.
        /// </summary>
        public static T SafeFindDescendant<T>(this Visual @this, Predicate<T> predicate = null) where T : Visual
        {
            // Depth-first search in child index order. A child's whole subtree is searched before
            // its next sibling, so the result is the first match in that order, not the shallowest
            // one. @this itself is never tested, and a null @this gives null.
            T childObject = null;
            if (@this == null)
            {
                return null;
            }

            int numVisuals = VisualTreeHelper.GetChildrenCount(@this);

            for (int i = 0; i < numVisuals; i++)
            {
                DependencyObject childElement = VisualTreeHelper.GetChild(@this, i);
                T candidate = childElement as T;

                if (candidate == null || (predicate != null && !predicate(candidate)))
                {
                    // A child that is not the type, or fails the predicate, is searched below in
                    // turn.
                    childObject = ((Visual)childElement).SafeFindDescendant<T>(predicate);

                    if (childObject != null)
                    {
                        break;
                    }
                }
                else
                {
                    childObject = candidate;
                    break;
                }
            }

            return childObject;
        }

        /// <summary>
        /// Permet de chercher un ancêtre de l'element sur
        /// lequel les taches s'appliquent en verifiant le prédicat donné.
        /// </summary>
        public static T SafeFindAncestor<T>(this Visual @this, Predicate<T> predicate = null)
            where T : Visual
        {
            if (@this == null)
            {
                return null;
            }

            // Walks up the visual tree only, testing each parent against the type and the
            // predicate.
            DependencyObject parent = VisualTreeHelper.GetParent(@this);

            T parentObject = parent as T;
            if (parentObject != null)
            {
                if (predicate == null || predicate(parentObject))
                {
                    return parentObject;
                }
            }

            // At the root, parent is null, so the next call returns null and the walk ends.
            return ((Visual)parent).SafeFindAncestor<T>(predicate);
        }
    }
}
