/*
 * Abstract veto hook for input events. Before a definition calls the manager's handler, it asks
 * the filters in the manager's EventFilters in order, and one false from FilterEvent drops the
 * event. Filters are FrameworkElements so they can sit in the manager's visual tree, and they can
 * raise PropertyChanged for their own properties.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using ObroRo.Common.Presentation.InputEvents.Abstract;

namespace ObroRo.Common.Presentation.InputEvents.Filters
{
  [ContentProperty("RequestedActionTag")]
  public abstract class InputEventFilter : FrameworkElement, INotifyPropertyChanged  
  {

    //======================================================================
    public abstract bool FilterEvent(
      InputEventDefinition eventDefinition,
      FrameworkElement eventSource,
      object originalSource,
      Point? cursorPosition);


    //======================================================================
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
