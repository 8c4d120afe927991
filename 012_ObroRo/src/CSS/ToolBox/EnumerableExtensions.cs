using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ObroRo.CSS.ToolBox
{
    /// <summary>
    /// Provides extension methods for IEnumerable sequences.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Performs the specified action on each element of the IEnumerable sequence.
        /// </summary>
        /// <param name="source">The IEnumerable sequence to perform the action on.</param>
        /// <param name="action">The Action delegate to perform on each element of the IEnumerable sequence.</param>
        public static void ForEach(this IEnumerable source, Action<Object> action)
        {
            // Arguments are checked before any item runs; actions run in source order, and an
            // exception stops the rest.
            if (source == null)
                throw new ArgumentNullException("source");
            if (action == null)
                throw new ArgumentNullException("action");

            foreach (var item in source)
                action(item);
        }

        /// <summary>
        /// Performs the specified action on each element of the IEnumerable sequence.
        /// </summary>
        /// <typeparam name="T">The type of the object in the IEnumerable sequence.</typeparam>
        /// <param name="source">The IEnumerable sequence to perform the action on.</param>
        /// <param name="action">The Action delegate to perform on each element of the IEnumerable sequence.</param>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (action == null)
                throw new ArgumentNullException("action");

            foreach (var item in source)
                action(item);
        }


        /// <summary>
        /// Takes a single element and creates an IEnumerable consisting of that one element.
        /// </summary>
        /// <typeparam name="T">The type of the object to be enumerable.</typeparam>
        /// <param name="element">The object to be turned into an IEnumerable sequence.</param>
        /// <returns>An IEnumerable sequence containing the original element.</returns>
        public static IEnumerable<T> ToSingleElementEnumerable<T>(this T element)
        {
            // Deferred: nothing runs until enumeration, and a null element still yields one item.
            yield return element;
        }

        /// <summary>
        /// Makes the specified source contain a distinct set of items as determined by the specified selector.
        /// </summary>
        /// <typeparam name="TSource">The item type.</typeparam>
        /// <typeparam name="TKey">The key type used for determining the distinctness of an item.</typeparam>
        /// <param name="source">The list to be made distinct.</param>
        /// <param name="keySelector">Used to determine the distinctness of an item.</param>
        /// <returns>A list containing a distinct set of items determined by the specified selector function. <br/>
        /// Note that only the first item is added for each unique selected key item.</returns>
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (keySelector == null)
                throw new ArgumentNullException("keySelector");

            // One set serves the whole returned query, so only the first item per key passes.
            // Enumerate the result once: a second pass finds every key already seen and yields
            // nothing.
            HashSet<TKey> seenKeys = new HashSet<TKey>();
            return from item in source
                   where seenKeys.Add(keySelector(item))
                   select item;
        }

        /// <summary>
        /// Performs an depth-first flatting of all children contained in the specified tree.
        /// </summary>
        /// <typeparam name="TNode">The node object type.</typeparam>
        /// <param name="tree">The list of nodes to be flattened.</param>
        /// <param name="childrenSelector">Should return a list of all the child nodes belonging to the specified node.</param>
        /// <returns>A IEnumerable sequence containing all the child elements of every node.</returns>
        public static IEnumerable<TNode> Flatten<TNode>(this IEnumerable<TNode> tree, Func<TNode, IEnumerable<TNode>> childrenSelector)
        {
            if (tree == null)
                throw new ArgumentNullException("tree");
            if (childrenSelector == null)
                throw new ArgumentNullException("childrenSelector");

            // Lists all given nodes first, then each node's descendants in turn: roots A (child B,
            // grandchild C) and D give A, D, B, C. Leaves must return an empty sequence, not null,
            // and cycles never end.
            return tree.Concat(tree.SelectMany(x => childrenSelector(x).Flatten(childrenSelector)));
        }

        /// <summary>
        /// Performs an depth-first flatting of all children contained in the specified tree.
        /// </summary>
        /// <typeparam name="TNode">The node object type.</typeparam>
        /// <param name="root">Root tree node to be flattened</param>
        /// <param name="childrenSelector">child node extractor from node</param>
        public static IEnumerable<TNode> Flatten<TNode>(this TNode root, Func<TNode, IEnumerable<TNode>> childrenSelector)
        {
            // The root comes first, followed by its descendants in the same order.
            return root.ToSingleElementEnumerable().Flatten(childrenSelector);
        }
    }
}
