/*
 * Converts an initial rhythm attribute to and from the NonRemovableSelectionItemId enumeration
 * using four fixed text values. One constructor starts a new attribute at None, and the other
 * parses an existing attribute and rejects unknown text. When serialized, None is written as
 * Other, but parsing maps only an empty string back to None. As a result, None read, written and
 * read again comes back as InitialRhythmOther.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.ZalleNo.Resources;

namespace ObroRo.ZalleNo.CaseAccess
{
    /// <summary>
    /// Represents an initial rhythm XML attribute.
    /// </summary>
    internal class XInitialRhythm : XAttributeEntity
    {
        /// <summary>
        /// These four strings are the only non-empty values ParseValue accepts, and matching is
        /// exact and case-sensitive.
        /// </summary>
        private const string XmlInitialRhythmAsystole = "Asystole";
        private const string XmlInitialRhythmVf = "VF";
        private const string XmlInitialRhythmVt = "VT";
        private const string XmlInitialRhythmOther = "Other";

        public XInitialRhythm(XName attributeName)
            : base(attributeName)
        {
            // None is later written as Other, so a freshly created attribute serializes as Other
            // until Value is set.
            Value = NonRemovableSelectionItemId.None;
        }

        public XInitialRhythm(XAttribute attribute)
            : base(attribute)
        {
            if (attribute == null)
                throw new ArgumentNullException("attribute");

            // Unrecognised text throws CaseXmlException here, so a constructed instance always
            // holds a mapped value.
            Value = ParseValue(attribute.Value);
        }

        /// <summary>
        /// Gets or sets the initial rhythmValue.
        /// </summary>
        public NonRemovableSelectionItemId Value { get; set; }

        public override bool IsEmpty
        {
            get { return false; }
        }

        public override XAttribute ToXmlAttribute()
        {
            // An enumeration member without a mapping makes this call throw
            // ArgumentOutOfRangeException.
            return new XAttribute(AttributeName, ValueToXmlString(Value));
        }

        private static string ValueToXmlString(NonRemovableSelectionItemId value)
        {
            switch (value)
            {
                case NonRemovableSelectionItemId.InitialRhythmAsystole:
                    return XmlInitialRhythmAsystole;
                case NonRemovableSelectionItemId.InitialRhythmVentricularFibrillation:
                    return XmlInitialRhythmVf;
                case NonRemovableSelectionItemId.InitialRhythmVentricularTachycardia:
                    return XmlInitialRhythmVt;
                // None and InitialRhythmOther both become Other, so the two cannot be told apart
                // in the output.
                case NonRemovableSelectionItemId.None:
                case NonRemovableSelectionItemId.InitialRhythmOther:
                    return XmlInitialRhythmOther;
                // Any other member of the enumeration is rejected here.
                default:
                    throw new ArgumentOutOfRangeException("value");
            }   
        }

        private static NonRemovableSelectionItemId ParseValue(string s)
        {
            switch (s)
            {
                case XmlInitialRhythmAsystole:
                    return NonRemovableSelectionItemId.InitialRhythmAsystole;
                case XmlInitialRhythmVf:
                    return NonRemovableSelectionItemId.InitialRhythmVentricularFibrillation;
                case XmlInitialRhythmVt:
                    return NonRemovableSelectionItemId.InitialRhythmVentricularTachycardia;
                case XmlInitialRhythmOther:
                    return NonRemovableSelectionItemId.InitialRhythmOther;
                // An empty attribute value is the only input that parses to None.
                case "":
                    return NonRemovableSelectionItemId.None;
                default: 
                    // The message is built from a resource format string filled with the rejected
                    // text, using InvariantCulture.
                    throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.InvalidXmlInitialRhythm, s));
            }
        }
    }
}
