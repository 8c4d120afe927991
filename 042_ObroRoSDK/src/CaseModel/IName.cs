using System.Runtime.InteropServices;

namespace ObroRo.SDK.CaseModel
{
    /// <summary>
    /// <para>Interface IName is hosted by ActiveX control belonging to the External.NET control assembly.</para>It
    /// is implemented by the CodeStatDataModel native assembly.
    /// <seealso cref="ObroRo.SDK.CaseModel.Name"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true), Guid("D2822844-449F-4622-B83C-7B555240DAB2")]
    public interface IName : ISdkEntity
    {
        #region Properties

        /// <summary>
        /// :self-link:`First name. <cscoperson.FirstName>`
        /// </summary>
        string First { get; set;}

        /// <summary>
        /// :self-link:`Last name. <cscoperson.LastName>`
        /// </summary>
        string Last { get; set;}      

        /// <summary>
        /// :self-link:`Middle initial. <cscoperson.MiddleInitial>`
        /// </summary>
        string Middle { get; set;}
        #endregion
    }
}
