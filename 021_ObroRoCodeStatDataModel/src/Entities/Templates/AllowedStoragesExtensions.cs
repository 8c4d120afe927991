/*
 * Decides whether an AllowedStorages setting permits a given case storage type.
 */
#region Namespace Inclusions

using ObroRo.Interop.LifenetInterfaceDefs;

#endregion

namespace ObroRo.CodeStatDataModel.Entities.Templates
{
    public static class AllowedStoragesExtensions
    {
        public static bool IsAllowed(this AllowedStorages allowedStorages, CaseStorageType storageType)
        {
            // Any permits every storage type; for example, HospitalOnly with CaseStorageType.EMS
            // returns false, while EMSOnly with EMS returns true.
            switch (allowedStorages)
            {
                case AllowedStorages.Any:
                    return true;

                case AllowedStorages.HospitalOnly:
                    return storageType == CaseStorageType.Hospital;

                case AllowedStorages.EMSOnly:
                    return storageType == CaseStorageType.EMS;

                default:
                    // Thrown for setting values that match none of the three cases, whatever
                    // storage type is passed.
                    throw new System.ArgumentOutOfRangeException("allowedStorages");
            }
        }
    }
}
