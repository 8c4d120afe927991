using System;
using System.Xml.Linq;

namespace ObroRo.ZalleNo.CaseAccess.Abstract
{
    /// <summary>
    /// Base class for types that map to xml elements in the Case File XML format.
    /// </summary>
    internal abstract class XElementEntity : IXElementEntity
    {
        /// <summary>
        /// Name of the XML element represented by the specific instance of this class.
        /// </summary>
        public XName ElementName { get; private set; }

        /// <summary>
        /// <see cref="IXEntity.IsEmpty"/>
        /// </summary>
        public abstract bool IsEmpty { get; }

        /// <summary>
        /// <see cref="IXElementEntity.ToXmlElement"/>
        /// </summary>
        public abstract XElement ToXmlElement();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="elementName">Name of the XML element</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="elementName"/> is null.</exception>
        protected XElementEntity(XName elementName)
        {
            // Every subclass writes its element under ElementName, so a null name is rejected here
            // instead of failing later when the XML is built.
            if (elementName == null)
            {
                throw new ArgumentNullException("elementName");
            }

            ElementName = elementName;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="element"><see cref="XElement"/> specifying the xml element to create this instance for.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="element"/> is null.</exception>
        protected XElementEntity(XElement element)
        {
            if (element == null || element.Name == null)
            {
                throw new ArgumentNullException("element");
            }

            // The name is taken from the element that was read, so writing the entity back reuses
            // the tag it was read with.
            ElementName = element.Name;
        }
    }
}
