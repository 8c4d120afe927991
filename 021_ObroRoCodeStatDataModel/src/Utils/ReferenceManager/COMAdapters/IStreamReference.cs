using System;
using System.IO;
using System.Runtime.InteropServices;


namespace ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters
{
    /// <summary>
    /// Publically exposed adapter for the value accessor containing a <see cref="System.IO.Stream"/>.
    /// </summary>
    [Guid("B99DACAA-BA8B-4560-B406-59214C8BD902")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IStreamReference : IDisposable
    {
        /// <summary>
        /// Same layout rule as the device-episode reference: member order defines vtable slots for
        /// COM clients, so append new members rather than reordering.
        /// </summary>
        Stream Value { get; }

        void MarkAsChanged();

        void MarkAsSaved();

        void SaveCopy(string newPath);

        void Close();

        void CreateValueForcibly();
    }
}
