/*
 * Two small read-only holders for event XML templates: one pairs a type name with an XML category,
 * the other carries only a vital's type name. Both set their values once in the constructor, and
 * the private setters keep code outside the class from changing them.
 */
using ObroRo.ZalleNo.CaseAccess.Abstract;
using System.Diagnostics.CodeAnalysis;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
	internal class EventXmlTemplate : IEventXmlTemplate
	{
		public EventXmlTemplate( string typeName, EventXmlCategory category )
		{
			TypeName = typeName;
			Category = category;
		}

		public string TypeName { get; private set; }
		public EventXmlCategory Category { get; private set; }
	}

	internal class VitalXmlTemplate : IEventVitalXmlTemplate
	{
		public VitalXmlTemplate( string typeName )
		{
			TypeName = typeName;
		}

		public string TypeName { get; private set; }
	}
}
