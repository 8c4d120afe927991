/*
 * Immutable record of one input event handed to an IInputEventsHandler: the requested action tag
 * plus an optional position. The constructor used fixes HasCoordinates. X and Y throw
 * InvalidOperationException when it is false, so a handler must check HasCoordinates before
 * reading them.
 */
using System;
using System.Windows;

namespace ObroRo.Common.Presentation.InputEvents
{
  public class InputEventDescriptor
  {
    private readonly RequestedActionTag _requestedActionTag;
    private readonly Boolean _hasCoordinates;
    private readonly Double _x;
    private readonly Double _y;

    //======================================================================
    public InputEventDescriptor(RequestedActionTag requestedActionTag)
    {
      _requestedActionTag = requestedActionTag;
      // The coordinate fields stay at their default here, but X and Y never return them because
      // both check this flag first.
      _hasCoordinates = false;
    }

    //======================================================================
    public InputEventDescriptor(RequestedActionTag requestedActionTag, double x, double y)
    {
      _requestedActionTag = requestedActionTag;
      _y = y;
      _x = x;
      _hasCoordinates = true;
    }


    //======================================================================
    public RequestedActionTag RequestedActionTag
    {
      get { return _requestedActionTag; }
    }

    public Boolean HasCoordinates
    {
      get { return _hasCoordinates; }
    }

    //======================================================================
    public double X
    {
      get
      {
        // Throws rather than returning a default so that a missing position cannot be mistaken for
        // the origin.
        if (!_hasCoordinates)
        {
          throw new InvalidOperationException();
        }
        return _x;
      }
    }

    //======================================================================
    public double Y
    {
      get
      {
        if (!_hasCoordinates)
        {
          throw new InvalidOperationException();
        }
        return _y;
      }
    }
  }
}
