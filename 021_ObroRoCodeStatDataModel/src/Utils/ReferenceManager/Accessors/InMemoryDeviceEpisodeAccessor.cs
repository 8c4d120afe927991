/*
 * Wraps an in-memory device episode. Saves are serialized under the shared LockContext, and
 * disposal fully releases the COM wrapper if the value is a COM object.
 */
using System;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.Accessors.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Utils.ReferenceManager.Accessors
{
    public class InMemoryDeviceEpisodeAccessor : InMemoryValueAccessor<IDeviceEpisode>
    {
        public InMemoryDeviceEpisodeAccessor(IDeviceEpisode value)
            : base(value)
        {
        }

        /// <summary>
        /// The release runs once, under the lock, while the accessor is not yet disposed. The
        /// finally block makes base.Dispose run even if the release throws.
        /// </summary>
        protected sealed override void Dispose(
            Boolean disposing)
        {
            try
            {
                if (!IsDisposed)
                {
                    lock (LockContext)
                    {
                        // FinalReleaseComObject drops the runtime wrapper's reference count to
                        // zero, so the value is unusable after disposal.
                        if (System.Runtime.InteropServices.Marshal.IsComObject(Value))
                            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(Value);
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        public override void SaveCopy(
            String newPath)
        {
            lock (LockContext)
            {
                // The lock keeps the save from running alongside a dispose or another save on the
                // same context.
                Value.SaveCopyAs(newPath, false);
            }
        }

        public override void SaveAs(
            String fileName)
        {
            lock (LockContext)
            {
                Value.SaveAs(fileName, false);
            }
        }
    }
}
