/*
 * Represents one case comment element with an optional Text child and required TimeStamp and
 * UserID children, each handled by its own entity object. Both constructors demand the owning
 * XCase and keep it in ParentCase. The public properties read and write straight through to those
 * child entities, and ToXmlElement rebuilds the Comment element from them in the order Text,
 * TimeStamp, UserID.
 */
namespace ObroRo.ZalleNo.CaseAccess {
    using System;
    using System.Diagnostics;
    using System.Xml.Linq;
    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.ZalleNo.CaseAccess.Abstract;
    using ObroRo.ZalleNo.Exceptions;

    #region CaseComment Class

    [DebuggerDisplay("CaseComment")]
    internal class XCaseComment : XElementEntity {

        // ===========================================================================================================================
        #region Constants

        internal const string XmlElementName = "Comment";

        /// <summary>
        /// Child element names inside Comment; the reading constructor looks them up and
        /// ToXmlElement writes them under the same names.
        /// </summary>
        const string TextElement = "Text";
        const string TimeStampElement = "TimeStamp";
        const string UserIdElement = "UserID";

        #endregion
        // ===========================================================================================================================

        private readonly XStringElementEntity _text;
        private readonly XTimeStamp _timeStamp;
        private readonly XStringElementEntity _userId;

        #region Constructors

        public XCaseComment(XCase parentCase)
            : base(XmlElementName) {
            if (parentCase == null) throw new ArgumentNullException("parentCase");
            ParentCase = parentCase;

            _text = new XStringElementEntity(TextElement);
            _timeStamp = new XTimeStamp(TimeStampElement);
            _userId = new XStringElementEntity(UserIdElement);
        }

        public XCaseComment(XElement element, XCase parentCase)
            : base(element) {
            if (parentCase == null) throw new ArgumentNullException("parentCase");
            ParentCase = parentCase;

            // Text may be absent from the file, whereas TimeStamp and UserID are fetched with
            // GetRequiredElement, so the reader is stricter about those two than about the text.
            _text = XmlHelper.GetOptionalStringElement(element, TextElement);
            _timeStamp = new XTimeStamp(XmlHelper.GetRequiredElement(element, TimeStampElement));
            _userId = new XStringElementEntity(XmlHelper.GetRequiredElement(element, UserIdElement));
        }

        #endregion
        // ===========================================================================================================================

        #region Internal: CaseComment members

        internal XCase ParentCase { get; private set; }

        #endregion
        // ===========================================================================================================================

        #region Public: CaseComment members

        public string CommentText { get { return _text.Value;  } set { _text.Value = value; } }

        public DateTime DateTime { get { return _timeStamp.DateTime; } set { _timeStamp.DateTime = value; } }

        public string UserName { get { return _userId.Value; } set { _userId.Value = value; } }

        /// <summary>
        /// Counts as empty only when text, time stamp and user id are all empty; any one set field
        /// makes the comment non-empty.
        /// </summary>
        public override bool IsEmpty { get { return _text.IsEmpty && _timeStamp.IsEmpty && _userId.IsEmpty; } }

        public override XElement ToXmlElement() {
            XElement element = new XElement(XmlElementName);

            // Text is left out when empty, but TimeStamp and UserID are always added, even when
            // empty, which keeps the output readable by the constructor that requires them.
            if (!_text.IsEmpty) {
                element.Add(_text.ToXmlElement());
            }
            element.Add(_timeStamp.ToXmlElement());
            element.Add(_userId.ToXmlElement());

            return element;
        }

        #endregion
    }
}
#endregion
