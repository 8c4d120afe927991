/*
 * Holds a permanent identifier stored as Base64 text in an XML element. Null values are replaced
 * by PermanentId.Empty, so _value itself is never null when IsEmpty or ToXmlElement reads it.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.ZalleNo.CaseAccess
{
	internal class XPermanentIdElementEntity : XElementEntity
	{
		#region Data Members

		private IPermanentId _value;

		#endregion

		#region Constructors

		public XPermanentIdElementEntity(XName elementName, IPermanentId value)
			: base(elementName)
		{
			_value = value ?? PermanentId.Empty;
		}

		public XPermanentIdElementEntity(XName elementName)
			: this(elementName, null)
		{
		}

		public XPermanentIdElementEntity(XElement element)
			: base(element)
		{
			// Convert.FromBase64String throws FormatException for text that is not valid Base64;
			// the decoded bytes are not checked further here.
			var bytes = Convert.FromBase64String(element.Value);
			_value = new PermanentId(bytes);
		}

		#endregion

		#region Properties

		public IPermanentId Value
		{
			get { return _value; }
			set { _value = value ?? PermanentId.Empty; }
		}

		public override bool IsEmpty
		{
			get { return _value.IsEmpty; }
		}

		#endregion

		#region Operations

		public override XElement ToXmlElement()
		{
			// Writes the identifier's bytes back as Base64, the same form the reading constructor
			// decodes.
			var str = Convert.ToBase64String(_value.Bytes.ToArray());
			return new XElement(ElementName, str);
		}

		#endregion
	}
}
