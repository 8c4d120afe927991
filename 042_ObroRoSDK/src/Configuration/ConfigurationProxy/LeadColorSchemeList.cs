/*
 * Fixed list of per-lead color schemes for one color scheme, read by index, enumeration or lead
 * type. The constructor builds one LeadColorScheme for each SdkLeadType value returned by
 * Enum.GetValues, except the value 0.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract;
using ObroRo.SDK.Types;


namespace ObroRo.SDK.Configuration.ConfigurationProxy
{
    internal class LeadColorSchemeList : ILeadColorSchemeList
    {
        private readonly IList<ILeadColorScheme> _leadSchemes = new List<ILeadColorScheme>();

        public LeadColorSchemeList(LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract.IColorScheme colorScheme)
        {
            var leadTypes = System.Enum.GetValues(typeof (SdkLeadType));
            foreach (var type in leadTypes)
            {
                // Value 0 gets no entry, so asking GetLeadColorScheme for it makes First throw
                // InvalidOperationException.
                if ((int) type != 0)
                    _leadSchemes.Add(new LeadColorScheme((SdkLeadType)type, colorScheme));
            }
        }

        public ILeadColorScheme GetLeadColorScheme(SdkLeadType leadType)
        {
            // Linear search returning the first entry whose LeadType matches.
            return _leadSchemes.First(it => it.LeadType == leadType);            
        }

        IEnumerator<ILeadColorScheme> IEnumerable<ILeadColorScheme>.GetEnumerator()
        {
            return _leadSchemes.GetEnumerator();
        }

        public IEnumerator GetEnumerator()
        {
            return _leadSchemes.GetEnumerator();
        }

        public int Count
        {
            get
            {
                return _leadSchemes.Count;
            }
        }

        /// <summary>
        /// The index follows the order in which the constructor added the entries.
        /// </summary>
        public ILeadColorScheme this[int index]
        {
            get
            {
                return _leadSchemes[index];
            }
        }
    }
}
