namespace ObroRo.SDK.Configuration.ConfigurationProxy
{
    /// <summary>
    /// Interface ISettingsStorageManager is hosted by ActiveX control belonging to the External.NET control
    /// <para>assembly. It is implemented by the CodeStatDataModel native assembly.</para>
    /// <seealso cref="ObroRo.SDK.Configuration.CaseModel.ConfigurationProxy.SettingsStorageManager"/>
    /// </summary>
    internal interface ISettingsStorageManager
    {
        #region Methods
        /// <summary>
        /// This interface is internal and has no COM attributes, so outside programs and COM
        /// clients never reach it.
        /// </summary>
        void Save();

        void Reload();
        #endregion

        #region Properties
        
        bool IsDirty { get; }
        #endregion
    }
}
