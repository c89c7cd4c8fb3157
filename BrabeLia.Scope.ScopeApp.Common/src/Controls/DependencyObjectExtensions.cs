/*
 * Walks the WPF visual tree, either down from a root depth-first with a stack or up from an
 * element through VisualTreeHelper parents, and collects the bindings set on the elements reached.
 */
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;

namespace BrabeLia.Scope.ScopeApp.Common.Controls
{
    public static class DependencyObjectExtensions
    {
        public static IEnumerable<DependencyObject> GetVisualChildren(this DependencyObject parent)
        {
            return Enumerable.Range(0, VisualTreeHelper.GetChildrenCount(parent))
                .Select(i => VisualTreeHelper.GetChild(parent, i));
        }

        public static IEnumerable<DependencyObject> GetVisualDescendants(this DependencyObject root)
        {
            return root.GetVisualDescendants(_ => true);
        }

        /// <summary>
        /// The root is always yielded, even when it fails the predicate, while a child that fails
        /// it is neither yielded nor searched below. Children are pushed in order and popped in
        /// reverse, so the last child is visited first.
        /// </summary>
        public static IEnumerable<DependencyObject> GetVisualDescendants(this DependencyObject root, System.Func<DependencyObject, bool> predicate)
        {
            var nodes = new Stack<DependencyObject>();
            nodes.Push(root);
            while (nodes.Any())
            {
                var node = nodes.Pop();
                yield return node;
                foreach (var child in node.GetVisualChildren().Where(predicate))
                {
                    nodes.Push(child);
                }
            }
        }

        public static IEnumerable<BindingExpression> GetAllBindings(this DependencyObject root)
        {
            // Only chains of FrameworkElements below the root are searched.
            foreach (var element in root.GetVisualDescendants(n => n is FrameworkElement))
            {
                var properties = element.GetLocalValueEnumerator();
                while (properties.MoveNext())
                {
                    var property = properties.Current;
                    if (BindingOperations.IsDataBound(element, property.Property))
                    {
                        // The as-cast gives null for binding expressions that are not a
                        // BindingExpression, such as those from a MultiBinding.
                        yield return property.Value as BindingExpression;
                    }
                }
            }
        }

        public static T FindVisualParent<T>(this DependencyObject element) where T : DependencyObject
        {
            // Starts at the element itself, so an element already of type T is returned.
            var current = element;
            while (current != null)
            {
                var t = current as T;
                if (t != null)
                {
                    return t;
                }
                current = VisualTreeHelper.GetParent(current);
            }
            return null;
        }
    }
}
