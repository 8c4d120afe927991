/*
 * Stores one chest compression's device time, kind and measurements as a value type. Time and type
 * are readonly and set only by a constructor, while the measurement fields stay writable after
 * construction.
 */
namespace ObroRo.CodeStatDataModel.Entities.Structures
{
    using System;
    using global::ObroRo.CodeStatDataModel.Entities.Abstract;
    using global::ObroRo.CodeStatDataModel.Entities.Enumerations;

    public struct Compression
    {
        public readonly DateTime DeviceTime;

        public readonly CompressionType Type;
        public short Depth;
        public short Force;
        public short ChestHeightHMethod;
        public short ChestHeightXDimension;
        public bool GoodRecoil;
        
        public Compression(DateTime deviceTime, CompressionType type)
        {
            DeviceTime = deviceTime;
            Type = type;
            Depth = 0;
            Force = 0;
            ChestHeightHMethod = 0;
            ChestHeightXDimension = 0;
            // Measurements start at zero and recoil counts as good until a caller sets otherwise.
            GoodRecoil = true;
        }
        
        public Compression(ITrueCPRCompressionEntity trueCPRCompression)
        {
            DeviceTime = trueCPRCompression.DeviceTime;
            GoodRecoil = trueCPRCompression.GoodRecoil;
            Depth = trueCPRCompression.Depth;
            Force = trueCPRCompression.Force;
            ChestHeightHMethod = trueCPRCompression.ChestHeightHMethod;
            ChestHeightXDimension = trueCPRCompression.ChestHeightXDimension;
            // A compression built from a TrueCPR entity is always typed TrueCPRGenerated, whatever
            // the source holds.
            Type = CompressionType.TrueCPRGenerated;
        }
    }
}
