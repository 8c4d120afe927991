using System;
using System.Collections;
using System.Collections.Specialized;

namespace ObroRo.Common.Presentation.Core
{
    /// <summary>
    /// Keeps two lists holding the same items: an item added to or removed from one is added to or
    /// removed from the other, and a reset of one refills the other. Lists that don't raise
    /// CollectionChanged are only written to. Dispose stops the synchronization.
    /// </summary>
    public sealed class CollectionSynchronizer : IDisposable
    {
        private readonly IList _source;
        private readonly IList _target;

        /// <summary>
        /// Set while one list is being changed to follow the other, so the change coming back from
        /// it is not applied again.
        /// </summary>
        private bool _isSynchronizing;

        /// <param name="source">The first list.</param>
        /// <param name="target">The second list.</param>
        /// <param name="updateTarget">Whether the target is filled with the source's items at once.</param>
        public CollectionSynchronizer(IList source, IList target, bool updateTarget)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            _source = source;
            _target = target;

            if (updateTarget)
            {
                Synchronize(() => Refill(_target, _source));
            }

            var observableSource = _source as INotifyCollectionChanged;
            if (observableSource != null)
            {
                observableSource.CollectionChanged += Source_OnCollectionChanged;
            }

            var observableTarget = _target as INotifyCollectionChanged;
            if (observableTarget != null)
            {
                observableTarget.CollectionChanged += Target_OnCollectionChanged;
            }
        }

        private void Source_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Synchronize(() => ApplyChange(e, _source, _target));
        }

        private void Target_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Synchronize(() => ApplyChange(e, _target, _source));
        }

        private void Synchronize(Action action)
        {
            if (_isSynchronizing)
            {
                return;
            }

            _isSynchronizing = true;
            try
            {
                action();
            }
            finally
            {
                _isSynchronizing = false;
            }
        }

        private static void ApplyChange(NotifyCollectionChangedEventArgs e, IList changed, IList follower)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                    if (e.OldItems != null)
                    {
                        foreach (var item in e.OldItems)
                        {
                            follower.Remove(item);
                        }
                    }

                    if (e.NewItems != null)
                    {
                        foreach (var item in e.NewItems)
                        {
                            if (!follower.Contains(item))
                            {
                                follower.Add(item);
                            }
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    Refill(follower, changed);
                    break;

                // A move changes only the order, which is not kept in step.
            }
        }

        private static void Refill(IList follower, IList items)
        {
            follower.Clear();
            foreach (var item in items)
            {
                follower.Add(item);
            }
        }

        public void Dispose()
        {
            var observableSource = _source as INotifyCollectionChanged;
            if (observableSource != null)
            {
                observableSource.CollectionChanged -= Source_OnCollectionChanged;
            }

            var observableTarget = _target as INotifyCollectionChanged;
            if (observableTarget != null)
            {
                observableTarget.CollectionChanged -= Target_OnCollectionChanged;
            }
        }
    }
}
