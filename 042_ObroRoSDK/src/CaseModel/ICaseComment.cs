using System;
using System.Runtime.InteropServices;

namespace ObroRo.SDK.CaseModel
{
    /// <summary>
    /// Provides the caller with access to a comment on the parent case.
    /// Comments are typically written by the user of the device and are used
    /// to describe observations or actions taken that are not captured directly from the device and/or patient.
    /// The information in comments is primarily intended for human review, and is typically not suitable for structured analysis.
    /// Comments may capture information such as user-observed signs and symptoms, specific actions taken, etc.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("A551DA67-F63B-47E9-899C-CBAB01C9CB4E")]
    public interface ICaseComment : ISdkEntity
    {
        /// <summary>
        /// Gets / sets the time the comment was recorded.
        /// </summary>
        DateTime DateTime { get; set; }

        /// <summary>
        /// Gets / sets the user name associated with the comment.
        /// </summary>
        string UserName { get; set; }

        /// <summary>
        /// Gets / sets the text of the comment.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>The string representation of the current object.</returns>
        string ToString();
    }
}
