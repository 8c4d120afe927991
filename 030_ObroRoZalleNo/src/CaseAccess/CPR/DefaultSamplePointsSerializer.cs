/*
 * Reads sample-point data stored as one base64 block inside a required child element and hands the
 * raw bytes to the entity so it can restore itself. Read must run before LoadData. Until then the
 * buffer is null, and LoadData leaves the entity untouched. A malformed base64 value makes
 * Convert.FromBase64String throw a FormatException during Read.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.ZalleNo.CaseAccess.CPR
{
    [SuppressMessage("Microsoft.Interoperability", "CA1409:ComVisibleTypesShouldBeCreatable")]
    internal class DefaultSamplePointsSerializer : SamplePointsSerializer
    {
        /// <summary>
        /// Holds the decoded bytes from Read. It is null until Read runs.
        /// </summary>
        private byte [] _serializedPointsData;

        public override void Read(XElement element)
        {
            XElement dataElement = XmlHelper.GetRequiredElement(element, SamplePointsDataElement);
            
            // extract the serialized data from the xElement
            _serializedPointsData = Convert.FromBase64String(dataElement.Value);
        }

        public override void LoadData(ICPRSamplePointsEntity cprSamplePointsEntity)
        {
            if (cprSamplePointsEntity == null)
            {
                throw new ArgumentNullException("cprSamplePointsEntity");
            }

            if (_serializedPointsData != null)
            {
                // restore the entity from the serialized data
                cprSamplePointsEntity.Restore(_serializedPointsData);
            }
        }
    }
}
