/*
 * Holds on/off flags for parts of a color-configuration display: six boolean properties and one
 * flag per lead type. The constructor turns every flag on and puts an entry for each Lead_Type
 * enum value into the map. Lookups for any defined lead type therefore succeed before any setter
 * is called.
 */
namespace ObroRo.CSS.ToolBox.ColorConfig
{
    using System;
    using System.Collections.Generic;
    using ObroRo.Interop.LifenetInterfaceDefs;

    public class ControlsVisibilityManager
    {
        /// <summary>
        /// Filled by the constructor with one entry per Lead_Type value returned by Enum.GetValues.
        /// A value outside that set is not a key, so GetLeadVisibility throws KeyNotFoundException
        /// for it, while SetLeadVisibility adds it.
        /// </summary>
        private readonly Dictionary<Lead_Type, Boolean> _leadsVisibility = new Dictionary<Lead_Type, Boolean>();

        public ControlsVisibilityManager()
        {
            TextVisible = true;
            GridVisible = true;
            BackgroundVisible = true;
            RecoilIndicatorVisible = true;
            PauseIndicatorVisible = true;
            TargetZoneVisible = true;

            foreach (Lead_Type leadType in Enum.GetValues(typeof(Lead_Type)))
            {
                _leadsVisibility.Add(leadType, true);
            }
        }

        public Boolean BackgroundVisible { get; set; }

        public Boolean GridVisible { get; set; }

        public Boolean TextVisible { get; set; }

        public Boolean RecoilIndicatorVisible { get; set; }

        public Boolean PauseIndicatorVisible { get; set; }

        public Boolean TargetZoneVisible { get; set; }

        public void SetLeadVisibility(Lead_Type leadType, Boolean visible)
        {
            // The indexer overwrites an existing entry or adds a missing one, so this never throws
            // for an unknown key.
            _leadsVisibility[leadType] = visible;
        }

        public bool GetLeadVisibility(Lead_Type leadType)
        {
            return _leadsVisibility[leadType];
        }

        public void SetAllLeadsVisibility(Boolean isVisible)
        {
            // Only the defined enum values are reset here; an entry added earlier through
            // SetLeadVisibility for a value outside the enum keeps its old flag.
            foreach (Lead_Type leadType in Enum.GetValues(typeof(Lead_Type)))
            {
                _leadsVisibility[leadType] = isVisible;
            }

        }
    }
}
