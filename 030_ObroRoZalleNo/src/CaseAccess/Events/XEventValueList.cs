using System;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Entities.Templates.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.CSS.ToolBox.Collections;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
    /// <summary>
    ///     A class implementing a list of XEventValue objects using EventValue values as keys.
    /// </summary>
    /// <remarks>
    ///         <replacement>
    ///                 <block name="XMLSchemaInfo">
    /// <dt>Schema</dt>
    /// <dd>
    ///     <node path="/x:EventValue" />
    /// </dd>
    ///                 </block>
    ///         </replacement>
    /// </remarks>
    internal class XEventValueList : KeyedList<EventValue, XEventValue>
    {
        readonly XCaseEvent _parentEvent;

        /// <summary>
        ///     Creates an event value list.
        /// </summary>
        /// <param name="caseEvent">
        ///     Event owning this list.
        /// </param>
        public XEventValueList(XCaseEvent caseEvent) : base(x => x.Type)
        {
            if (caseEvent == null)
            {
                throw new ArgumentNullException("caseEvent");
            }

            _parentEvent = caseEvent;
        }

        /// <summary>
        ///     Creates a new XEventValue object of specified type and adds it to the list.
        /// </summary>
        /// <param name="type">
        ///     Type of event value to create.
        /// </param>
        public XEventValue CreateNew(EventValue type)
        {
            // An existing entry is returned unchanged rather than reset or duplicated, so repeated
            // calls yield the same instance.
            if (ContainsKey(type))
            {
                return this[type];
            }

            // The constructor throws CaseXmlException when the parent event's template does not
            // allow this type; nothing is added in that case.
            XEventValue caseValue = new XEventValue(type, _parentEvent);
            Add(caseValue);
            return caseValue;
        }
    }
}
