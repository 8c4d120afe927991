/*
 * List of UIElements stored in a WPF UIElementCollection, so every added item is parented under
 * the given visual and logical parents. It reports changes through INotifyCollectionChanged and
 * INotifyPropertyChanged. All typed and IList mutators funnel into the virtual InsertItem,
 * SetItem, RemoveItem and ClearItems. Each of these checks the reentrancy lock, validates the
 * index, changes the storage, then raises PropertyChanged followed by CollectionChanged.
 * CollectionChanged handlers run while the lock is held, so a handler that tries to modify the
 * collection gets an InvalidOperationException. Clearing also raises CollectionReset with the
 * removed items, since a Reset notification lists none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ObroRo.CSS.ToolBox.Collections;
using ObroRo.CSS.ToolBox.ReferenceCounting;
using ObroRo.Common.Presentation.Resources;

namespace ObroRo.Common.Presentation.MVVMCore
{
  public class ObservableUIElementCollection<TItem> : IList<TItem>, IList, INotifyCollectionChanged, INotifyPropertyChanged 
    where TItem : UIElement
  {
    /// <summary>
    /// The indexer property name used to refresh WPF indexer bindings; it is raised on every
    /// insert, replace, remove and clear.
    /// </summary>
    private const String IndexerPropertyName = "Item[]";
    private const String CountPropertyName = "Count";

    private readonly UIElementCollection _items;

    /// <summary>
    /// Held only while CollectionChanged handlers run; the mutators refuse to proceed while it is
    /// locked.
    /// </summary>
    private readonly LockCounter _reentrancyLocker;

    //======================================================================
    public ObservableUIElementCollection(IEnumerable<TItem> items, UIElement visualParent, FrameworkElement logicalParent)
    {
      _reentrancyLocker = new LockCounter();

      _items = new UIElementCollection(visualParent, logicalParent);
      if (items != null)
      {
        foreach (var item in items)
        {
          // Initial items go straight into storage, so no change or property events are raised for
          // them and no reentrancy check applies.
          _items.Add(item);
        }
      }
    }

    //======================================================================
    public ObservableUIElementCollection(UIElement visualParent, FrameworkElement logicalParent )
      : this( null, visualParent, logicalParent )
    {
    }

    //======================================================================
    public event EventHandler<CollectionResetEventArgs> CollectionReset;

    //======================================================================
    private void InvokeCollectionReset(IList newItems, IList oldItems)
    {
      var handler = CollectionReset;
      if (handler != null)
      {
        handler( this, new CollectionResetEventArgs( newItems, oldItems ) );
      }
    }


    //======================================================================
    private static bool IsCompatibleObject(object value)
    {
      // Null counts as compatible, which lets the non-generic lookups pass it on to the typed
      // overloads.
      return ((value is TItem) || (value == null));
    }


    //======================================================================
    private static TItem ConvertItem(Object value)
    {
      // A plain cast, so a value of another type throws InvalidCastException. The IList Add,
      // Insert and indexer setter call this without checking compatibility first, so that
      // exception reaches their callers.
      return (TItem)value;
    }




    /// <summary>
    /// Gets the LockCounter object used for the collection changed event reentrancy protection.
    /// </summary>
    protected LockCounter ReentrancyLocker
    {
      get { return _reentrancyLocker; }
    }

    /// <summary>
    /// Checks wheter the LockCounter object used for the collection changed event reentrancy protection is not locked.
    /// Use this method to determine whether to change this collection.
    /// </summary>
    protected void ThrowIfReentrancyLockCounterIsNotZero()
    {
      if (_reentrancyLocker.IsLocked)
      {
        throw new InvalidOperationException( NonLocalizableStrings.ObservableUIElementCollectionReentrantChnageAttemptDetected );
      }
    }



    //======================================================================
    protected virtual void InsertItem(int index, TItem item)
    {
      // Checked before the index, so a mutation from inside a handler always gets the reentrancy
      // error rather than a range error.
      ThrowIfReentrancyLockCounterIsNotZero();

      int count = Count;
      // Insertion allows index equal to count, which appends: with three items, index 3 adds at
      // the end and index 4 throws.
      if (index < 0 || index > count)
      {
        throw new ArgumentOutOfRangeException("index");
      }


      _items.Insert(index, item);

      InvokePropertyChanged(CountPropertyName);
      InvokePropertyChanged(IndexerPropertyName);
      InvokeCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
    }

    //======================================================================
    protected virtual void SetItem(int index, TItem item)
    {
      ThrowIfReentrancyLockCounterIsNotZero(); 

      int count = Count;
      // Replacement needs an existing slot, so the index must be below count: with three items,
      // index 2 is the last valid one.
      if (index < 0 || index >= count)
      {
        throw new ArgumentOutOfRangeException("index");
      }

      // Read before overwriting so the Replace notification can report the item that left.
      UIElement originalItem = _items[index];

      _items[index] = item;

      // A replacement leaves Count unchanged, so only the indexer change is announced.
      InvokePropertyChanged(IndexerPropertyName);
      InvokeCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, originalItem, index));
    }

    //======================================================================
    protected virtual void RemoveItem(int index)
    {
      ThrowIfReentrancyLockCounterIsNotZero();

      int count = Count;
      if (index < 0 || index >= count)
      {
        throw new ArgumentOutOfRangeException("index");
      }

      // Captured before removal so the Remove notification can carry the item and its former
      // index.
      UIElement item = _items[index];

      _items.RemoveAt(index);

      InvokePropertyChanged(CountPropertyName);
      InvokePropertyChanged(IndexerPropertyName);
      InvokeCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
    }

    //======================================================================
    protected virtual void ClearItems()
    {
      ThrowIfReentrancyLockCounterIsNotZero();

      // Snapshot taken before Clear, because the Reset notification carries no items and
      // CollectionReset needs the removed ones.
      var oldItem = _items.Cast<Object>().ToArray();

      _items.Clear();

      InvokePropertyChanged(CountPropertyName);
      InvokePropertyChanged(IndexerPropertyName);
      InvokeCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
      // Follows Reset with an empty new-item list and the snapshot as old items; it is raised
      // outside the reentrancy lock scope.
      InvokeCollectionReset(new TItem[]{}, oldItem );
    }

    #region IList<TItem> Members

    //======================================================================
    public IEnumerator<TItem> GetEnumerator()
    {
      // Items are cast on the fly, since the storage is typed as UIElement.
      return _items.Cast<TItem>().GetEnumerator();
    }

    //======================================================================
    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    //======================================================================
    public void Add(TItem item)
    {
      // Appends by inserting at Count, so an add goes through the same reentrancy check and events
      // as Insert.
      InsertItem(Count, item);
    }

    //======================================================================
    int IList.Add(object value)
    {
      // Count read before the insert is the position the new item lands at, and it is returned to
      // the caller.
      int index = Count;
      InsertItem(index, ConvertItem(value));
      return index;
    }

    //======================================================================
    public bool Contains(TItem item)
    {
      return _items.Contains(item);
    }

    //======================================================================
    bool IList.Contains(object value)
    {
      // Incompatible values return false without attempting the cast.
      return IsCompatibleObject(value) && Contains(ConvertItem(value));
    }

    //======================================================================
    public int IndexOf(TItem item)
    {
      return _items.IndexOf(item);
    }

    //======================================================================
    int IList.IndexOf(object value)
    {
      if (IsCompatibleObject(value))
      {
        return _items.IndexOf(ConvertItem(value));
      }
      // Values of another type are reported as absent.
      return -1;
    }

    //======================================================================
    public void Insert(int index, TItem item)
    {
      InsertItem(index, item);
    }

    //======================================================================
    void IList.Insert(int index, object value)
    {
      InsertItem(index, ConvertItem(value));
    }

    //======================================================================
    public bool Remove(TItem item)
    {
      // Only the first occurrence is removed; a missing item returns false and raises no events.
      int index = _items.IndexOf(item);
      if (index < 0)
      {
        return false;
      }

      RemoveItem(index);

      return true;
    }

    //======================================================================
    public void Remove(object value)
    {
      // Incompatible values are ignored without throwing.
      if (IsCompatibleObject(value))
      {
        Remove(ConvertItem(value));
      }
    }

    //======================================================================
    public bool IsFixedSize
    {
      get { return ((IList)_items).IsFixedSize; }
    }

    //======================================================================
    public void Clear()
    {
      ClearItems();
    }

    //======================================================================
    public void CopyTo(TItem[] array, int arrayIndex)
    {
      _items.CopyTo(array, arrayIndex);
    }

    //======================================================================
    public void CopyTo(Array array, int index)
    {
      _items.CopyTo(array, index);
    }

    //======================================================================
    public object SyncRoot
    {
      get { return _items.SyncRoot; }
    }

    //======================================================================
    public bool IsSynchronized
    {
      get { return _items.IsSynchronized; }
    }

    //======================================================================
    public int Count
    {
      get { return _items.Count; }
    }

    //======================================================================
    public bool IsReadOnly
    {
      get { return ((IList)_items).IsReadOnly; }
    }

    //======================================================================
    public void RemoveAt(int index)
    {
      RemoveItem(index);
    }

    //======================================================================
    public TItem this[int index]
    {
      // Cast back to TItem from the UIElement storage.
      get { return (TItem)_items[index]; }
      set
      {
        SetItem(index, value);
      }
    }

    //======================================================================
    object IList.this[int index]
    {
      get
      {
        return _items[index];
      }
      set
      {
        SetItem(index, ConvertItem(value));
      }
    }
    #endregion




    #region INotifyCollectionChangedMembers


    //======================================================================
    public event NotifyCollectionChangedEventHandler CollectionChanged;

    //======================================================================
    protected void InvokeCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
      // When nobody listens, no lock is taken and nothing is raised.
      var handler = CollectionChanged;
      if (handler != null)
      {
        // The using scope disposes the lock even if a handler throws, so the collection is not
        // left locked after a failed handler.
        using (_reentrancyLocker.Lock())
        {
          handler(this, e);
        }
      }
    }
    #endregion
    
    
    
    #region INotifyPropertyChanged members

    //======================================================================
    public event PropertyChangedEventHandler PropertyChanged;

    //======================================================================
    protected void InvokePropertyChanged(PropertyChangedEventArgs e)
    {
      var handler = PropertyChanged;
      if (handler != null)
      {
        handler( this, e );
      }
    }

    //======================================================================
    private void InvokePropertyChanged(String propertyName)
    {
      InvokePropertyChanged(new PropertyChangedEventArgs(propertyName));
    }
    #endregion
  }
}
