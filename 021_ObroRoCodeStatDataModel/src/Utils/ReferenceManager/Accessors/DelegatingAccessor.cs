#region

using System;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.Accessors.Abstract;

#endregion

namespace ObroRo.CodeStatDataModel.Utils.ReferenceManager.Accessors
{
    /// <summary>
    /// Provides behaviors for the related classes of the CodeStat data model
    /// While it may make more sense to provide functions, this is structured to mirror
    /// existing methods in the data model classes which were hand coded
    /// Where similar methods were copied and pasted, you will find several references
    /// to the same function (such as for OpenPre, OpenPlus, OpenEvent, OpenTherapy, which all
    /// called _Open).
    ///
    /// The constructors should guarantee all functions are initialized. Practically speaking, measuring
    /// test coverage of the lambda expressions is a bit difficult, so a good test suite should ensure
    /// that coverage
    /// </summary>
    public class DelegatingAccessor<T> : Accessor<T> where T : class
    {
        private readonly Func<T> _allocator;
        private readonly Action _deallocator;
        private readonly Action<string, ValuePendingChanges> _saveCopyMethod;
        private readonly Action<string, ValuePendingChanges> _saveAsMethod;

        /// <summary>
        /// Creates a new underlying accessor and sets all methods
        /// </summary>
        public DelegatingAccessor(
            Func<T> allocator,
            Action deallocator,
            Action<string, ValuePendingChanges> saveCopyMethod,
            Action<string, ValuePendingChanges> saveAsMethod)
        {
            // All four delegates are checked before any field is set, so construction either
            // throws or leaves every field non-null, and the calls below never test for null.
            if (allocator == null)
            {
                throw new ArgumentNullException("allocator");
            }
            if (deallocator == null)
            {
                throw new ArgumentNullException("deallocator");
            }
            // The two-argument constructor passes lambdas that throw NotSupportedException, so
            // these checks pass and saving fails only when it is attempted.
            if (saveCopyMethod == null)
            {
                throw new ArgumentNullException("saveCopyMethod");
            }
            if (saveAsMethod == null)
            {
                throw new ArgumentNullException("saveAsMethod");
            }

            _allocator = allocator;
            _deallocator = deallocator;
            _saveCopyMethod = saveCopyMethod;
            _saveAsMethod = saveAsMethod;
        }

        /// <summary>
        /// Creates a new accessor whose save methods are not supported
        /// </summary>
        public DelegatingAccessor(Func<T> allocator, Action deallocator)
            : this(allocator, deallocator, (path, changes) => { throw new NotSupportedException(); },
                   (path, changes) => { throw new NotSupportedException(); })
        {
        }

        public override T CaptureValue()
        {
            // The allocator runs inside LockContext, so it never overlaps a release or save made
            // through the same lock. Monitor locks are reentrant, so a delegate may call back into
            // this accessor on the same thread.
            lock (LockContext)
            {
                return _allocator();
            }
        }

        public override void ReleaseValue()
        {
            lock (LockContext)
            {
                _deallocator();
            }
        }

        public override void SaveCopy(string newPath)
        {
            lock (LockContext)
            {
                // PendingChanges is read while the lock is held and handed to the delegate along
                // with the target path.
                _saveCopyMethod(newPath, PendingChanges);
            }
        }

        public sealed override void SaveAs(string fileName)
        {
            lock (LockContext)
            {
                _saveAsMethod(fileName, PendingChanges);
            }
        }
    }
}
