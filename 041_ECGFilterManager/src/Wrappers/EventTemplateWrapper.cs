/*
 * Exposes one device event template to ECG filters as read-only. Each getter reads the sample
 * count from the wrapped template on every call, so nothing is cached, and each setter throws
 * NotSupportedException.
 */
using System;
using ObroRo.Interop.ECGFilterLib;
using LifenetDefs = ObroRo.Interop.LifenetInterfaceDefs;

namespace ECGFilterManager.Wrappers
{
    internal class EventTemplateWrapper : IEventTemplate
    {
        private readonly LifenetDefs.IEventTemplate _eventTemplate;

        /// <summary>
        /// The template is stored without a null check. A null template fails only at the first
        /// getter call, with NullReferenceException.
        /// </summary>
        internal EventTemplateWrapper(LifenetDefs.IEventTemplate eventTemplate)
        {
            _eventTemplate = eventTemplate;
        }

        #region IEventTemplate interface Members
        public int PostEventSamples
        {
            get
            {
                return _eventTemplate.PostEventSamples;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public int PostResearchSamples
        {
            get
            {
                return _eventTemplate.PostResearchSamples;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public int PreEventSamples
        {
            get
            {
                return _eventTemplate.PreEventSamples;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public int PreResearchSamples
        {
            get
            {
                return _eventTemplate.PreResearchSamples;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion
    }
}
