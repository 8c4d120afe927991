namespace ObroRo.SDK.Configuration
{
    /// <summary>
    /// <para>Interface ICodeStatConfiguration is hosted by ActiveX control belonging to the External.NET control</para>
    /// <para>assembly. It is implemented by the CodeStatDataModel native assembly.</para>
    /// <seealso cref="ObroRo.SDK.Configuration.CodeStatConfiguration"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    public interface ICodeStatConfiguration
    {
        #region Properties

        /// <summary>
        /// :self-link:`Case identification configuration. <cscsccaseidentificationconfiguration>`
        /// </summary>
        ICaseIdentificationConfiguration CaseIdentificationConfiguration { get;}
        
        /// <summary>
        /// :self-link:`true if case files downloaded from external software should be imported, false if imported
        /// manually only. <cscscsdkintegrationenabled>`
        /// </summary>
        bool SdkIntegrationEnabled { get; set;}
        
        /// <summary>
        /// :self-link:`true if the imported data should stay as a backup on the disk, false if the original data
        /// should be deleted after successfull import. <cscscsavecopiesofimporteddata>`
        /// </summary>
        bool SaveCopiesOfImportedData { get; set;}
        
        /// <summary>
        /// :self-link:`Path to the backup imported data location. <cscscsavecopiesofimporteddatapath>`
        /// </summary>
        string CopiesOfImportedDataPath { get; set;}
        
        /// <summary>
        /// :self-link:`Default folder for import. <cscscdatabaseimportfolder>`
        /// </summary>
        string DatabaseImportFolder { get; set;}
        
        /// <summary>
        /// :self-link:`Folder used for files sent by the external data producers. <cscscsdkintegrationfolder>`
        /// </summary>
        string SdkIntegrationFolder { get; set;}
        #endregion
    }
}
