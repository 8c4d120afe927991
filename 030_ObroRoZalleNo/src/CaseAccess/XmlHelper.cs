/*
 * Converts case XML, read and written through LINQ to XML, to data model values and back. Reading
 * goes through two kinds of getter. The required getters throw CaseXmlException when a node is
 * absent. The optional getters wrap a node that is present, or build a wrapper from the name
 * alone, so callers get an object even when the node is missing; IntegerElement is the one reader
 * that returns null instead. Writing goes through AddOptionalElement and AddOptionalAttribute,
 * which skip any wrapper reporting IsEmpty. The remaining extension methods come mostly in pairs
 * that turn fixed XML strings or integers into enum members and back, throwing when a value has no
 * mapping.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.FeatureInfo;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.FeatureInfo.Abstract;
using CultureInfoResources=ObroRo.ZalleNo.Resources.NonLocalizableStrings;

namespace ObroRo.ZalleNo.CaseAccess
{
    /// <summary>
    /// Helper class for XML deserialization.
    /// </summary>
    internal static class XmlHelper
    {
        #region XElement parse methods

        // Use the following methods to read an XML tree element (documents or childrens).

        public static XAttribute GetRequiredAttribute(this XElement element, XName attributeName)
        {
            // Attribute matches the whole XName, namespace included, so an attribute with the same
            // local name in another namespace counts as missing here.
            var attribute = element.Attribute(attributeName);
            if (attribute == null)
            {
                // The message names both the missing attribute and the element it was expected on,
                // and it is formatted with the invariant culture so the text does not change with
                // the machine's locale.
                throw new CaseXmlException
                    (string.Format(CultureInfo.InvariantCulture, CultureInfoResources.RequiredAttributeMissing, attributeName, element.Name));
            }

            return attribute;
        }

        /// <summary>
        /// Takes an XContainer, so it works on an XDocument to fetch the root element as well as on
        /// an XElement to fetch a child.
        /// </summary>
        public static XElement GetRequiredElement(this XContainer parent, XName elementName)
        {
            // Element returns only the first direct child with this name; deeper descendants and
            // any later siblings with the same name are not seen.
            var element = parent.Element(elementName);
            if (element == null)
            {
                // Unlike the attribute case, the message carries only the missing element's name
                // and not the name of the parent that was searched.
                throw new CaseXmlException
                    (string.Format(CultureInfo.InvariantCulture, CultureInfoResources.RequiredElementMissing, elementName));
            }

            return element;
        }

        // All get optional methods return new wrapper objects, also when the XML node is missing.
        public static XYesNo GetOptionalYesNoAttribute(this XElement element, XName name)
        {
            // When the attribute is absent, the wrapper is built from the name alone, so it still
            // knows which attribute it stands for.
            var attribute = element.Attribute(name);
            return attribute != null ?new XYesNo(attribute):new XYesNo(name);
        }

        public static XDoubleAttributeEntity GetOptionalDoubleAttribute(this XElement element, XName name)
        {
            var attribute = element.Attribute(name);
            // A missing attribute reads as 0.0, so from the value alone a caller cannot tell an
            // absent attribute from an explicit zero.
            return attribute != null ? new XDoubleAttributeEntity(attribute) : new XDoubleAttributeEntity(name, 0.0);
        }

        public static XDateTimeAttributeEntity GetOptionalDateTimeAttribute(this XElement element, XName name)
        {
            var attribute = element.Attribute(name);
            // An absent attribute yields DateTime.MinValue, which compares earlier than any real
            // date, so range checks on the result treat it as the earliest possible time.
            return attribute != null ? new XDateTimeAttributeEntity(attribute) : new XDateTimeAttributeEntity(name, DateTime.MinValue);
        }

        /// <summary>
        /// Unlike the other optional attribute readers, the fallback comes from the caller; for
        /// example, passing -2 makes a missing attribute read as -2.
        /// </summary>
        public static XIntAttributeEntity GetOptionalIntAttribute(this XElement element, XName name, int defaulValue)
        {
            var attribute = element.Attribute(name);
            return attribute != null ? new XIntAttributeEntity(attribute) : new XIntAttributeEntity(name, defaulValue);
        }

        /// <summary>
        /// Only the first direct child with the name is used, as in GetRequiredElement; a missing
        /// element gives a wrapper built from the name only.
        /// </summary>
        public static XStringElementEntity GetOptionalStringElement(this XContainer parent, XName name)
        {
            var element = parent.Element(name);
            return element != null ? new XStringElementEntity(element) : new XStringElementEntity(name);
        }

        public static XPermanentIdElementEntity GetOptionalPermanentIdElement(this XContainer parent, XName name)
        {
            // Same lookup as the string reader: the first direct child with this name, or a
            // name-only wrapper when none exists.
            var element = parent.Element(name);
            return element != null ? new XPermanentIdElementEntity(element) : new XPermanentIdElementEntity(name);
        }

        public static XDoubleElementEntity GetOptionalDoubleEntity(this XContainer parent, XName name)
        {
            var element = parent.Element(name);
            // The missing case passes no default value, unlike GetOptionalDoubleAttribute, which
            // passes 0.0 explicitly.
            return element != null ? new XDoubleElementEntity(element) : new XDoubleElementEntity(name);
        }

        // Returns null when the element is missing.
        public static XIntElementEntity IntegerElement(this XContainer parent, XName name)
        {
            var element = parent.Element(name);
            // No placeholder is made here, so callers must test the result for null before using
            // it, unlike with the GetOptional readers.
            return element != null ? new XIntElementEntity(element) : null;
        }

        // Use the following methods to build XML elements.

        /// <summary>
        /// Adds an XML element to the parent element when it's not empty.
        /// </summary>
        /// <param name="parent">XML parent element.</param>
        /// <param name="child">Child element to be optionally added.</param>
        public static void AddOptionalElement(this XContainer parent, IXElementEntity child)
        {
            // The null check runs before child.IsEmpty is read on the next line, so a null child
            // gives ArgumentNullException naming the parameter.
            if (child == null) throw new ArgumentNullException("child");

            // Only entities whose IsEmpty is false reach the tree; what counts as empty is decided
            // by each entity type, not here.
            if (!child.IsEmpty)
            {
                // ToXmlElement is called only after the IsEmpty check, so it is never asked to
                // build an element for an empty entity.
                parent.Add(child.ToXmlElement());
            }
        }

        /// <summary>
        /// Adds an XML attribute to the parent element only when value is not empty.
        /// </summary>
        /// <param name="parent">XML parent element.</param>
        /// <param name="child">Child attribute to be optionally added.</param>
        public static void AddOptionalAttribute(this XContainer parent, IXAttributeEntity child)
        {
            // Same pattern as AddOptionalElement: the attribute built by ToXmlAttribute is added
            // only when the entity reports it is not empty.
            if (!child.IsEmpty)
            {
                parent.Add(child.ToXmlAttribute());
            }
        }

        // Helpers for data model conversions.
        /// <summary>
        /// Parses xml version attribute to IVersion data model object.
        /// </summary>
        public static IVersion ToVersion(this string versionXml)
        {
            try
            {
                // The parsing rules for the version text live in the VersionInfo constructor; this
                // method only adds error translation.
                return new VersionInfo(versionXml);
            }
            catch (Exception exception)
            {
                // Any exception from the constructor, whatever its type, is rethrown as
                // CaseXmlException with the original kept as the inner exception, so callers
                // handle a single exception type for a bad version string.
                throw new CaseXmlException(
                   string.Format(CultureInfo.InvariantCulture, CultureInfoResources.InvalidXmlVersionFormat, versionXml),
                   exception);
            }
        }

        public static CaseStorageType ToStorageType(this string xmlStorageType)
        {
            // Matching is exact and case-sensitive: "hospital" or "EMS " fall to the default
            // branch and throw; a null string matches no case label and also ends there.
            switch (xmlStorageType)
            {
                case "Hospital": return CaseStorageType.Hospital;
                case "EMS": return CaseStorageType.EMS;
                default: throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, CultureInfoResources.UnknownCaseTypee, xmlStorageType));
            }
        }
        /// <summary>
        /// Inverse of ToStorageType; both switches must list the same pairs for a storage type to
        /// survive being read and written back.
        /// </summary>
        public static string ToXmlString(this CaseStorageType storageType)
        {
            switch (storageType)
            {
                case CaseStorageType.Hospital: return "Hospital";
                case CaseStorageType.EMS: return "EMS";
                // An unnamed value, such as an int cast to CaseStorageType, throws
                // ArgumentOutOfRangeException here rather than CaseXmlException.
                default: throw new ArgumentOutOfRangeException("storageType");
            }
        }

        /// <summary>
        /// Writes the report type as its member name; no reader for these strings is defined here.
        /// </summary>
        public static string ToXmlString(this CPRReportType reportType)
        {
            switch (reportType)
            {
                case CPRReportType.ByMinute:
                    return "ByMinute";
                case CPRReportType.ByPeriod:
                    return "ByPeriod";
                default:
                    throw new ArgumentOutOfRangeException("reportType");
            }
        }

        /// <summary>
        /// Returns true for exactly the nine models listed and false for every other DeviceModel,
        /// including numeric values with no name.
        /// </summary>
        public static bool IsCaseXmlDefined(this DeviceModel deviceModel)
        {
            switch (deviceModel)
            {
                case DeviceModel.LP11:
                case DeviceModel.LP12:
                case DeviceModel.LPK12:
                case DeviceModel.LP15:
                case DeviceModel.LP20:
                case DeviceModel.LP500:
                case DeviceModel.LP1000:
                case DeviceModel.LPCRP:
                case DeviceModel.LPCR2:
                    return true;
                // The default branch only breaks, so control reaches the false return below.
                default: break;
            }

            return false;
        }

        /// <summary>
        /// Accepts exactly the three waveform names, compared case-sensitively; any other text, or
        /// null, throws CaseXmlException.
        /// </summary>
        public static ShockWaveformType ToDataModelShockWaveformType(this string xmlShockWaveformType)
        {
            switch (xmlShockWaveformType)
            {
                case "Edmark":
                    return ShockWaveformType.Edmark;
                case "BiphasicTruncatedExponential":
                    return ShockWaveformType.BiphasicTruncatedExponential;
                case "BiphasicGervich":
                    return ShockWaveformType.BiphasicGervich;
                default:
                    throw new CaseXmlException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            CultureInfoResources.UnknownShockWaveformType,
                            xmlShockWaveformType));
            }
        }

        /// <summary>
        /// Writer for the same three names as the reader above. An unnamed enum value throws
        /// CaseXmlException here, not ArgumentOutOfRangeException as the storage type writer does,
        /// so callers catching one type will not catch the other.
        /// </summary>
        public static string ToXmlString(this ShockWaveformType shockWaveformType)
        {
            switch (shockWaveformType)
            {
                case ShockWaveformType.Edmark:
                    return "Edmark";
                case ShockWaveformType.BiphasicTruncatedExponential:
                    return "BiphasicTruncatedExponential";
                case ShockWaveformType.BiphasicGervich:
                    return "BiphasicGervich";
                default:
                    throw new CaseXmlException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            CultureInfoResources.InvalidShockWaveformType,
                            shockWaveformType));
            }
        }

        /// <summary>
        /// Exact, case-sensitive match of "Adult" or "Youth"; anything else throws
        /// CaseXmlException.
        /// </summary>
        public static CPRMetronomeAge ToDataModelCPRAge(this string xmlCPRAge)
        {
            switch (xmlCPRAge)
            {
                case "Adult":
                    return CPRMetronomeAge.Adult;
                case "Youth":
                    return CPRMetronomeAge.Youth;
                default:
                    throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, CultureInfoResources.UnknownCPRAge, xmlCPRAge));
            }
        }

        /// <summary>
        /// Writes the same two strings the reader accepts; an unnamed enum value throws
        /// CaseXmlException.
        /// </summary>
        public static string ToXmlString(this CPRMetronomeAge age)
        {
            switch (age)
            {
                case CPRMetronomeAge.Adult: return "Adult";
                case CPRMetronomeAge.Youth: return "Youth";
                default:
                    throw new CaseXmlException(
                        string.Format(CultureInfo.InvariantCulture, CultureInfoResources.InvalidCPRAge, age));
            }
        }

        /// <summary>
        /// The XML text and the enum names differ: "Secured" maps to Airway and "Unsecured" to
        /// NoAirway, while "Unknown" keeps its name.
        /// </summary>
        public static CPRMetronomeAirway ToDataModelCPRAirway(this string xmlCPRAirway)
        {
            switch (xmlCPRAirway)
            {
                case "Secured":
                    return CPRMetronomeAirway.Airway;
                case "Unsecured":
                    return CPRMetronomeAirway.NoAirway;
                case "Unknown":
                    return CPRMetronomeAirway.Unknown;
                default:
                    throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, CultureInfoResources.UnknownCPRAirway, xmlCPRAirway));
            }
        }

        /// <summary>
        /// Uses the same three pairs as ToDataModelCPRAirway, so a value read and written back
        /// keeps its text; edit the two methods together.
        /// </summary>
        public static string ToXmlString(this CPRMetronomeAirway airway)
        {
            switch (airway)
            {
                case CPRMetronomeAirway.Airway: return "Secured";
                case CPRMetronomeAirway.NoAirway: return "Unsecured";
                case CPRMetronomeAirway.Unknown: return "Unknown";
                default:
                    throw new CaseXmlException(
                        string.Format(CultureInfo.InvariantCulture, CultureInfoResources.InvalidCPRAirway, airway));
            }
        }

        /// <summary>
        /// System in the data model is written as "Device"; User and None keep their names.
        /// </summary>
        public static string ToCaseXmlString(this TimeAdjustmentType timeAdjustmentType)
        {
            switch (timeAdjustmentType)
            {
                case TimeAdjustmentType.System: return "Device";
                case TimeAdjustmentType.User: return "User";
                case TimeAdjustmentType.None: return "None";
                // This writer throws ArgumentOutOfRangeException for an unnamed value, while the
                // reader below throws CaseXmlException for unknown text.
                default: throw new ArgumentOutOfRangeException("timeAdjustmentType");
            }
        }

        /// <summary>
        /// Reverse of ToCaseXmlString, so "Device" reads back as System; a null or mis-cased string
        /// throws.
        /// </summary>
        public static TimeAdjustmentType ToTimeAdjustmentType(this string timeAdjustmentType)
        {
            switch (timeAdjustmentType)
            {
                case "Device":
                    return TimeAdjustmentType.System;
                case "User":
                    return TimeAdjustmentType.User;
                case "None":
                    return TimeAdjustmentType.None;
                default:
                    throw new CaseXmlException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            CultureInfoResources.InvalidXmlTimeAdjustment,
                            timeAdjustmentType));
            }
        }
        #endregion

        #region Conditional criteria fields xml extraction
        /// <summary>
        /// Builds "Custom_Text" followed by the field's digit; for example, Field2 gives
        /// "Custom_Text2", formatted with the invariant culture.
        /// </summary>
        public static string ToXmlDynaFieldName(this CustomPatientField field)
        {
            switch (field)
            {
                case CustomPatientField.Field1: return string.Format(CultureInfo.InvariantCulture, "Custom_Text{0}", "1");
                case CustomPatientField.Field2: return string.Format(CultureInfo.InvariantCulture, "Custom_Text{0}", "2");
                case CustomPatientField.Field3: return string.Format(CultureInfo.InvariantCulture, "Custom_Text{0}", "3");
                // InvalidEnumArgumentException carries the numeric value and the enum type; for
                // example, (CustomPatientField)7 is reported with 7.
                default: throw new InvalidEnumArgumentException("field", (int)field, field.GetType());
            }
        }

        /// <summary>
        /// Compares with string ==, which is ordinal and case-sensitive. The three checks run in
        /// order and the first match wins.
        /// </summary>
        public static CustomPatientField ToCustomPatientField(this string xmlDynaField)
        {
            if (xmlDynaField == Constants.CaseXml.DynaField1Name)
            {
                return CustomPatientField.Field1;
            }

            if (xmlDynaField == Constants.CaseXml.DynaField2Name)
            {
                return CustomPatientField.Field2;
            }

            if (xmlDynaField == Constants.CaseXml.DynaField3Name)
            {
                return CustomPatientField.Field3;
            }

            // Text matching none of the three names throws. The same message resource is used by
            // all four custom field readers, so the message does not say which field kind was
            // being read.
            throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture,
                CultureInfoResources.InvalidCustomFieldName, xmlDynaField));
        }

        /// <summary>
        /// Same name pattern as the patient field writer: Field1 to Field3 become "Custom_Text1" to
        /// "Custom_Text3".
        /// </summary>
        public static string ToXmlDynaFieldName(this CustomOutcomeField field)
        {
            switch (field)
            {
                case CustomOutcomeField.Field1: return string.Format(CultureInfo.InvariantCulture, "Custom_Text{0}", "1");
                case CustomOutcomeField.Field2: return string.Format(CultureInfo.InvariantCulture, "Custom_Text{0}", "2");
                case CustomOutcomeField.Field3: return string.Format(CultureInfo.InvariantCulture, "Custom_Text{0}", "3");
                default: throw new InvalidEnumArgumentException("field", (int)field, field.GetType());
            }
        }

        /// <summary>
        /// Same ordered, case-sensitive comparison as ToCustomPatientField, returning the outcome
        /// field enum instead.
        /// </summary>
        public static CustomOutcomeField ToCustomOutcomeField(this string xmlDynaField)
        {
            if (xmlDynaField == Constants.CaseXml.DynaField1Name)
            {
                return CustomOutcomeField.Field1;
            }

            if (xmlDynaField == Constants.CaseXml.DynaField2Name)
            {
                return CustomOutcomeField.Field2;
            }

            if (xmlDynaField == Constants.CaseXml.DynaField3Name)
            {
                return CustomOutcomeField.Field3;
            }

            throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture,
                CultureInfoResources.InvalidCustomFieldName, xmlDynaField));
        }

        /// <summary>
        /// Same name pattern for response fields; an unnamed value throws
        /// InvalidEnumArgumentException.
        /// </summary>
        public static string ToXmlDynaFieldName(this CustomResponseField field)
        {
            switch (field)
            {
                case CustomResponseField.Field1: return string.Format(CultureInfo.InvariantCulture, "Custom_Text{0}", "1");
                case CustomResponseField.Field2: return string.Format(CultureInfo.InvariantCulture, "Custom_Text{0}", "2");
                case CustomResponseField.Field3: return string.Format(CultureInfo.InvariantCulture, "Custom_Text{0}", "3");
                default: throw new InvalidEnumArgumentException("field", (int)field, field.GetType());
            }
        }

        /// <summary>
        /// Same three comparisons as the other custom field readers, returning CustomResponseField.
        /// </summary>
        public static CustomResponseField ToCustomResponseField(this string xmlDynaField)
        {
            if (xmlDynaField == Constants.CaseXml.DynaField1Name)
            {
                return CustomResponseField.Field1;
            }

            if (xmlDynaField == Constants.CaseXml.DynaField2Name)
            {
                return CustomResponseField.Field2;
            }

            if (xmlDynaField == Constants.CaseXml.DynaField3Name)
            {
                return CustomResponseField.Field3;
            }

            throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture,
                CultureInfoResources.InvalidCustomFieldName, xmlDynaField));
        }


        /// <summary>
        /// Reader for cardiac fields, comparing against the same three constants as the patient,
        /// outcome and response readers.
        /// </summary>
        public static CustomCardiacField ToCustomCardiacField(this string xmlDynaField)
        {
            if (xmlDynaField == Constants.CaseXml.DynaField1Name)
            {
                return CustomCardiacField.Field1;
            }

            if (xmlDynaField == Constants.CaseXml.DynaField2Name)
            {
                return CustomCardiacField.Field2;
            }

            if (xmlDynaField == Constants.CaseXml.DynaField3Name)
            {
                return CustomCardiacField.Field3;
            }

            throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture,
                CultureInfoResources.InvalidCustomFieldName, xmlDynaField));
        }

        /// <summary>
        /// Same "Custom_Text" plus digit output as the other custom field writers.
        /// </summary>
        public static string ToXmlDynaFieldName(this CustomCardiacField field)
        {
            switch (field)
            {
                case CustomCardiacField.Field1: return string.Format(CultureInfo.InvariantCulture, "Custom_Text{0}", "1");
                case CustomCardiacField.Field2: return string.Format(CultureInfo.InvariantCulture, "Custom_Text{0}", "2");
                case CustomCardiacField.Field3: return string.Format(CultureInfo.InvariantCulture, "Custom_Text{0}", "3");
                default: throw new InvalidEnumArgumentException("field", (int)field, field.GetType());
            }
        }
        #endregion

        #region Maps Xml cardiac location type to data model types
        /// <summary>
        /// Exact, case-sensitive match of the three location texts; any other text, or null, throws
        /// CaseXmlException.
        /// </summary>
        public static LocationType ToDataModelLocationType(this string locationType)
        {
            switch (locationType)
            {
                case "Stationary":
                    return LocationType.Stationary;

                case "Mobile":
                    return LocationType.Mobile;

                case "Unknown":
                    // The file text "Unknown" maps to NotSpecified, and the writer below returns
                    // "Unknown" for NotSpecified, so the value survives a save.
                    return LocationType.NotSpecified;
                default:
                    throw new CaseXmlException(string.Format(
                        CultureInfo.InvariantCulture,
                        CultureInfoResources.UnknownLocationType,
                        locationType));
            }
        }

        /// <summary>
        /// Unnamed values throw ArgumentOutOfRangeException; the three named values give the same
        /// texts the reader accepts.
        /// </summary>
        public static string ToCaseXmlString(this LocationType locationType)
        {
            switch (locationType)
            {
                case LocationType.NotSpecified: return "Unknown";
                case LocationType.Stationary: return "Stationary";
                case LocationType.Mobile: return "Mobile";
                default: throw new ArgumentOutOfRangeException("locationType");
            }
        }

        /// <summary>
        /// The names cross over: "Other" maps to NonCardiac while "Cardiac-NonMI" maps to
        /// OtherCardiac. ToXmlString below keeps the same pairing, so change both together.
        /// </summary>
        public static CardiacConfirmedMI ToCardiacConfirmedMI(this string xmlMIEtiology)
        {
            switch (xmlMIEtiology)
            {
                case "MI":
                    return CardiacConfirmedMI.Yes;
                case "Cardiac-NonMI":
                    return CardiacConfirmedMI.OtherCardiac;
                case "Other":
                    return CardiacConfirmedMI.NonCardiac;
                default:
                    throw new CaseXmlException(string.Format(
                        CultureInfo.InvariantCulture,
                        CultureInfoResources.InvalidXmlMIEtiology,
                        xmlMIEtiology));
            }
        }

        /// <summary>
        /// Gives the same three strings ToCardiacConfirmedMI accepts, so a value read and written
        /// back keeps its text.
        /// </summary>
        public static string ToXmlString(this CardiacConfirmedMI cardiacConfirmedMI)
        {
            switch (cardiacConfirmedMI)
            {
                case CardiacConfirmedMI.Yes: return "MI";
                case CardiacConfirmedMI.NonCardiac: return "Other";
                case CardiacConfirmedMI.OtherCardiac: return "Cardiac-NonMI";
                default:
                    throw new ArgumentOutOfRangeException("cardiacConfirmedMI");
            }
        }
        
        /// <summary>
        /// Maps case xml etiology flag to data model etiology flag. 
        /// Specific xml version required because both versions use the same string tags.
        /// </summary>
        /// <param name="xmlEtiology">Xml tag flag value.</param>
        /// <param name="sysalioVersion">Parent case xml version.</param>
        public static CardiacEtiologyFlag ToEtiologyFlag(this string xmlEtiology, IVersion sysalioVersion)
        {
            // Unknown text throws before the version is looked at. For "Cardiac" or "Other",
            // sysalioVersion.Major is read, so a null version there throws NullReferenceException.
            switch (xmlEtiology)
            {
                case "Cardiac":
                    // Example: with Major 9, "Cardiac" yields NonCardiac; with Major 10 or higher,
                    // it yields Cardiac.
                    return sysalioVersion.Major < 10 ? CardiacEtiologyFlag.NonCardiac : CardiacEtiologyFlag.Cardiac;
                case "Other":
                    // The reverse of the line above: with Major 9, "Other" yields Cardiac; with
                    // Major 10 or higher, it yields NonCardiac.
                    return sysalioVersion.Major < 10 ? CardiacEtiologyFlag.Cardiac : CardiacEtiologyFlag.NonCardiac;
                default:
                    throw new CaseXmlException(string.Format(
                        CultureInfo.InvariantCulture,
                        CultureInfoResources.InvalidXmlCardiacEtiology,
                        xmlEtiology));
            }
        }

        /// <summary>
        /// Maps data model etiology flag to case xml etiology flag.
        /// </summary>
        /// <param name="etiology">Flag value.</param>
        public static string ToXmlString(this CardiacEtiologyFlag etiology)
        {
            // This writer takes no version, so it always uses the Major 10 and later meaning:
            // Cardiac is written as "Cardiac" and NonCardiac as "Other".
            switch (etiology)
            {
                case CardiacEtiologyFlag.Cardiac:
                    return "Cardiac";
                case CardiacEtiologyFlag.NonCardiac:
                    return "Other";
                default:
                    throw new ArgumentOutOfRangeException("etiology");
            }
        }
        #endregion
        #region Maps Xml outcome survived to data model types

        /// <summary>
        /// The XML codes are zero or negative: 0 Yes, -1 No, -2 Unspecified, -3 ExtendedCare, -5
        /// NotRepEventOutcome. The value -4 and any positive number throw CaseXmlException.
        /// </summary>
        public static OutcomeSurvivedToAdmission ToOutcomeSurvivedToAdmission(this int xmlSurvivedToAdmission)
        {
            switch (xmlSurvivedToAdmission)
            {
                case -2:
                    return OutcomeSurvivedToAdmission.Unspecified;
                case -1:
                    return OutcomeSurvivedToAdmission.No;
                case 0:
                    return OutcomeSurvivedToAdmission.Yes;
                case -3:
                    return OutcomeSurvivedToAdmission.ExtendedCare;
                case -5:
                    return OutcomeSurvivedToAdmission.NotRepEventOutcome;
                default:
                    throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture,
                        CultureInfoResources.InvalidXmlSurvivedToAdmission, xmlSurvivedToAdmission));
            }
        }

        /// <summary>
        /// Inverse of ToOutcomeSurvivedToAdmission with the same five pairs; for example,
        /// ExtendedCare gives -3.
        /// </summary>
        public static int ToXmlInt(this OutcomeSurvivedToAdmission survivedToAdmission)
        {
            switch (survivedToAdmission)
            {
                case OutcomeSurvivedToAdmission.Unspecified: return -2;
                case OutcomeSurvivedToAdmission.No: return -1;
                case OutcomeSurvivedToAdmission.Yes: return 0;
                case OutcomeSurvivedToAdmission.ExtendedCare: return -3;
                case OutcomeSurvivedToAdmission.NotRepEventOutcome: return -5;
                default:
                    throw new ArgumentOutOfRangeException("survivedToAdmission");
            }
        }

        /// <summary>
        /// Shares the -2, -1 and 0 codes with the admission mapping, but here -3 means
        /// FatalTraffic, and -4 and -5 are rejected.
        /// </summary>
        public static OutcomeSurvivedToDischarge ToOutcomeSurvivedToDischarge(this int xmlSurvivedToDischarge)
        {
            switch (xmlSurvivedToDischarge)
            {
                case -2:
                    return OutcomeSurvivedToDischarge.Unspecified;
                case -1:
                    return OutcomeSurvivedToDischarge.No;
                case 0:
                    return OutcomeSurvivedToDischarge.Yes;
                case -3:
                    return OutcomeSurvivedToDischarge.FatalTraffic;
                default:
                    throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture,
                        CultureInfoResources.InvalidXmlSurvivedToDischarge, xmlSurvivedToDischarge));
            }
        }

        /// <summary>
        /// Inverse of ToOutcomeSurvivedToDischarge; FatalTraffic is written as -3.
        /// </summary>
        public static int ToXmlInt(this OutcomeSurvivedToDischarge survivedToDischarge)
        {
            switch (survivedToDischarge)
            {
                case OutcomeSurvivedToDischarge.Unspecified: return -2;
                case OutcomeSurvivedToDischarge.No: return -1;
                case OutcomeSurvivedToDischarge.Yes: return 0;
                case OutcomeSurvivedToDischarge.FatalTraffic: return -3;
                default:
                    throw new ArgumentOutOfRangeException("survivedToDischarge");
            }
        }

        /// <summary>
        /// Here -4 maps to MD_CaseTransferred, a code no other outcome mapping here accepts, while
        /// -3 is rejected.
        /// </summary>
        public static OutcomeSurvivedToED ToOutcomeSurvivedToED(this int xmlSurvivedToED)
        {
            switch (xmlSurvivedToED)
            {
                case -2:
                    return OutcomeSurvivedToED.Unspecified;
                case -1:
                    return OutcomeSurvivedToED.No;
                case 0:
                    return OutcomeSurvivedToED.Yes;
                case -4:
                    return OutcomeSurvivedToED.MD_CaseTransferred;
                default:
                    throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, 
                        CultureInfoResources.InvalidXmlSurvivedToED, xmlSurvivedToED));
            }
        }

        /// <summary>
        /// Inverse of ToOutcomeSurvivedToED; MD_CaseTransferred is written as -4.
        /// </summary>
        public static int ToXmlInt(this OutcomeSurvivedToED survivedToED)
        {
            switch (survivedToED)
            {
                case OutcomeSurvivedToED.Unspecified: return -2;
                case OutcomeSurvivedToED.No: return -1;
                case OutcomeSurvivedToED.Yes: return 0;
                case OutcomeSurvivedToED.MD_CaseTransferred: return -4;
                default:
                    throw new ArgumentOutOfRangeException("survivedToED");
            }
        }

        /// <summary>
        /// Uses the same code set as the discharge mapping: -2, -1 and 0, with -3 meaning
        /// FatalTraffic.
        /// </summary>
        public static OutcomeSurvivedToOneYear ToOutcomeSurvivedToOneYear(this int xmlSurvivedToOneYear)
        {
            switch (xmlSurvivedToOneYear)
            {
                case -2:
                    return OutcomeSurvivedToOneYear.Unspecified;
                case -1:
                    return OutcomeSurvivedToOneYear.No;
                case 0:
                    return OutcomeSurvivedToOneYear.Yes;
                case -3:
                    return OutcomeSurvivedToOneYear.FatalTraffic;
                default:
                    throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, 
                        CultureInfoResources.InvalidXmlSurvivedToOneYear, xmlSurvivedToOneYear));
            }
        }

        /// <summary>
        /// Inverse of ToOutcomeSurvivedToOneYear; FatalTraffic is written as -3.
        /// </summary>
        public static int ToXmlInt(this OutcomeSurvivedToOneYear survivedToOneYear)
        {
            switch (survivedToOneYear)
            {
                case OutcomeSurvivedToOneYear.Unspecified: return -2;
                case OutcomeSurvivedToOneYear.No: return -1;
                case OutcomeSurvivedToOneYear.Yes: return 0;
                case OutcomeSurvivedToOneYear.FatalTraffic: return -3;
                default:
                    throw new ArgumentOutOfRangeException("survivedToOneYear");
            }
        }

        /// <summary>
        /// Only the values 1 to 5 are accepted, each mapping to the category with the same number;
        /// 0, 6 and negative values throw CaseXmlException.
        /// </summary>
        public static OutcomePerformanceCategory ToOutcomePerformanceCategory(this int xmlPerformanceCategory)
        {
            switch (xmlPerformanceCategory)
            {
                case 1:
                    return OutcomePerformanceCategory.Category1;
                case 2:
                    return OutcomePerformanceCategory.Category2;
                case 3:
                    return OutcomePerformanceCategory.Category3;
                case 4:
                    return OutcomePerformanceCategory.Category4;
                case 5:
                    return OutcomePerformanceCategory.Category5;
                default:
                    {
                        throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, 
                            CultureInfoResources.InvalidXmlOutcomePerformanceCategory, xmlPerformanceCategory));
                    }
            }
        }

        /// <summary>
        /// Inverse of ToOutcomePerformanceCategory; for example, Category3 gives 3, and an unnamed
        /// value throws ArgumentOutOfRangeException.
        /// </summary>
        public static int ToXmlInt(this OutcomePerformanceCategory performanceCategory)
        {
            switch (performanceCategory)
            {
                case OutcomePerformanceCategory.Category1: return 1;
                case OutcomePerformanceCategory.Category2: return 2;
                case OutcomePerformanceCategory.Category3: return 3;
                case OutcomePerformanceCategory.Category4: return 4;
                case OutcomePerformanceCategory.Category5: return 5;
                default:
                    {
                        throw new ArgumentOutOfRangeException("performanceCategory");
                    }
            }
        }
        #endregion
    }
}
