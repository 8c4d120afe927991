/*
 * Hosts input event definitions and filters as child elements and connects them to the element
 * that contains the manager. Both lists are ObservableUIElementCollections parented to the
 * manager. Adding a definition registers it with the manager, and removing one unregisters it. A
 * change to either list rebuilds the array behind the visual child overrides. Handler and
 * CoordinateTranslator are dependency properties, so they can be bound, and definitions read them
 * from the manager each time an event fires.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Markup;
using ObroRo.Common.Presentation.InputEvents.Abstract;
using ObroRo.Common.Presentation.InputEvents.Filters;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.Common.Presentation.InputEvents
{
  [ContentProperty("EventDefinitions")]
  public class InputEventManager : FrameworkElement
  {

    private readonly ObservableUIElementCollection<InputEventDefinition> _eventDefinitions;
    private readonly ObservableUIElementCollection<InputEventFilter> _eventFilters;

    private Visual[] _visualChildren;

    //======================================================================
    public InputEventManager()
    {
      // The manager is both visual and logical parent, so each added definition and filter is
      // attached to the manager's element trees.
      _eventDefinitions = new ObservableUIElementCollection<InputEventDefinition>(this, this);
      _eventFilters = new ObservableUIElementCollection<InputEventFilter>(this, this);

      _eventDefinitions.CollectionChanged += EventDefinitions_OnCollectionChanged;
      _eventDefinitions.CollectionReset += EventDefinitions_OnCollectionReset;
      _eventFilters.CollectionChanged += EventFilters_OnCollectionChanged;

      // The array must exist before WPF asks for VisualChildrenCount, even while both lists are
      // empty.
      UpdateVisualChildren();
    }


    //======================================================================
    public IInputEventsHandler Handler
    {
      get { return (IInputEventsHandler)GetValue(HandlerProperty); }
      set { SetValue(HandlerProperty, value); }
    }

    //======================================================================
    public ICoordinateTranslator CoordinateTranslator
    {
      get { return (ICoordinateTranslator)GetValue(CoordinateTranslatorProperty); }
      set { SetValue(CoordinateTranslatorProperty, value); }
    }

    #region Dependency properties
    public static readonly DependencyProperty HandlerProperty =
        DependencyProperty.Register(
            "Handler",
            typeof(IInputEventsHandler),
            typeof(InputEventManager), new UIPropertyMetadata(null));




    public static readonly DependencyProperty CoordinateTranslatorProperty =
        DependencyProperty.Register(
            "CoordinateTranslator",
            typeof(ICoordinateTranslator),
            typeof(InputEventManager), new UIPropertyMetadata(null));

    #endregion

    //======================================================================
    protected override Visual GetVisualChild(int index)
    {
      return _visualChildren[index];
    }

    //======================================================================
    protected override int VisualChildrenCount
    {
      get
      {
        return _visualChildren.Length;
      }
    }

    //======================================================================
    private void UpdateVisualChildren()
    {
      // Definitions come first, then filters: with two definitions and one filter, index 2 returns
      // the filter.
      _visualChildren = _eventDefinitions.Cast<Visual>().Concat(_eventFilters).ToArray();
    }


    //======================================================================
    public ObservableUIElementCollection<InputEventDefinition> EventDefinitions
    {
      get { return _eventDefinitions; }
    }

    private void EventDefinitions_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Old items are released before new ones register, because Register throws for a definition
      // that still has an owner.
      if (e.OldItems != null)
      {
        foreach (InputEventDefinition item in e.OldItems)
        {
          item.Unregister();
        }
      }

      if (e.NewItems != null)
      {
        foreach (InputEventDefinition item in e.NewItems)
        {
          item.Register(this);
        }
      }

      UpdateVisualChildren();
    }

    private void EventDefinitions_OnCollectionReset(object sender, ObroRo.CSS.ToolBox.Collections.CollectionResetEventArgs e)
    {
      // The collection's Reset notification carries no items, so the separate CollectionReset
      // event, which lists the cleared items, is replayed as a Replace to unregister each cleared
      // definition.
      EventDefinitions_OnCollectionChanged(sender, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, e.NewItems, e.OldItems));
    }




    //======================================================================
    public ObservableUIElementCollection<InputEventFilter> EventFilters
    {
      get { return _eventFilters; }
    }

    private void EventFilters_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Filters need no registration because definitions read EventFilters when an event fires, so
      // only the visual children are rebuilt.
      UpdateVisualChildren();
    }
  }
}
