namespace ObroRo.LpCr2.Communication.Resources {
    using System;
    
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс был автоматически создан при помощи StronglyTypedResourceBuilder
    // класс с помощью таких средств, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class NonlocalizableStrings_UploadErrorMessages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal NonlocalizableStrings_UploadErrorMessages() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObroRo.LpCr2.Communication.Resources.NonlocalizableStrings.UploadEr" +
                            "rorMessages", typeof(NonlocalizableStrings_UploadErrorMessages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Failed to locate service files on provided directory..
        /// </summary>
        internal static string ConverterSchemasPathNotFoundError {
            get {
                return ResourceManager.GetString("ConverterSchemasPathNotFoundError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Defibrillator device does not support uploading of data because the device data validator is unavailable..
        /// </summary>
        internal static string DataSchemaNotFoundError {
            get {
                return ResourceManager.GetString("DataSchemaNotFoundError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Issue with 'Content-Type' header field. This chunk was already uploaded. Please, check 'Content-Md5' or 'Content-Range' header field of HTTP.. Похожий текст:
        ///        This chunk was already.
        /// </summary>
        internal static string DuplicatedUploadChunkError {
            get {
                return ResourceManager.GetString("DuplicatedUploadChunkError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на An issue with 'Content-Type' header field. Upload job is inactive now. Start a new one to continue..
        /// </summary>
        internal static string JobInactiveError {
            get {
                return ResourceManager.GetString("JobInactiveError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на An issue with 'Content-Type' header field. Upload job is not available for uploading..
        /// </summary>
        internal static string JobNotAvailableForUploadingError {
            get {
                return ResourceManager.GetString("JobNotAvailableForUploadingError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на An issue with 'Content-Type' header field. Requested data type is not acceptable by the device.
        /// </summary>
        internal static string NotAcceptableDataTypeError {
            get {
                return ResourceManager.GetString("NotAcceptableDataTypeError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Error response from module: &quot;HttpModule&quot;, notification: &quot;SendResponse&quot;, error code: 0x32&quot;, HResult:-2147024846 Похожий текст:
        ///Error response from module: &quot;HttpModule&quot;, notification: &quot;S.
        /// </summary>
        internal static string TransmitPatientDataOptionNotSupportedError {
            get {
                return ResourceManager.GetString("TransmitPatientDataOptionNotSupportedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Failed to locate data on the storage. Try to reboot your device.Note this is the first error message. Reboot will fix the problem..
        /// </summary>
        internal static string UploadDataFileNotFoundError {
            get {
                return ResourceManager.GetString("UploadDataFileNotFoundError", resourceCulture);
            }
        }
    }
}
