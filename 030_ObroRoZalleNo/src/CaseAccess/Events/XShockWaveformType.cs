namespace ObroRo.ZalleNo.CaseAccess.Events {
    using System.Diagnostics;
    using System.Xml.Linq;
    using ObroRo.CodeStatDataModel.Entities.Enumerations;
    using ObroRo.ZalleNo.CaseAccess.Abstract;

    // ######################################################## XShockWaveformType ####################################################

    /// <summary>
    /// Handles reading/writing values of type <see cref="ShockWaveformType"/> to/from an XML element.
    /// </summary>
    /// <remarks>As this type does not support the Empty concept we have two options: <br/>1) Constructor takes 'null' or 'Unknown'.<br/>
    /// 2) Default, uninitialized case must be defined.<br/>We've chosen 1 because the XElements usage dictates so.</remarks>
    [DebuggerDisplay("XShockWaveformType: AttributeName+{AttributeName}, Value+{WaveformType}")]
    internal class XShockWaveformType : XAttributeEntity {
        // ===========================================================================================================================

        #region Constructors

        public XShockWaveformType(XName attributeName, ShockWaveformType waveformType = ShockWaveformType.BiphasicTruncatedExponential)
            : base(attributeName) {
            // Defaults to BiphasicTruncatedExponential, so a new instance is not empty. Only Unknown, whether passed
            // explicitly or read from the file, is empty.
            WaveformType = waveformType;
        }

        /// <summary>
        /// Constructs an instance from an XML attribute.
        /// </summary>
        /// <exception cref="CaseXmlException">If an unknown event type string is encountered.</exception>
        public XShockWaveformType(XAttribute attribute)
            : base(attribute) {
            // The text-to-enum mapping lives in XmlHelper. ToXmlAttribute uses the reverse
            // mapping, and the two must stay in step for files to be reread.
            WaveformType = XmlHelper.ToDataModelShockWaveformType(attribute.Value);
        }

        #endregion

        // ===========================================================================================================================

        #region Public: XShockWaveformType members

        /// <summary>
        /// Note, never null.
        /// </summary>
        public ShockWaveformType WaveformType { get; set; }

        public override bool IsEmpty {
            // Unknown stands in for empty because the enum has no separate empty value.
            get { return (WaveformType == ShockWaveformType.Unknown); }
        }

        public override XAttribute ToXmlAttribute() {
            // Writes Unknown too if asked, so callers check IsEmpty first.
            return new XAttribute(AttributeName, XmlHelper.ToXmlString(WaveformType));
        }

        #endregion
    }
}
