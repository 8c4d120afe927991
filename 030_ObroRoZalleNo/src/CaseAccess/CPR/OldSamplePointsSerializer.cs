/*
 * Rebuilds per-sample-point CPR flags from a binary layout spread over eight base64 child
 * elements. Read decodes two equal-length bitmask blocks that share a leading 4-byte point count
 * and mark the prompted and valid-data points. It then decodes six event tables of offset and
 * value records and sums them per point offset. Last, it builds one flag array sized to cover both
 * the counted points and the highest event offset, and ORs a C-type and a V-type status into each
 * point that has events. LoadData must run after Read, because it passes that array to the
 * entity's Load.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;

namespace ObroRo.ZalleNo.CaseAccess.CPR
{
    [SuppressMessage ("Microsoft.Interoperability","CA1409:ComVisibleTypesShouldBeCreatable")]
    internal class OldSamplePointsSerializer : SamplePointsSerializer
    {
        /// <summary>
        /// These two elements hold the bitmask blocks. Each block starts with the same 4-byte point
        /// count and then has one bit per point.
        /// </summary>
        private const string PromptedCPRTimeElement = "PromptedCPRTime";
        private const string ValidDataStateElement  = "ValidDataState";

        /// <summary>
        /// Each of these six elements holds an event table: an int32 record count, an int32 stub,
        /// then 5-byte records.
        /// </summary>
        private const string CEventsElement          = "CDACEvents_C";
        private const string VEventsElement          = "CDACEvents_V";
        private const string DeletedCEventsElement   = "CDACEventsDeleted_C";
        private const string DeletedVEventsElement   = "CDACEventsDeleted_V";
        private const string UserEnteredCEventsElement = "UserEvents_C";
        private const string UserEnteredVEventsElement = "UserEvents_V";

        /// <summary>
        /// Written only by Read. It holds one flag set per sample point index and stays null until
        /// Read has run.
        /// </summary>
        private CPRSamplePointFlags[] _samplePoints;

        public override void Read(XElement element)
        {
            // get the promptedCPRTime data
            XElement promptedCPRTimeElement = XmlHelper.GetRequiredElement(element, PromptedCPRTimeElement);
            byte [] promptedCPRTimeData = Convert.FromBase64String(promptedCPRTimeElement.Value);

            // get the validDataState data
            XElement validDataStateElement = XmlHelper.GetRequiredElement(element, ValidDataStateElement);
            byte[] validDataStateData = Convert.FromBase64String(validDataStateElement.Value);

            // Both blocks must hold at least the 4-byte count and be the same length. For example,
            // a 5-byte block paired with a 6-byte block is rejected here.
            if (promptedCPRTimeData.Length < 4 || validDataStateData.Length != promptedCPRTimeData.Length)
            {
                throw new CaseXmlException(String.Format(CultureInfo.InvariantCulture,
                                                         NonLocalizableStrings.InvalidXmlCPRDataLength, element));
            }

            int cprPointCount;
            // BinaryReader reads the first 4 bytes as a little-endian int32, so only the prompted
            // block's count is used. The valid-data block's leading bytes are never read as a
            // count.
            using (var reader = new BinaryReader(new MemoryStream(promptedCPRTimeData)))
            {
                cprPointCount = reader.ReadInt32();
            }

            Debug.Assert(cprPointCount >= 0);

            // This repeats the assertion as a real check, because Debug.Assert is compiled out of
            // release builds.
            if (cprPointCount < 0)
            {
                throw new CaseXmlException(String.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.InvalidXmlCPRDataLength, element));
            }

            // first 4 bytes of the data are reserved for the amount of sample points; then the bitmask of CPR sample points
            // 1 bit represents one sample point; so (count % 8) == 0 ? count / 8 : count / 8 + 1 is a byte length of the bitmask
            int sampleDataEnd = 4 + cprPointCount / 8;
            if (cprPointCount % 8 > 0)
            {
                sampleDataEnd++;
            }

            // With zero points no bitmask bytes are read, so the earlier 4-byte minimum is the
            // only length rule.
            if (cprPointCount > 0)
            {
                // there are some CPR points, so the arrays should not be shorter than the length
                if(promptedCPRTimeData.Length < sampleDataEnd || validDataStateData.Length < sampleDataEnd )
                {
                    throw new CaseXmlException(String.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.InvalidXmlCPRDataLength, element));
                }
            }

            // get CDACEvents_C: the count of CPR events associated with C-type points
            byte [] cEvents = Convert.FromBase64String(XmlHelper.GetRequiredElement(element, CEventsElement).Value);

            // get CDACEvents_V: the count of CPR events associated with V-type points
            byte[] vEvents = Convert.FromBase64String(XmlHelper.GetRequiredElement(element, VEventsElement).Value);

            // get CDACEventsDeleted_C: the count of deleted CPR events associated with C-type points
            byte[] deletedCEvents = Convert.FromBase64String(XmlHelper.GetRequiredElement(element, DeletedCEventsElement).Value);
        
            // get CDACEventsDeleted_V: the count of deleted CPR events associated with V-type points
            byte[] deletedVEvents = Convert.FromBase64String(XmlHelper.GetRequiredElement(element, DeletedVEventsElement).Value);

            // get UserEvents_C: the count of user-entered CPR events associated with C-type points
            byte [] userEnteredCEvents = Convert.FromBase64String(XmlHelper.GetRequiredElement(element, UserEnteredCEventsElement).Value);

            // get UserEvents_V: the count of user-entered CPR events associated with V-type points
            byte [] userEnteredVEvents = Convert.FromBase64String(XmlHelper.GetRequiredElement(element, UserEnteredVEventsElement).Value);

            // Maps a point offset to its summed counters. The same offset may appear in several
            // tables, or several times in one table, and each occurrence adds to the matching
            // counter.
            IDictionary<int, CPRSamplePoint> auxSamplePointsData = new Dictionary<int, CPRSamplePoint>();

            LoadCPRSamplePoints(cEvents, auxSamplePointsData , (x, num) => x.CEvents += num);
            LoadCPRSamplePoints(vEvents, auxSamplePointsData, (x, num) => x.VEvents += num);
            LoadCPRSamplePoints(deletedCEvents, auxSamplePointsData, (x, num) => x.DeletedCEvents += num);
            LoadCPRSamplePoints(deletedVEvents, auxSamplePointsData, (x, num) => x.DeletedVEvents += num);
            LoadCPRSamplePoints(userEnteredCEvents, auxSamplePointsData, (x, num) => x.UserCEvents += num);
            LoadCPRSamplePoints(userEnteredVEvents, auxSamplePointsData, (x, num) => x.UserVEvents += num);

            // the sample points may contain additional points with CPR events
            int maxIndex = Math.Max(cprPointCount, auxSamplePointsData.Keys.DefaultIfEmpty().Max() + 1); // +1 because of zero-based indexing

            // Every entry starts with no flags set. Indexes past cprPointCount keep no prompted or
            // valid bits.
            _samplePoints = new CPRSamplePointFlags[maxIndex];

            for (int index = 0; index < cprPointCount; index++)
            {
                // Bits are read least-significant first. For index 10, the byte is 4 + 1 = 5 and
                // the mask is 0x01 << 2 = 0x04.
                int byteNumber = 4 + index / 8;
                var bitMask = (byte)(0x01 << index % 8);

                if ((promptedCPRTimeData[byteNumber] & bitMask) != 0)
                {
                    _samplePoints[index] |= CPRSamplePointFlags.CPRPromptedFlag; 
                }

                if ((validDataStateData[byteNumber] & bitMask) != 0)
                {
                    _samplePoints[index] |= CPRSamplePointFlags.ValidDataStateFlag; 
                }
            }

            // Offsets beyond cprPointCount fit because maxIndex was sized from the largest key.
            foreach (KeyValuePair<int, CPRSamplePoint> sample in auxSamplePointsData)
            {
                // Precedence is user-created first, then deleted, then generated. If no counter is
                // positive, the default enum value stays.
                CPREventCType status = default(CPREventCType);

                if (sample.Value.UserCEvents > 0)
                {
                    status = CPREventCType.UserCreated;
                }
                else if (sample.Value.DeletedCEvents > 0)
                {
                    status = CPREventCType.DeletedCDACGenerated;
                }
                else if (sample.Value.CEvents > 0)
                {
                    status = CPREventCType.CDACGenerated;
                }

                CPREventVType status1 = default(CPREventVType);

                if (sample.Value.UserVEvents > 0)
                {
                    status1 = CPREventVType.UserCreated;
                }
                else if (sample.Value.DeletedVEvents > 0)
                {
                    status1 = CPREventVType.DeletedVDACGenerated;
                }
                else if (sample.Value.VEvents > 0)
                {
                    status1 = CPREventVType.VDACGenerated;
                }

                // Each status is cast to int, the two are ORed and cast to the flags type, and the
                // result is ORed onto the bits already set from the bitmasks.
                _samplePoints[sample.Key] |= (CPRSamplePointFlags)((int)status | (int)status1);
            }
        }

        /// <summary>
        /// Parses one event table, calls action once per record with the record's byte value, and
        /// creates the dictionary entry on the first use of an offset.
        /// </summary>
        private static void LoadCPRSamplePoints(byte[] cprEvents, IDictionary<int, CPRSamplePoint> samplePoints, 
            Action<CPRSamplePoint, int> action)
        {
            using (var reader = new BinaryReader(new MemoryStream(cprEvents)))
            {
                // An array shorter than 8 bytes makes one of these ReadInt32 calls throw
                // EndOfStreamException.
                int count = reader.ReadInt32();
                reader.ReadInt32(); //2-nd 4-byte record is a 'stub', which is always 0

                // each record consists of a 4-byte point offset and a 1-byte value
                if (count < 0 || count > (cprEvents.Length - 8) / 5)
                {
                    throw new CaseXmlException(String.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.InvalidXmlCPRDataLength, count));
                }

                for (int i = 0; i < count; i++)
                {
                    int pointOffset = reader.ReadInt32();
                    byte value = reader.ReadByte();

                    // Rejecting int.MaxValue also stops the offset + 1 in Read from overflowing.
                    if (pointOffset < 0 || pointOffset == int.MaxValue)
                    {
                        throw new CaseXmlException(String.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.InvalidXmlCPRDataLength, pointOffset));
                    }

                    // A repeated offset adds to the existing counters instead of replacing them.
                    if (samplePoints.ContainsKey(pointOffset))
                    {
                        action(samplePoints[pointOffset], value);
                    }
                    else
                    {
                        var point = new CPRSamplePoint();
                        action(point, value);
                        samplePoints.Add(pointOffset, point);
                    }
                }
            }
        }

        /// <summary>
        /// The array passes straight to Load and is null if Read never ran.
        /// </summary>
        public override void LoadData(ICPRSamplePointsEntity cprSamplePointsEntity)
        {
            if (cprSamplePointsEntity == null)
            {
                throw new ArgumentNullException("cprSamplePointsEntity");
            }

            cprSamplePointsEntity.Load(_samplePoints);
        }

        /// <summary>
        /// Per-offset counters summed across the six event tables. Only whether each counter is
        /// positive decides the status flags.
        /// </summary>
        private class CPRSamplePoint
        {
            public int CEvents { get; set; }
            public int VEvents { get; set; }
            public int DeletedCEvents { get; set; }
            public int DeletedVEvents { get; set; }
            public int UserCEvents { get; set; }
            public int UserVEvents { get; set; }
        }
    }
}
