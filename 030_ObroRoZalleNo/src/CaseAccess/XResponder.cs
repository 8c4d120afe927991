/*
 * Models a responder as an element with three optional string children, and supplies a comparer
 * that treats responders as equal when their types match. A responder can be created empty for a
 * number, copied from a responder entity, or parsed from XML; the number is kept alongside the
 * element but ToXmlElement never writes it. The setters are private, so the string values are
 * fixed once a constructor has run.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Abstract;

namespace ObroRo.ZalleNo.CaseAccess
{
    /// <summary>
    /// Ignores Number, status and vehicle: two responders whose ResponderType strings match
    /// case-sensitively are equal, and their hash codes both come from that string.
    /// </summary>
    internal class XResponderByTypeComparer : IEqualityComparer<XResponder>
    {
        public bool Equals(XResponder x, XResponder y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            // Reached only when x and y are different references, so here one null makes them
            // unequal.
            if (ReferenceEquals(x, null)
                || ReferenceEquals(y, null))
            {
                return false;
            }
            return (x.ResponderType == y.ResponderType);
        }

        public int GetHashCode(XResponder responder)
        {
            if (ReferenceEquals(responder, null))
            {
                // Null hashes to 0, consistent with Equals treating two nulls as equal.
                return 0;
            }
            return responder.ResponderType.GetHashCode();
        }
    }

    internal class XResponder : XElementEntity
    {
        internal const string XmlElementName = "Response";
        private const string ResponseTypeElement = "ResponseType";
        private const string StatusAtDispatchElement = "StatusAtDispatch";
        private const string VehicleIdElements = "VehicleID";

        private readonly XStringElementEntity _responderType;
        private readonly XStringElementEntity _statusAtDispatch;
        private readonly XStringElementEntity _vehicleId;

        public XResponder(ResponderNumber number)
            : base(XmlElementName)
        {
            Number = number;
            _responderType = new XStringElementEntity(ResponseTypeElement);
            _statusAtDispatch = new XStringElementEntity(StatusAtDispatchElement);
            _vehicleId = new XStringElementEntity(VehicleIdElements);
        }

        /// <summary>
        /// Chains to the number-only constructor first, then copies the three strings through the
        /// private setters.
        /// </summary>
        public XResponder(IResponderEntity responderEntity)
            : this(responderEntity.ResponderNumber)
        {
            if (responderEntity == null)
            {
                throw new System.ArgumentNullException("responderEntity");
            }
            ResponderType = responderEntity.ResponderType;
            StatusAtDispatch = responderEntity.StatusAtDispatch;
            VehicleId = responderEntity.Vehicle;
        }

        /// <summary>
        /// Reads each child through XmlHelper.GetOptionalStringElement; Number is not held in the
        /// element and comes from the caller.
        /// </summary>
        public XResponder(ResponderNumber number, XElement element)
            : base(element)
        {
            Number = number;
            _responderType = XmlHelper.GetOptionalStringElement(element, ResponseTypeElement);
            _statusAtDispatch = XmlHelper.GetOptionalStringElement(element, StatusAtDispatchElement);
            _vehicleId = XmlHelper.GetOptionalStringElement(element, VehicleIdElements);
        }

        public ResponderNumber Number { get; private set; }

        public string ResponderType
        {
            get { return _responderType.Value; }
            private set { _responderType.Value = value; }
        }

        public string StatusAtDispatch
        {
            get { return _statusAtDispatch.Value; }
            private set { _statusAtDispatch.Value = value; }
        }

        public string VehicleId
        {
            get { return _vehicleId.Value; }
            private set { _vehicleId.Value = value; }
        }
        public override bool IsEmpty
        {
            get { return (_responderType.IsEmpty && _statusAtDispatch.IsEmpty && _vehicleId.IsEmpty); }
        }

        public override XElement ToXmlElement()
        {
            XElement res = new XElement(ElementName);
            XmlHelper.AddOptionalElement(res, _responderType);
            XmlHelper.AddOptionalElement(res, _statusAtDispatch);
            XmlHelper.AddOptionalElement(res, _vehicleId);
            return res;
        }
    }
}
