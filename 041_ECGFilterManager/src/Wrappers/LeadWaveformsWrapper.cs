/*
 * Pairs each source waveform with the destination waveform at the same position in a
 * LeadWaveformWrapper, and finds a lead by its id.
 */
using System.Linq;
using ObroRo.Interop.ECGFilterLib;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ECGFilterManager.Wrappers
{
    internal class LeadWaveformsWrapper : ComCollectionBase<ILeadWaveform>, ILeadWaveforms
    {
        internal LeadWaveformsWrapper(IWaveforms destWaveforms, IWaveforms sourceWaveforms)
        {
            // The waveform collections are indexed from 1 up to Count, so the destination must
            // hold at least as many waveforms as the source.
            for (int i = 1; i <= sourceWaveforms.Count; i++)
            {
                ItemCollection.Add(new LeadWaveformWrapper(destWaveforms[i], sourceWaveforms[i]));
            }
        }

        #region ILeadWaveforms interface Members

        public ILeadWaveform GetItemByLeadID(LeadEnum leadId)
        {
            // Returns the first match, or null if no waveform has this lead id.
            return ItemCollection.FirstOrDefault(leadWaveform => leadWaveform.LeadID == leadId);
        }

        #endregion
    }
}
