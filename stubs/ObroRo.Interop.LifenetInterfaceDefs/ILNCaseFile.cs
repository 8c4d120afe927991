// Stands in for the interface ILNCaseFile of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface ILNCaseFile
    {
        IDeviceEpisodes DeviceEpisodes { get; }
        ILNCaseFileAttachments Attachments { get; }
        ILNCaseFileXml XML { get; }
        string FileName { get; }
        void Load(string fileName, bool loadXml);
        void Clear();
        void Save();
        void SaveAs(string fileName, bool overwrite);
        void SaveCopyAs(string fileName, bool failIfExists);
    }
}
