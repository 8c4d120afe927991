/*
 * Binds one kind of input event to an InputEventManager and turns each occurrence into a call on
 * the manager's handler. Register attaches the definition to a single manager. While that manager
 * is loaded, derived classes subscribe to the manager's logical parent through
 * RegisterEventHandler, and unsubscribe through UnregisterEventHandler on unload or
 * unregistration. CallHandler reads the manager's Handler, EventFilters and CoordinateTranslator
 * each time it runs, so changes to them apply to the next event.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using ObroRo.Common.Presentation.InputEvents.Abstract;

namespace ObroRo.Common.Presentation.InputEvents
{
  [ContentProperty("RequestedActionTag")]
  public abstract class InputEventDefinition : FrameworkElement, INotifyPropertyChanged 
  {
    private RequestedActionTag _requestedActionTag;
    private InputEventManager _owner;
    private FrameworkElement _eventSource;

    //======================================================================
    public void Register(InputEventManager owner)
    {
      if (owner == null)
      {
        throw new ArgumentNullException( "owner" );
      }
      // A definition belongs to one manager at a time, and registering again without Unregister
      // throws. The manager therefore releases old items before registering new ones.
      if (_owner != null)
      {
        throw new InvalidOperationException();
      }

      _owner = owner;
      _owner.Loaded += OwnerLoaded;
      // Loaded has already fired for a manager that is in the tree, so the handler is run directly
      // to hook the event source now.
      if (_owner.IsLoaded)
      {
        OwnerLoaded(_owner, new RoutedEventArgs());
      }
      _owner.Unloaded += OwnerUnloaded;
    }



    //======================================================================
    public void Unregister()
    {
      if (_owner == null)
      {
        return;
      }
      _owner.Loaded -= OwnerLoaded;
      _owner.Unloaded -= OwnerUnloaded;
      // The lifecycle handlers are already detached, so if the manager is still loaded, the
      // event-source subscription is undone here directly.
      if (_owner.IsLoaded)
      {
        OwnerUnloaded(_owner, new RoutedEventArgs());
      }
      _owner = null;

    }

    //======================================================================
    private void OwnerUnloaded(object sender, RoutedEventArgs e)
    {
      if (_eventSource != null)
      {
        UnregisterEventHandler(_eventSource);
      }
      _eventSource = null;
    }

    //======================================================================
    private void OwnerLoaded(object sender, RoutedEventArgs e)
    {
      // The event source is the manager's logical parent; if there is none, or it is not a
      // FrameworkElement, no input event is hooked.
      _eventSource = _owner.Parent as FrameworkElement;
      if (_eventSource != null)
      {
        RegisterEventHandler(_eventSource);
      }
    }

    //======================================================================
    protected abstract void RegisterEventHandler( FrameworkElement eventSource );

    //======================================================================
    protected abstract void UnregisterEventHandler(FrameworkElement eventSource);



    //======================================================================
    public RequestedActionTag RequestedActionTag
    {
      get { return _requestedActionTag; }
      set
      {
        if (ReferenceEquals(_requestedActionTag, value))
        {
          return;
        }
        _requestedActionTag = value;
        InvokePropertyChanged( "RequestedActionTag" );
      }
    }

    //======================================================================
    protected virtual void CallHandler(FrameworkElement eventSource, object originalSource, Point? cursorPosition)
    {
      var owner = _owner;
      if (owner == null)
      {
        return;
      }

      var handler = owner.Handler;
      if (handler == null)
      {
        return;
      }

      var filters = owner.EventFilters;
      // Any stops at the first filter that returns false, so later filters are not consulted for a
      // vetoed event.
      if (filters.Any(f => !f.FilterEvent(this, eventSource, originalSource, cursorPosition)))
      {
        return;
      }


      InputEventDescriptor descriptor;
      if (cursorPosition != null)
      {
        var x = cursorPosition.Value.X;
        var y = cursorPosition.Value.Y;


        var translator = owner.CoordinateTranslator;
        if (translator != null)
        {
          // The translator rewrites x and y in place from eventSource coordinates; without a
          // translator, the descriptor keeps the values as passed in.
          translator.ControlToRelative(eventSource, ref x, ref y);
        }

        descriptor = new InputEventDescriptor(RequestedActionTag, x, y);
      }
      else
      {
        descriptor = new InputEventDescriptor(RequestedActionTag);
      }

      handler.InputEvent( descriptor );
    }


    #region INotifyPropertyChanged members
    public event PropertyChangedEventHandler PropertyChanged;

    protected void InvokePropertyChanged(String propertyName)
    {
      var handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion
  }
}
