using System.Xml;

namespace ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers
{
	internal abstract class XmlNodeParser
	{
		protected abstract bool ParseElement(XmlReader xmlReader);

		protected virtual void ParseAttributes(XmlReader xmlReader)
		{
			// default - ignore this, may be needed by override
		}

		/// <summary>
		/// Attributes must be read first, while the reader still sits on the start tag.
		/// </summary>
		public void Parse(XmlReader xmlReader)
		{
			ParseAttributes(xmlReader);
			xmlReader.ParseSubelements(ParseElement);
		}
	}
}
