/*
 * Models one event as an XML Event element with a Type attribute, a DeviceEvent yes/no attribute
 * and an optional EventNote child, and leaves the time stamp to subclasses. Either constructor
 * fills these fields, from a type or from a parsed element. ToXmlElement writes them back through
 * the subclass's TimeToXmlElement, and IsEmpty relies on IsTimeEmpty, so a subclass must be able
 * to answer both once it is constructed.
 */
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using static ObroRo.CodeStatDataModel.Entities.Templates.EntityTemplates;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
   internal abstract class XEvent : XElementEntity
   {
      /// <summary>
      /// Single event item element
      /// </summary>
      internal const string XmlElementName = "Event";

      /// <summary>
      /// Event type attribute
      /// </summary>
      internal const string TypeAttribute = "Type";

      /// <summary>
      /// DeviceEvent attribute
      /// </summary>
      private const string IsDeviceEventAttribute = "DeviceEvent";

      /// <summary>
      /// Event note element
      /// </summary>
      private const string NoteElement = "EventNote";

      /// <summary>
      /// Time stamp element
      /// </summary>
      protected const string TimeStampElement = "TimeStamp";

      private readonly XEventType _type;
      private readonly XYesNo _isDeviceEvent;
      private readonly XStringElementEntity _note;

      protected XEvent(EventType type)
         : base(XmlElementName)
      {
         Id = EntityId.GenerateNew();
         _type = new XEventType(TypeAttribute, type);
         _isDeviceEvent = new XYesNo(IsDeviceEventAttribute, false);
         _note = new XStringElementEntity(NoteElement);
      }

      protected XEvent(XElement element)
         : base(element)
      {
         // The Id is never read from the element, so each load gets a fresh one and identity does
         // not survive a save and reload.
         Id = EntityId.GenerateNew();
         _type = new XEventType(XmlHelper.GetRequiredAttribute(element, TypeAttribute));

         XAttribute isDeviceEventAttr = element.Attribute(IsDeviceEventAttribute);
         // A missing DeviceEvent attribute is treated as No rather than as an error, unlike the
         // required Type attribute.
         _isDeviceEvent = (null == isDeviceEventAttr) ? new XYesNo(IsDeviceEventAttribute, false) : new XYesNo(isDeviceEventAttr);

         _note = XmlHelper.GetOptionalStringElement(element, NoteElement);
      }

      public ReferencingEntityId Id { get; internal set; }

      public EventType Type { get { return _type.Value; } }

      /// <summary>
      /// IsDeviceEvent attribute
      /// </summary>
      public bool IsDeviceEvent
      {
         // An unset yes/no value reads as false.
         get { return _isDeviceEvent.Value ?? false; }
         set { _isDeviceEvent.Value = value; }
      }

      /// <summary>
      /// Event note element
      /// </summary>
      public string Note
      {
         get { return _note.Value; }
         set { _note.Value = value; }
      }

      public override bool IsEmpty
      {
         get
         {
            // All three parts must be empty for the event to count as empty; the DeviceEvent flag
            // is not checked.
            return _type.IsEmpty && _note.IsEmpty && IsTimeEmpty();
         }
      }

      public override XElement ToXmlElement()
      {
         // A new element is built instead of reusing the one passed to the constructor, so any
         // content not held in these fields is not written back.
         var evtElem = new XElement(ElementName);

         XmlHelper.AddOptionalElement(evtElem, _note);
         evtElem.Add(TimeToXmlElement());

         evtElem.Add(_type.ToXmlAttribute());
         evtElem.Add(_isDeviceEvent.ToXmlAttribute());

         return evtElem;
      }

      protected abstract bool IsTimeEmpty();
      protected abstract XElement TimeToXmlElement();
   }
}
