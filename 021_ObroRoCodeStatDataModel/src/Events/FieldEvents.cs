/*
 * Event arguments for a lazily created value. One type carries the value when it first appears,
 * and the other carries the old and new values when it is swapped. Both constructors throw
 * ArgumentNullException on a null argument.
 */
using System;

namespace ObroRo.CodeStatDataModel.Events
{
   public class LazyIsInitializedEventArgs<T> : EventArgs where T : class
   {
      public T Value { get; private set; }

      public LazyIsInitializedEventArgs(T value)
      {
         if (value == null)
            throw new ArgumentNullException("value");

         Value = value;
      }
   }

   public class LazyIsReplacedEventArgs<T> : EventArgs where T : class
   {
      public T OldValue { get; private set; }
      public T NewValue { get; private set; }

      public LazyIsReplacedEventArgs(T oldValue, T newValue)
      {
         if (oldValue == null)
            throw new ArgumentNullException("oldValue");

         if (newValue == null)
            throw new ArgumentNullException("newValue");

         OldValue = oldValue;
         NewValue = newValue;
      }
   }
}
