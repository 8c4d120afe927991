/*
 * SDK contract for one case attachment: editable metadata, plus reading and writing of the
 * attached data through streams or a file.
 */
namespace ObroRo.SDK.Extended.CaseModel {
    #region

    using System;
    using System.IO;

    using ObroRo.SDK.CaseModel;

    #endregion

    public interface ICaseAttachmentEx : ISdkEntity {

        string Note { get; set; }

        string DisplayedFileName { get; set; }

        long FileSize { get; set; }

        DateTime FileModificationTime { get; set; }

        /// <summary>
        /// Returns the count from copying the stored data into targetStream.
        /// </summary>
        int GetAttachment(Stream targetStream);

        void SetAttachment(Stream attachmentStream);

        void SetAttachmentFromFile(string fileName, bool updateFileInfo);
    }
}
