using System;
using System.Threading;

using ObroRo.CodeStatDataModel.Events;

namespace ObroRo.CodeStatDataModel.Utils
{
   /// <summary>
   /// This class enables lazy initialization of some field value
   /// 
   /// This class should not be used as a lazy initializer for Com* fields
   /// Examples: ComString, DateStruct
   /// </summary>
   /// <typeparam name="T"></typeparam>
   public sealed class LazyInitializer<T> : IDisposable where T : class
   {
      private readonly Func<T> _valueFactory;
      private T _value;
      private readonly object _threadSafeObj = new object();


      /// <summary>
      /// The default factory needs a public parameterless constructor on T. Otherwise Activator
      /// throws on first access.
      /// </summary>
      public LazyInitializer() : this(() => (T) Activator.CreateInstance(typeof (T)))
      {
      }

      public LazyInitializer(Func<T> valueFactory)
      {
         if (valueFactory == null)
            throw new ArgumentNullException("valueFactory");

         _valueFactory = valueFactory;
      }

      public event EventHandler<LazyIsInitializedEventArgs<T>> Initialized;
      public event EventHandler<LazyIsReplacedEventArgs<T>> Replaced;

      private void InvokeInitialized(LazyIsInitializedEventArgs<T> args)
      {
         EventHandler<LazyIsInitializedEventArgs<T>> handler = Initialized;
         if (handler != null)
            handler(this, args);
      }

      private void InvokeReplaced(LazyIsReplacedEventArgs<T> args)
      {        
         EventHandler<LazyIsReplacedEventArgs<T>> handler = Replaced;
         if (handler != null)
           handler(this, args);
      }

      /// <summary>
      /// This is the value of the field, if not initialized than it will initialize it according to the given factory;
      /// default - new T(), otherwise if given in the ctor than with parameter 'func'
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      public T Value
      {
         get
         {
            // The lock makes concurrent readers create the value once. Initialized handlers run
            // while the lock is held.
            lock (_threadSafeObj)
               if (_value == null)
                  CreateValue();                  
    
            return _value;
         }
      }

      /// <summary>
      /// This is the value of the field, which is checked to see if its null (as an initialized value by
      /// CreateValue()) so to provide a method to bind without intializing  the value
      /// </summary>
      public T RawValue
      {
         // Reads without locking and never creates the value. It stays null until the value is
         // initialized.
         get
         {
            return _value;
         }
      }

      public bool IsInitialized
      {
         get { return _value != null; }
      }


      public void SetValue(T newValue)
      {
         if (newValue == null)
            throw new ArgumentNullException("newValue");

         // The first value raises Initialized, and any later one raises Replaced. Setting the same
         // instance again raises Replaced with old and new identical.
         T oldValue = _value;
         _value = newValue;

         if (oldValue == null)
            InvokeInitialized(new LazyIsInitializedEventArgs<T>(newValue));
         else        
            InvokeReplaced(new LazyIsReplacedEventArgs<T>(oldValue, newValue));         
      }

      private void CreateValue()
      {
         // A factory that returns null leaves the value uninitialized with no event, so the next
         // Value read calls the factory again.
         _value = _valueFactory();

         if (_value != null)       
            InvokeInitialized(new LazyIsInitializedEventArgs<T>(_value));         
      }

      /// <summary>
      /// Disposes only a value that exists. An uninitialized value is not created just to dispose
      /// it.
      /// </summary>
      public void Dispose()
      {
         if (_value is IDisposable)
            (_value as IDisposable).Dispose();
      }
   }
}
