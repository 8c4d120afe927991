/*
 * COM-visible factory for case accessors: OpenCase builds a new CaseAccessor on each call from the
 * given path and read-only flag and returns it as ICaseAccessor.
 */
using System.Runtime.InteropServices;

namespace ObroRo.SDK
{
    /// <summary>
    /// FactoryClass
    /// </summary>
    [Guid("B9C889ED-00FD-48CF-ADC8-2B2F42646CA2")]
    [ProgId("SDK10.CaseAccessorFactory")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ICaseAccessorFactory))]
    [ComVisible(true)]
    public class CaseAccessorFactory : SdkObject, ICaseAccessorFactory 
    {
        public ICaseAccessor OpenCase(string filePath, bool openReadOnly) 
        {
            return new CaseAccessor(filePath, openReadOnly);
        }
    }
}
