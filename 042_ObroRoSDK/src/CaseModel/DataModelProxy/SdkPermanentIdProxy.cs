/*
 * Wraps a data model permanent id for the SDK and rejects null at construction. GetBytes returns a
 * new array from ToArray on each call, so a caller changing it does not alter the wrapped id.
 */
using System;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
    internal class SdkPermanentIdProxy : ISdkPermanentId
    {
        private readonly IPermanentId _id;

        public SdkPermanentIdProxy(IPermanentId id)
        {
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }
            
            _id = id;
        }

        public byte[] GetBytes()
        {
            return _id.Bytes.ToArray();
        }

        public bool IsEmpty
        {
            get { return _id.IsEmpty; }
        }

        public override string ToString()
        {
            return _id.ToString();
        }
    }
}
