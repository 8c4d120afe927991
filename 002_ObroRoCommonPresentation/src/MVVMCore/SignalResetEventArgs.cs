/*
 * Event arguments carrying one value-type processing result, set at construction and read-only to
 * subscribers afterwards.
 */
using System;

namespace ObroRo.Common.Presentation.MVVMCore
{
    /// <summary>
    /// Represent arguments associated with SignalResetEvent.
    /// </summary>
    public class SignalResetEventArgs<TProcessingResult> : System.EventArgs where TProcessingResult : struct
    {
        public TProcessingResult ProcessingResult { get; private set; }

        public SignalResetEventArgs(TProcessingResult processingResult)
        {
            ProcessingResult = processingResult;
        }
    }
}
