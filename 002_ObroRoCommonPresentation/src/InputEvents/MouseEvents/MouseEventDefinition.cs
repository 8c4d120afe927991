/*
 * Base for definitions driven by WPF mouse events. A derived class subscribes MouseEventHandler to
 * a mouse event on the event source. The handler takes the cursor position relative to the sender
 * and passes it to CallHandler, which can capture or release the mouse before running the shared
 * filter-and-dispatch logic. Afterwards it sets Handled from CancelDefaultAction.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace ObroRo.Common.Presentation.InputEvents.MouseEvents
{
  public abstract class MouseEventDefinition : InputEventDefinition
  {
    //======================================================================
    public static readonly DependencyProperty CancelDefaultActionProperty =
        DependencyProperty.Register(
        "CancelDefaultAction",
        typeof(Boolean),
        typeof(MouseEventDefinition),
        new UIPropertyMetadata(false ));

    public bool CancelDefaultAction
    {
      get { return (bool)GetValue(CancelDefaultActionProperty); }
      set { SetValue(CancelDefaultActionProperty, value); }
    }




    //======================================================================
    protected override void CallHandler(FrameworkElement eventSource, object originalSource, Point? cursorPosition)
    {
      switch (MouseCaptureBehavior)
      {
        case MouseCaptureBehavior.CaptureMouse:
          // Capture or release happens before the filters run, so it takes effect even when a
          // filter vetoes the event or no handler is set.
          eventSource.CaptureMouse();
          base.CallHandler(eventSource, originalSource, cursorPosition);
          break;
        case MouseCaptureBehavior.ReleaseMouseCapture:
          eventSource.ReleaseMouseCapture();
          base.CallHandler(eventSource, originalSource, cursorPosition);
          break;
        case MouseCaptureBehavior.None:
          base.CallHandler(eventSource, originalSource, cursorPosition);
          break;
        default:
          // Reached only for a MouseCaptureBehavior value outside the three cases above, such as
          // an integer cast to the enum.
          throw new ArgumentOutOfRangeException();
      }
    }


    //======================================================================
    private MouseCaptureBehavior _mouseCaptureBehavior;

    //======================================================================
    public MouseCaptureBehavior MouseCaptureBehavior
    {
      get { return _mouseCaptureBehavior; }
      set
      {
        if (value == _mouseCaptureBehavior)
        {
          return;
        }
        _mouseCaptureBehavior = value;
        InvokePropertyChanged( "MouseCaptureBehavior" );
      }
    }


    //======================================================================
    protected void MouseEventHandler(object sender, MouseEventArgs e)
    {
      // The cast relies on the handler being subscribed only through RegisterEventHandler, which
      // receives a FrameworkElement.
      var senderFrameworkElement = (FrameworkElement)sender;

      CallHandler(senderFrameworkElement, e.OriginalSource, GetCursorPosition(e, senderFrameworkElement));
      // Assigned after dispatch; true stops the routed event from reaching later handlers that do
      // not ask for handled events.
      e.Handled = CancelDefaultAction;
    }

    //======================================================================
    protected virtual Nullable<Point> GetCursorPosition( MouseEventArgs e, FrameworkElement eventSource )
    {
      // A derived class can return null so the descriptor is built without coordinates.
      return e.GetPosition(eventSource);
    }


  }
}
