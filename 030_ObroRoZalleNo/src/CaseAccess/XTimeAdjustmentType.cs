/*
 * Wraps a TimeAdjustmentType as an XML attribute. A new instance starts at None. A parsed instance
 * converts the attribute text through XmlHelper.ToTimeAdjustmentType, and writing goes through
 * XmlHelper.ToCaseXmlString. IsEmpty is true only for None, so unlike the status attributes this
 * one can report itself empty.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Abstract;

namespace ObroRo.ZalleNo.CaseAccess
{
    [SuppressMessage("Microsoft.Interoperability", "CA1409:ComVisibleTypesShouldBeCreatable")]
    internal class XTimeAdjustmentType : XAttributeEntity
    {
        public XTimeAdjustmentType(XName attributeName)
            : base(attributeName)
        {
            TimeAdjustmentType = TimeAdjustmentType.None;
        }

        public XTimeAdjustmentType(XAttribute attribute)
            : base(attribute)
        {
            TimeAdjustmentType = XmlHelper.ToTimeAdjustmentType(attribute.Value);
        }

        public TimeAdjustmentType TimeAdjustmentType { get; set; }

        public override bool IsEmpty
        {
            get { return (TimeAdjustmentType == TimeAdjustmentType.None); }
        }

        /// <summary>
        /// Returns an XAttribute representing the xml equivalent of this element.
        /// </summary>
        /// <returns>XAttribute</returns>
        public override XAttribute ToXmlAttribute()
        {
            // Parsing and writing use separate XmlHelper methods, so the text form depends on both
            // staying consistent.
            return new XAttribute(AttributeName, XmlHelper.ToCaseXmlString(TimeAdjustmentType));
        }

    }
}
