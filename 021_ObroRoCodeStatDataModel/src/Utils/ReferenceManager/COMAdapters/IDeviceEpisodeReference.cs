/*
 * COM-visible handle to a device episode. Callers flag it as changed or saved, save a copy
 * elsewhere, close it or force its value to be created, and dispose it when done.
 */
using System;
using System.Runtime.InteropServices;

using ObroRo.Interop.LifenetInterfaceDefs;


namespace ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters
{
    [Guid("BA7253D6-AB7E-4330-87AD-0492AA42BED4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IDeviceEpisodeReference : IDisposable
    {
        IDeviceEpisode Value { get; }

        void MarkAsChanged();

        void MarkAsSaved();

        void SaveCopy(string newPath);

        void Close();

        void CreateValueForcibly();
    }
}
