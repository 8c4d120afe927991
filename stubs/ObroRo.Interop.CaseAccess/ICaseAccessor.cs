// Stand-in for ObroRo.Interop.CaseAccess (interop of the suite's licensed native case accessor): ICaseAccessor.
// The accessor is licensed: it is only created through the licensed-object launcher, which refuses.
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.CaseAccess
{
    public interface ICaseAccessor
    {
        /// <summary>Takes the case file to work on (its XML is expanded from its device episodes).</summary>
        void Load(ILNCaseFile caseFile);

        /// <summary>Writes the expanded case XML back into the case file.</summary>
        void Save();
    }
}
