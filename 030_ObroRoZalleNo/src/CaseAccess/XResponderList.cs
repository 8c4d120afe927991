/*
 * Collects XResponder objects in a KeyedList keyed by each responder's Number, so the base class
 * indexes responders by their ResponderNumber using the selector passed to it.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CSS.ToolBox.Collections;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;

namespace ObroRo.ZalleNo.CaseAccess {
    internal class XResponderList : KeyedList<ResponderNumber, XResponder> {
        // ===========================================================================================================================
        #region Constructors

        public XResponderList() : base(x => x.Number) {
        }
        #endregion
    }
}
