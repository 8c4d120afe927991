/*
 * Turns one shock pause statistics item into an element whose data is carried entirely in
 * attributes. The constructor reads the entity once and builds each attribute object. ToXmlElement
 * then adds them in a fixed order, and each pause attribute appears only when the entity had a
 * value for it.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.ZalleNo.CaseAccess.Abstract;

namespace ObroRo.ZalleNo.CaseAccess.CPR
{
    internal class XmlCPRShockPauseStatisticsItem : XElementEntity
    {
        private const string XmlElementName = "CPRShockPauseStatisticsItem";
        private const string ShockNumber = "ShockNumber";
        private const string ShockDateTime = "DateTime";
        private const string ShockEnergy = "Energy";
        private const string PreShockPause = "PreShockPause";
        private const string PostShockPause = "PostShockPause";
        private const string EnergyUnits = "EnergyUnits";
        private const string Joules = "Joules";
        /// <summary>
        /// Seconds carry five fractional digits and there is no time zone designator, so the offset
        /// of DeviceTime is not written.
        /// </summary>
        private const string DateTimeFormat = "yyyy-MM-ddTHH:mm:ss.fffff";

        private readonly XIntAttributeEntity _shockNumber;
        private readonly XAttribute _shockDateTime;
        private readonly XAttribute _energyUnits;
        private readonly XIntAttributeEntity _shockEnergy;
        private readonly XElapsedTimeAttributeEntity _preShockPause;
        private readonly XElapsedTimeAttributeEntity _postShockPause;

        public XmlCPRShockPauseStatisticsItem(ICPRShockPauseStatisticsItemEntity cprShockPauseStatisticsItemsEntity)
            : base(XmlElementName)
        {
            if (cprShockPauseStatisticsItemsEntity == null)
                throw new ArgumentNullException("cprShockPauseStatisticsItemsEntity");

            // When the shock number has no value, 0 is written in its place.
            _shockNumber = new XIntAttributeEntity(ShockNumber, (int?)cprShockPauseStatisticsItemsEntity.ShockNumber ?? 0);
            _shockEnergy = new XIntAttributeEntity(ShockEnergy, cprShockPauseStatisticsItemsEntity.Energy);       
            // InvariantCulture keeps the separators fixed whatever the current culture is.
            _shockDateTime = new XAttribute(ShockDateTime, cprShockPauseStatisticsItemsEntity.DeviceTime.ToString(DateTimeFormat, CultureInfo.InvariantCulture));
            // The unit is always written as Joules; the energy value itself is passed through
            // without conversion.
            _energyUnits = new XAttribute(EnergyUnits, Joules);

            // A pause without a value leaves its field null, which is how ToXmlElement knows to
            // omit that attribute.
            if (cprShockPauseStatisticsItemsEntity.PreShockPause.HasValue)
                _preShockPause = new XElapsedTimeAttributeEntity(PreShockPause){Value = cprShockPauseStatisticsItemsEntity.PreShockPause.Value};

            if (cprShockPauseStatisticsItemsEntity.PostShockPause.HasValue)
                _postShockPause = new XElapsedTimeAttributeEntity(PostShockPause){Value = cprShockPauseStatisticsItemsEntity.PostShockPause.Value};
        }

        public override bool IsEmpty { get { return false; } }

        public override XElement ToXmlElement()
        {
            var element = new XElement(ElementName);
            // The attribute order is shock number, date time, energy, energy units, then the
            // optional pre and post pauses.
            element.Add(_shockNumber.ToXmlAttribute());
            // This attribute object is reused on every call; LINQ to XML adds a copy when the
            // attribute already belongs to another element, so repeated calls do not fail.
            element.Add(_shockDateTime);
            element.Add(_shockEnergy.ToXmlAttribute());
            element.Add(_energyUnits);

            if (_preShockPause != null)  
                element.Add(_preShockPause.ToXmlAttribute());

            if (_postShockPause != null)
                element.Add(_postShockPause.ToXmlAttribute());

            return element;
        }
    }
}
