/*
 * Wraps each device event template once at construction, so later changes to the source collection
 * are not seen. Add throws, which keeps the set read-only.
 */
using System.Collections.Generic;
using System.Linq;
using ObroRo.Interop.ECGFilterLib;
using LifenetDefs = ObroRo.Interop.LifenetInterfaceDefs;

namespace ECGFilterManager.Wrappers
{
    internal class EventTemplatesWrapper : ComCollectionBase<IEventTemplate>, IEventTemplates
    {
        internal EventTemplatesWrapper(LifenetDefs.IEventTemplates eventTemplates)
        {
            // Cast throws InvalidCastException if an element isn't a LifenetDefs.IEventTemplate.
            ItemCollection.AddRange(eventTemplates.Cast<LifenetDefs.IEventTemplate>().Select(eventTemplate => new EventTemplateWrapper(eventTemplate)));
        }

        #region IEventTemplates interface Members
        public IEventTemplate Add(int preEventSamples, int postEventSamples, int preResearchSamples, int postResearchSamples)
        {
            throw new System.NotSupportedException();
        }
        #endregion
    }
}
