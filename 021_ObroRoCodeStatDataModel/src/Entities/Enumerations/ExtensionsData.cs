/*
 * Turns device enumeration values into display text taken from the LocalizableEventRelatedStrings
 * resource properties, with one extension method per enum. Each method switches on the value and
 * returns the matching localized string. A value outside the listed cases, such as an integer cast
 * into the enum, falls through to EventValueUnexpected. ShockEnergy works differently: apart from
 * its named special states, any other value is read as a joule amount and placed into a localized
 * template. Every string is looked up at call time, so the resource class's Culture setting, or
 * the thread's UI culture when it is unset, decides the language.
 */
using ObroRo.CodeStatDataModel.Resources;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public static class IPLeadExtensions
    {
        /// <summary>
        /// Returns the resource text for the seven listed leads. The switch has no default, so any
        /// other numeric value reaches the fallback after it.
        /// </summary>
        public static string ToLocalizedString(this IPLead lead)
        {
            switch (lead)
            {
                case IPLead.IP1:
                    return LocalizableEventRelatedStrings.IPLeadIP1;
                case IPLead.IP2:
                    return LocalizableEventRelatedStrings.IPLeadIP2;
                case IPLead.Art:
                    return LocalizableEventRelatedStrings.IPLeadArt;
                case IPLead.PA:
                    return LocalizableEventRelatedStrings.IPLeadPA;
                case IPLead.CVP:
                    return LocalizableEventRelatedStrings.IPLeadCVP;
                case IPLead.ICP:
                    return LocalizableEventRelatedStrings.IPLeadICP;
                case IPLead.LAP:
                    return LocalizableEventRelatedStrings.IPLeadLAP;
            }
            // Reached only when no case returned, which means an undefined or newly added IPLead
            // member. Adding a member without a case here shows the unexpected-value text instead
            // of failing.
            return LocalizableEventRelatedStrings.EventValueUnexpected;
        }    
    }

    public static class TemperatureLeadExtensions
    {
        /// <summary>
        /// Maps six cases the same way as the IP lead method. Any unlisted value gets
        /// EventValueUnexpected.
        /// </summary>
        public static string ToLocalizedString(this TemperatureLead lead)
        {
            switch (lead)
            {
                case TemperatureLead.Temp:
                    return LocalizableEventRelatedStrings.TemperatureLeadTemp;
                case TemperatureLead.Esoph:
                    return LocalizableEventRelatedStrings.TemperatureLeadEsoph;
                case TemperatureLead.Naso:
                    return LocalizableEventRelatedStrings.TemperatureLeadNaso;
                case TemperatureLead.Bladder:
                    return LocalizableEventRelatedStrings.TemperatureLeadBladder;
                case TemperatureLead.Rectal:
                    return LocalizableEventRelatedStrings.TemperatureLeadRectal;
                case TemperatureLead.Skin:
                    return LocalizableEventRelatedStrings.TemperatureLeadSkin;
            }
            return LocalizableEventRelatedStrings.EventValueUnexpected;
        }
    }

    public static class CPRMetronomeAgeExtensions
    {
        /// <summary>
        /// Only Adult and Youth have text. Every other value, including the default zero value if
        /// it is neither of these, shows the unexpected-value text.
        /// </summary>
        public static string ToLocalizedString(this CPRMetronomeAge age)
        {
            switch (age)
            {
                case CPRMetronomeAge.Adult:
                    return LocalizableEventRelatedStrings.CPRMetronomeEventValueAdult;
                case CPRMetronomeAge.Youth:
                    return LocalizableEventRelatedStrings.CPRMetronomeEventValueYouth;
            }
            return LocalizableEventRelatedStrings.EventValueUnexpected;
        }
    }
    
    public static class CPRMetronomeAirwayExtensions
    {
        public static string ToLocalizedString(this CPRMetronomeAirway airway)
        {
            switch (airway)
            {
                case CPRMetronomeAirway.Airway:
                    return LocalizableEventRelatedStrings.CPRMetronomeEventValueAirway;
                case CPRMetronomeAirway.NoAirway:
                    return LocalizableEventRelatedStrings.CPRMetronomeEventValueNoAirway;
                // Unknown returns an empty string rather than the unexpected-value text, so an
                // undetermined airway adds no visible label.
                case CPRMetronomeAirway.Unknown:
                    return string.Empty;
            }
            return LocalizableEventRelatedStrings.EventValueUnexpected;
        }
    }

    public static class ShockEnergyExtensions
    {
        /// <summary>
        /// The four special states get fixed text. Every other value is read as an energy in
        /// joules.
        /// </summary>
        public static string ToLocalizedString(this ShockEnergy energy)
        {
            switch (energy)
            {
                case ShockEnergy.AbnormalEnergy:
                    return LocalizableEventRelatedStrings.ShockAbnormalEnergy;
                case ShockEnergy.OpenAirDischarge:
                    return LocalizableEventRelatedStrings.ShockOpenAirDischarge;
                case ShockEnergy.Disarmed:
                    return LocalizableEventRelatedStrings.ShockDisarmed;
                case ShockEnergy.EnergyNotDelivered:
                    return LocalizableEventRelatedStrings.ShockNoEnergyDelivered;
            }
            // The enum's numeric value is the energy. For example, a value of 150 that matches
            // none of the four cases above is passed as 150 into the format's first placeholder.
            // string.Format here uses the current culture, and it throws if the resource lookup
            // returns null.
            return string.Format(LocalizableEventRelatedStrings.ShockEnergyInJoulesFormatString, (int)energy);
        }
    }
}
