using System;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
    /// <summary>
    ///     Encapsulates information about incident including incident events
    /// </summary>
    internal class IncidentProxy : SdkEntityProxy<IIncidentEntity>, IIncident
    {
        /// <summary>
        /// Built on first access to IncidentEvents and reused afterwards, so every call returns the
        /// same list proxy, with this incident as its parent.
        /// </summary>
        private readonly Lazy<IIncidentEventList> _incidentEvents;

        public IncidentProxy(ISdkEntity parent, IIncidentEntity entity)
            : base(parent, entity)
        {
            _incidentEvents = new Lazy<IIncidentEventList>(() => new IncidentEventListProxy(this, entity.IncidentEvents));
        }

        #region Incident Members

        /// <summary>
        ///     Gets or sets user entered incident identifier
        /// </summary>
        public string IncidentId
        {
            // Only the user-entered identifier is writable; the other incident properties here are
            // read-only.
            get { return Entity.UserEnteredIncidentId; }
            set { Entity.UserEnteredIncidentId = value; }
        }

        /// <summary>
        ///     Gets the value representing the incident location geographic code type.
        /// </summary>
        public string IncidentGeographicCode
        {
            get { return Entity.IncidentGeographicCode; }
        }

        /// <summary>
        ///     Gets the string representing type of incident. Valid types are as follows:
        ///     * inIncidentTypeUnknown
        ///     * inIncidentTypeLightning
        ///     * inIncidentTypeSelect
        ///     * inIncidentTypeDriveBy
        ///     * inIncidentTypeFallToSurface
        ///     * inIncidentTypeHypothermia	
        ///     * inIncidentTypeMotorVehicleAccident	
        ///     * inIncidentTypeMultipleCasualty
        ///     * inIncidentTypePenetratingTrauma
        ///     * inIncidentTypeBluntTrauma
        ///     * inIncidentTypeHeatStroke
        ///     * inIncidentTypeDrowning
        ///     * inIncidentTypeMentalhealth
        ///     * inIncidentTypeBurn
        /// </summary>
        public string IncidentType
        {
            // Returned as stored. Nothing here checks the value against the listed types.
            get { return Entity.IncidentType; }
        }

        /// <summary>
        ///     Gets the value representing type of the location of incident:
        ///     * User Defined Location
        ///     * Medical Facility
        ///     * Home
        ///     * Airport	
        ///     * Bedroom
        ///     * House Or Building
        ///     * Front Yard
        ///     * Multi-Family House or Apartment
        ///     * Public Structure Or Building
        ///     * Sports Arena Or Stadium
        ///     * Outdoors
        ///     * Porch, Deck Or Stoop
        ///     * Porch
        ///     * Deck
        ///     * Stoop
        ///     * Garage
        ///     * Side Yard
        ///     * Rear Yard
        ///     * Business Or Industrial
        ///     * Back Yard
        ///     * Bathroom
        ///     * Car (at residence)
        ///     * College/University
        ///     * Highway Or Roadway
        ///     * Industrial Site
        ///     * Office
        ///     * Parking Lot (Public Or Business)
        ///     * Restaurant
        ///     * Shopping Mall/Commercial
        ///     * Warehouse	
        ///     * High School Or Secondary School	
        ///     * Golf Course	
        ///     * La Crosse Field	
        ///     * School	
        ///     * Hockey Arena
        ///     * On Boat
        ///     * Orchard
        ///     * Residential House	
        ///     * Retirement Home
        ///     * Skating Rink
        ///     * Ski Slope
        ///     * Soccer Group
        ///     * Tennis Court
        ///     * Hotel/Motel
        ///     * Hospital
        ///     * Jail
        ///     * Living Room 
        ///     * Public School
        ///     * Public Lavatory (Restroom)
        ///     * Park
        /// </summary>
        public string IncidentLocationType
        {
            // Plain pass-through of the stored string, with no check against the listed location
            // types.
            get { return Entity.IncidentLocationType; }
        }

        /// <summary>
        ///     Gets the value representing name of incident location (specific name of a hospital, 
        ///     historical landmark, or other rare place name not to be found in most
        ///     map directories)
        /// </summary>
        public string IncidentLocationName
        {
            get { return Entity.IncidentLocationName; }
        }

        /// <summary>
        ///     Gets the value indicating user entered text describing the location (such as "Under the
        ///     stands" or "3rd Ward").
        /// </summary>
        public string LocationInsideFacility
        {
            get { return Entity.LocationInsideFacility; }
        }

        /// <summary>
        ///     Gets the list of incident events
        /// </summary>
        public IIncidentEventList IncidentEvents
        {
            // Lazy runs in its default thread-safe mode, so concurrent first calls still build
            // only one list proxy.
            get { return this._incidentEvents.Value;}
        }

        #endregion
    }
}
