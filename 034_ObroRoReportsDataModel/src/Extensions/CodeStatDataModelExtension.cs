using System;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ReportsDataModel.Extensions
{
    /// <summary>
    /// Extension methods for classes in the CodeStat data model
    /// </summary>
    public static class CodeStatDataModelExtension
    {
    	#region Methods
    
    	/// <summary>
    	/// Gets an eventDateTime for the EventType value requested from the event list
    	/// </summary>
    	/// <param name="incidentEvents">The event list on set of events to search</param>
    	/// <param name="eventType">The event type to search for</param>
    	/// <returns>The dateTime if found, a null dateTime object if not</returns>
    	public static DateTime? GetEventDateTime(this IIncidentEventList incidentEvents, EventType eventType)
    	{
    		// Only the first match is used, and its DateTime is returned unadjusted.
    		var requestedEvent = incidentEvents.FirstOrDefault(evt => evt.Type == eventType);
    		if (requestedEvent != null)
    		{
    			return requestedEvent.DateTime;
    		}
    		return null;
    	}
    
    	/// <summary>
    	/// Gets an eventDateTime for the EventType value requested from the event list
    	/// </summary>
    	/// <param name="responderEntity">The responder containing the event list</param>
    	/// <param name="eventType">The event type to search for</param>
    	/// <returns>The dateTime if found, a null dateTime object if not</returns>
    	public static DateTime? GetEventDateTime(this IResponderEntity responderEntity, EventType eventType)
    	{
    		// This searches the parent incident's events and matches the responder number as well
    		// as the type. Another responder's event of the same type is never returned.
    		var requestedEvent = responderEntity.ParentIncident.IncidentEvents.FirstOrDefault(evt => evt.Type == eventType && evt.ResponderNumber == responderEntity.ResponderNumber);
    		if (requestedEvent != null)
    		{
    			return requestedEvent.DateTime;
    		}
    		return null;
    	}
    
    	/// <summary>
    	/// Gets an eventDateTime for the EventType value requested from the event list
    	/// </summary>
    	/// <param name="caseEventList">The event list on set of events to search</param>
    	/// <param name="eventType">The event type to search for</param>
    	/// <returns>The dateTime if found, a null dateTime object if not</returns>
    	public static DateTime? GetEventDateTime(this ICaseEventList caseEventList, EventType eventType)
    	{
    		var requestedEvent = caseEventList.FirstOrDefault(evt => evt.Type == eventType);
    		if (requestedEvent != null)
    		{
    			// Case events yield AdjustedTime, unlike the incident overloads, which yield
    			// DateTime.
    			return requestedEvent.AdjustedTime;
    		}
    		return null;
    	}
    
    	#endregion
    }
}
