/*
 * Holds one compression record as an XML element with a timestamp child element and seven
 * attributes. It can be built from typed values or parsed from an existing element. When parsing,
 * every part is required, so a missing child or attribute fails through XmlHelper instead of
 * taking a default. The typed properties read and write straight through to the wrapped attribute
 * and timestamp objects, and ToXmlElement rebuilds the element from them on each call.
 */
using System;
using System.Xml.Linq;
using ObroRo.ZalleNo.CaseAccess.Abstract;

namespace ObroRo.ZalleNo.CaseAccess.CPR
{
    internal class XTrueCPRCompression : XElementEntity
    {
        internal const string XmlElementName = "TrueCPRCompression";
        private const string DeviceTimeElement = "TimeStamp";
        private const string GoodRecoilAttribute = "GoodRecoil";
        private const string DepthAttribute = "Depth";
        private const string ForceAttribute = "Force";
        private const string ChestHeightHMethodAttribute = "ChestHeightHMethod";
        private const string ChestHeightXDimensionAttribute = "ChestHeightXDimension";
        private const string RateAttribute = "Rate";
        private const string DeletedByUserAttribute = "DeletedByUser";

        private readonly XTimeStamp _deviceTime;
        private readonly XYesNo _goodRecoil;
        private readonly XIntAttributeEntity _depth;
        private readonly XIntAttributeEntity _force;
        private readonly XIntAttributeEntity _chestHeightHMethod;
        private readonly XIntAttributeEntity _chestHeightXDimension;
        private readonly XDoubleAttributeEntity _rate;
        private readonly XYesNo _deletedByUser;

        /// <summary>
        /// Every attribute object gets a value here, so each XYesNo is non-null and ToXmlElement
        /// can write all attributes without an emptiness check.
        /// </summary>
        public XTrueCPRCompression(DateTime deviceTime, bool goodRecoil, short depth, short force, short chestHeightHMethod
            , short chestHeightXDimension, double rate, bool deletedByUser)
            : base(XmlElementName)
        {
            _deviceTime = new XTimeStamp(DeviceTimeElement) { DateTime = deviceTime };
            _goodRecoil = new XYesNo(GoodRecoilAttribute, goodRecoil);
            _depth = new XIntAttributeEntity(DepthAttribute, depth);
            _force = new XIntAttributeEntity(ForceAttribute, force);
            _chestHeightHMethod = new XIntAttributeEntity(ChestHeightHMethodAttribute, chestHeightHMethod);
            _chestHeightXDimension = new XIntAttributeEntity(ChestHeightXDimensionAttribute, chestHeightXDimension);
            _rate = new XDoubleAttributeEntity(RateAttribute, rate);
            _deletedByUser = new XYesNo(DeletedByUserAttribute, deletedByUser);
        }

        /// <summary>
        /// Bad values fail in the part constructors: a non-integer Depth raises CaseXmlException
        /// from XIntAttributeEntity, and anything other than exactly "Yes" or "No" raises it from
        /// XYesNo.
        /// </summary>
        public XTrueCPRCompression(XElement element)
            : base(element)
        {
            _deviceTime = new XTimeStamp(XmlHelper.GetRequiredElement(element, DeviceTimeElement));
            _goodRecoil = new XYesNo(XmlHelper.GetRequiredAttribute(element, GoodRecoilAttribute));
            _depth = new XIntAttributeEntity(XmlHelper.GetRequiredAttribute(element, DepthAttribute));
            _force = new XIntAttributeEntity(XmlHelper.GetRequiredAttribute(element, ForceAttribute));
            _chestHeightHMethod = new XIntAttributeEntity(XmlHelper.GetRequiredAttribute(element, ChestHeightHMethodAttribute));
            _chestHeightXDimension = new XIntAttributeEntity(XmlHelper.GetRequiredAttribute(element, ChestHeightXDimensionAttribute));
            _rate = new XDoubleAttributeEntity(XmlHelper.GetRequiredAttribute(element, RateAttribute));
            _deletedByUser = new XYesNo(XmlHelper.GetRequiredAttribute(element, DeletedByUserAttribute));
        }

        public DateTime DeviceTime
        {
            get { return _deviceTime.DateTime; }
            set { _deviceTime.DateTime = value; }
        }

        public bool GoodRecoil
        {
            // Value is never null for objects built by either constructor here, so the false
            // fallback only covers the nullable type.
            get { return _goodRecoil.Value ?? false; }
            set { _goodRecoil.Value = value; }
        }

        public short Depth
        {
            // The int held by XIntAttributeEntity is narrowed back to short; values set through
            // the typed constructor or setter started as short.
            get { return (short) _depth.Value; }
            set { _depth.Value = value; }
        }

        public short Force
        {
            get { return (short) _force.Value; }
            set { _force.Value = value; }
        }

        public short ChestHeightHMethod
        {
            get { return (short) _chestHeightHMethod.Value; }
            set { _chestHeightHMethod.Value = value; }
        }

        public short ChestHeightXDimension
        {
            get { return (short) _chestHeightXDimension.Value; }
            set { _chestHeightXDimension.Value = value; }
        }

        public double Rate
        {
            get { return _rate.Value; }
            set { _rate.Value = value; }
        }

        public bool DeletedByUser
        {
            get { return _deletedByUser.Value ?? false; }
            set { _deletedByUser.Value = value; }
        }

        /// <summary>
        /// True only when every part is at its default: for example a zero Depth and Force count as
        /// empty, but a set GoodRecoil, even false, makes the record non-empty because XYesNo is
        /// empty only when null.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                return (_deviceTime.IsEmpty && _goodRecoil.IsEmpty && _depth.IsEmpty
                    && _force.IsEmpty && _chestHeightHMethod.IsEmpty && _chestHeightXDimension.IsEmpty
                    && _rate.IsEmpty && _deletedByUser.IsEmpty);
            }
        }

        /// <summary>
        /// Uses the fixed element name rather than the one read from XML, adds the timestamp as a
        /// child element first and then the attributes; no part is skipped when empty, so zero
        /// values are written out.
        /// </summary>
        public override XElement ToXmlElement()
        {
            XElement res = new XElement(XmlElementName);
            res.Add(_deviceTime.ToXmlElement());
            res.Add(_goodRecoil.ToXmlAttribute());
            res.Add(_depth.ToXmlAttribute());
            res.Add(_force.ToXmlAttribute());
            res.Add(_chestHeightHMethod.ToXmlAttribute());
            res.Add(_chestHeightXDimension.ToXmlAttribute());
            res.Add(_rate.ToXmlAttribute());
            res.Add(_deletedByUser.ToXmlAttribute());

            return res;
        }
    }
}
