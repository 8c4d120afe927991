/*
 * Value type that holds only the runtime part of an entity id, for places where one entity refers
 * to another. Equality, hashing and ToString all use that single Int64. Operators let it be
 * compared directly with an EntityId or created from one implicitly.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Structures
{
    [Guid("F7C872E1-23A0-47C9-89B2-F1D33DC12DF6")]
    [ComVisible(true)]
    public struct ReferencingEntityId : IEquatable<ReferencingEntityId>
    {
        private readonly Int64 _runtime;

        public ReferencingEntityId(Int64 runtime)
        {
            _runtime = runtime;
        }

        public Int64 Runtime
        {
            get { return _runtime; }
        }

        public Boolean IsEmpty()
        {
            // Empty is built from the same constant, so Empty.IsEmpty() returns true.
            return _runtime == Constants.EmptyRuntimeEntityId;
        }

        public static readonly ReferencingEntityId Empty = new ReferencingEntityId(Constants.EmptyRuntimeEntityId);

        #region Implementation of IEquatable<EntityId> and associated operators & methods

        public override String ToString()
        {
            return _runtime.ToString();
        }

        public override Boolean Equals(Object obj)
        {
            // Requires an exact ReferencingEntityId, so a boxed EntityId with the same runtime
            // value returns false here, even though == between the two types returns true.
            if (Object.ReferenceEquals(null, obj) || obj.GetType() != typeof (ReferencingEntityId))
            {
                return false;
            }

            return Equals((ReferencingEntityId) obj);
        }

        public Boolean Equals(ReferencingEntityId other)
        {
            return _runtime == other.Runtime;
        }

        public override Int32 GetHashCode()
        {
            return _runtime.GetHashCode();
        }

        public static Boolean operator ==(ReferencingEntityId left, ReferencingEntityId right)
        {
            return left.Equals(right);
        }

        public static Boolean operator !=(ReferencingEntityId left, ReferencingEntityId right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Compares only runtime parts, so any persistent part the EntityId carries is ignored.
        /// </summary>
        public static Boolean operator ==(ReferencingEntityId left, EntityId right)
        {
            return left._runtime == right.Runtime;
        }

        public static Boolean operator !=(ReferencingEntityId left, EntityId right)
        {
            return left._runtime != right.Runtime;
        }

        public static Boolean operator ==(EntityId left, ReferencingEntityId right)
        {
            return left.Runtime == right._runtime;
        }

        public static Boolean operator !=(EntityId left, ReferencingEntityId right)
        {
            return left.Runtime != right._runtime;
        }

        /// <summary>
        /// Keeps only Runtime; for example, an EntityId whose Runtime is 7 becomes
        /// ReferencingEntityId(7).
        /// </summary>
        public static implicit operator ReferencingEntityId(EntityId src)
        {
            return new ReferencingEntityId(src.Runtime);
        }
    }
    #endregion
}
