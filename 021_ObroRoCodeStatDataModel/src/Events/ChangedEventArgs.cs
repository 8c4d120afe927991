/*
 * Change notification arguments in which every non-null instance equals every other and all hash
 * to 0, so duplicate-eliminating filters merge any set of them into one occurrence.
 */
using System;

namespace ObroRo.CodeStatDataModel.Events
{
    public class ChangedEventArgs : EventArgs, IEquatable<ChangedEventArgs>
    {
        public bool Equals(ChangedEventArgs other)
        {
            return !Object.ReferenceEquals(null, other);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(Object obj)
        {
            // Object equality also requires the exact runtime type, while the typed Equals accepts
            // any non-null instance, including subclasses.
            if (Object.ReferenceEquals(null, obj) || obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ChangedEventArgs) obj);
        }

        public static bool operator ==(ChangedEventArgs left, ChangedEventArgs right)
        {
            return Object.Equals(left, right);
        }

        public static bool operator !=(ChangedEventArgs left, ChangedEventArgs right)
        {
            return !Object.Equals(left, right);
        }

        public static readonly ChangedEventArgs Empty = new ChangedEventArgs();
    }
}
