/*
 * Extension methods that fetch a named attribute or direct child element and throw
 * ConverterException naming the missing item, so parsing code can read required data without null
 * checks.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using ObroRo.ConverterBase;
using ObroRo.LifeNetWaveformXmlToDevObj.Resources;

namespace ObroRo.LifeNetWaveformXmlToDevObj.Xml
{
    static class XmlHelper
    {
        public static XAttribute GetRequiredAttribute(this XElement element, XName atttributeName)
        {
            // Reads only this element's own attributes.
            XAttribute attr = element.Attribute(atttributeName);
            if (attr == null)
            {
                throw new ConverterException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.RequiredAttributeMissing, atttributeName, element.Name));
            }

            return attr;
        }

        public static XElement GetRequiredElement(this XContainer parent, XName elementName)
        {
            // Element returns the first direct child with that name, so deeper matches are ignored
            // and, when there are duplicates, later ones are too.
            XElement element = parent.Element(elementName);
            if (element == null)
            {
                throw new ConverterException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.RequiredElementMissing, elementName));
            }

            return element;
        }
    }
}
