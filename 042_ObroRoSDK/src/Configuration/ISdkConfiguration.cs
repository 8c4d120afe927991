using System;
using System.Runtime.InteropServices;


namespace ObroRo.SDK.Configuration
{
    /// <summary>
    /// <para>Interface ISdkConfiguration is hosted by ActiveX control belonging to the External.NET control</para>
    /// <para>assembly. It is implemented by the CodeStatDataModel native assembly.</para>
    /// <seealso cref="ObroRo.SDK.Configuration.SdkConfiguration"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true), Guid("ED8026C7-A0F0-4D76-92A1-6270A58BDD4E")]
    public interface ISdkConfiguration
    {
        #region Properties

        /// <summary>
        /// :self-link:`Current SDK case identification configuration. <cscscssdkcaseidcongig>`
        /// </summary>
        ISdkCaseIdentificationConfiguration CaseIdentificationConfiguration { get; }

        /// <summary>
        /// :self-link:`Current SDK download wizard configuration <cscscsdownloadwizardconfig>`
        /// </summary>
        IDownloadWizardConfiguration DownloadWizardConfiguration { get; }

        /// <summary>
        /// :self-link:`Current SDK device communication configuration. <cscscsdevicecommconfig>`
        /// </summary>
        IDeviceCommunicationConfiguration DeviceCommunicationConfiguration { get; }

        /// <summary>
        /// :self-link:`Current SDK organization name. <cscssdkorganizationname>`
        /// </summary>
        string OrganizationName { get; set; }

        /// <summary>
        /// :self-link:`Serial number for the currently active copy of the software. <cscscsserialnumber>`
        /// </summary>
        string SerialNumber { get; set; }

       /// <summary>
        /// :self-link:`The Feature Key (License Key) for Code.Stat. <cscscsfeaturekey>`
        /// </summary>
        string FeatureKey { get; set; }

        /// <summary>
        /// :self-link:`Returns whether the FeatureKey is valid. <cscscsisfeaturekeyvalid>`
        /// </summary>
        bool IsFeatureKeyValid { get; }

        /// <summary>
        /// :self-link:`Indicates whether the running copy of CodeStat has expired. <cscssdkisexpired>`
        /// </summary>
        bool IsExpired { get; }
        #endregion

        #region Methods

        /// <summary>
        /// :self-link:`Returns whether the Feature Key is expirable and if so, what the expiration date is.
        /// <cscscsisfeaturekeyexpirable>`
        /// </summary>
        /// <param name="expirationDate"></param>
        /// <returns></returns>
        bool IsFeatureKeyExpirable(out DateTime expirationDate);
        #endregion

        #region Properties
        
        /// <summary>
        /// :self-link:`Current SDK source of data description. <cscscsdkdatasource>`
        /// </summary>
        string DataSourceDescription { get; set;}
        #endregion
    }
}
