/*
 * Exposes a counted reference to a shared stream manager to COM: creating one adds a reference,
 * and Close, like Dispose, releases it so the manager can drop its captured stream.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters
{
#pragma warning disable 3010
    [ComDefaultInterface(typeof(IStreamReference))]
    [ProgId("RS10v1CsDataModel.StreamReference")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("529158C0-3B3A-4195-9255-2C9DD3FFCFE3")]
    public class StreamReference : ReferenceManager<Stream>.Reference, IStreamReference
    {
        public StreamReference(ReferenceManager<Stream> manager)
            : base(manager)
        {
        }

        public void Close()
        {
            Dispose();
        }
    }
#pragma warning restore 3010
}
