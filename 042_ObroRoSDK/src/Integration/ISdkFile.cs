using System;
using System.Runtime.InteropServices;
using System.IO;

namespace ObroRo.SDK.Integration
{
    /// <summary>
    /// <para>Interface ISdkFile is hosted by ActiveX control belonging to the External.NET control</para>
    /// assembly. It is implemented by the SdkIntegration native assembly.
    /// <seealso cref="ObroRo.SDK.Integration.SdkFile"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [ComVisible(true), Guid("FA182A25-67F5-4E6D-AB57-970A9AAA3460"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISdkFile
    {
        #region Methods

        /// <summary>
        /// :self-link:`Opens a editable case accessor for the file. <cscsfeditandmove>`
        /// </summary>
        /// <returns></returns>
        ICaseAccessor EditAndMove();

        /// <summary>
        /// :self-link:`Opens a editable case accessor for the file. <cscsfeditandmovetopath>`
        /// </summary>
        /// <param name="targetPath"></param>
        /// <returns></returns>
        ICaseAccessor EditAndMove( string targetPath  );

        /// <summary>
        /// :self-link:`Cancels the editing of the file. <cscsfmove>`
        /// </summary>
        void Move();

        /// <summary>
        /// :self-link:`Cancels the editing of the file. <cscsfmovetopath>`
        /// </summary>
        void Move(string targetPath);

        /// <summary>
        /// :self-link:`Waits until the file has been uploaded. <cscsfwaitforuploadcomplete>`
        /// </summary>
        /// <returns></returns>
        [ComVisible(false)]
        bool WaitForUploadComplete();

        /// <summary>
        /// :self-link:`Waits until the file has been uploaded. <cscsfwaitforuploadcomplete2>`
        /// </summary>
        /// <param name="timeout"></param>
        /// <returns></returns>
        bool WaitForUploadComplete(TimeSpan timeout);
        #endregion

        #region Properties

        /// <summary>
        /// :self-link:`Indicates whether the file still exists. <cscsfexists>`
        /// </summary>
        bool Exists { get; }

        /// <summary>
        /// :self-link:`Returns the FileInfo structure for the file. <cscsffileinfo>`
        /// </summary>
        FileInfo FileInfo { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Deletes the file.
        /// </summary>
        void Delete();
        #endregion
   }
}
