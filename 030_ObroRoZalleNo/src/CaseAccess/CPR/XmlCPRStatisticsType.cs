/*
 * Holds a CPRReportType fixed at construction and writes it as an XML attribute through
 * XmlHelper.ToXmlString. It has no constructor that reads an existing attribute, and IsEmpty is
 * always false.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo.CaseAccess.CPR
{
    [SuppressMessage("Microsoft.Interoperability", "CA1409:ComVisibleTypesShouldBeCreatable")]
    internal class XmlCPRStatisticsType : XAttributeEntity
    {
        public XmlCPRStatisticsType(XName attributeName, CPRReportType reportType)
            : base(attributeName)
        {
            Value = reportType;
        }

        /// <summary>
        /// The private setter means the value can only change through the constructor.
        /// </summary>
        public CPRReportType Value { get; private set; }
        
        public override bool IsEmpty
        {
            get { return false; }
        }

        public override XAttribute ToXmlAttribute()
        {
            return new XAttribute(AttributeName, XmlHelper.ToXmlString(Value));
        }
    }
}
