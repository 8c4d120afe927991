using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ObroRo.Device.Communication.Abstract;

namespace ObroRo.Device.Communication
{
    /// <summary>
    /// The records available on a device.
    /// </summary>
    [ComVisible(true)]
    [Guid("FC89EA87-EE86-4E88-B589-72AB754F010B")]
    [ClassInterface(ClassInterfaceType.None)]
    public class RecordDescriptorList : List<IRecordDescriptor>, IRecordDescriptorList
    {
        public RecordDescriptorList(int capacity)
            : base(capacity)
        {
        }

        /// <summary>
        /// Hides List's enumerator, so COM clients get a non-generic IEnumerator over the same items.
        /// </summary>
        public new IEnumerator GetEnumerator()
        {
            return base.GetEnumerator();
        }
    }
}
