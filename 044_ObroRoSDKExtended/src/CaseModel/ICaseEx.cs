namespace ObroRo.SDK.Extended.CaseModel
{
    using ObroRo.SDK.CaseModel;

    /// <summary>
    /// This interface is used to extend the case with additional authoring methods.
    /// </summary>
    public interface ICaseEx : ICase
    {
        /// <summary>
        /// Gets the attachments attached to the case.
        /// </summary>
        /// <value>
        /// The attachments.
        /// </value>
        ICaseAttachmentListEx Attachments { get; }
    }
}
