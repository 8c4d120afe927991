/*
 * Each call returns a new FilterManager, and each one has its own cached filter list.
 */
using ECGFilterManager.Manager;
using ECGFilterManager.Interfaces;

namespace ECGFilterManager
{
    public class EcgFilterManagerFactory
    {
        public static IEcgFilterManager Create()
        {
            return new FilterManager();
        }
    }
}
