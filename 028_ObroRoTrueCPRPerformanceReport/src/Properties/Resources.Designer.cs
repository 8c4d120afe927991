namespace ObroRo.TrueCPRPerformanceReport.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс был автоматически создан средством StronglyTypedResourceBuilder
    // класс через такое средство, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObroRo.TrueCPRPerformanceReport.Properties.Resources", typeof(Resources).Assembly);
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
        ///   Ищет локализованную строку, похожую на Compression depth.
        /// </summary>
        internal static string Report_Heading_CompressionDepth {
            get {
                return ResourceManager.GetString("Report_Heading_CompressionDepth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Compression rate.
        /// </summary>
        internal static string Report_Heading_CompressionRate {
            get {
                return ResourceManager.GetString("Report_Heading_CompressionRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Full chest recoil .
        /// </summary>
        internal static string Report_Heading_CompressionRecoil {
            get {
                return ResourceManager.GetString("Report_Heading_CompressionRecoil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Summary.
        /// </summary>
        internal static string Report_Heading_Summary {
            get {
                return ResourceManager.GetString("Report_Heading_Summary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Average.
        /// </summary>
        internal static string Report_Label_CompressionDepth {
            get {
                return ResourceManager.GetString("Report_Label_CompressionDepth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Average.
        /// </summary>
        internal static string Report_Label_CompressionRate {
            get {
                return ResourceManager.GetString("Report_Label_CompressionRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Compression to release ratio.
        /// </summary>
        internal static string Report_Label_CompressionRatio {
            get {
                return ResourceManager.GetString("Report_Label_CompressionRatio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на In target.
        /// </summary>
        internal static string Report_Label_DepthInTargetPercent {
            get {
                return ResourceManager.GetString("Report_Label_DepthInTargetPercent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Full recoil.
        /// </summary>
        internal static string Report_Label_FullRecoilPercent {
            get {
                return ResourceManager.GetString("Report_Label_FullRecoilPercent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Good compressions.
        /// </summary>
        internal static string Report_Label_GoodCompressions {
            get {
                return ResourceManager.GetString("Report_Label_GoodCompressions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Longest interval without 3 consecutive good compressions.
        /// </summary>
        internal static string Report_Label_LongestIntervalWOGoodCompressions {
            get {
                return ResourceManager.GetString("Report_Label_LongestIntervalWOGoodCompressions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Longest pause.
        /// </summary>
        internal static string Report_Label_LongestPause {
            get {
                return ResourceManager.GetString("Report_Label_LongestPause", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Number of pauses longer than 2 seconds.
        /// </summary>
        internal static string Report_Label_LongPausesNumber {
            get {
                return ResourceManager.GetString("Report_Label_LongPausesNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на In target.
        /// </summary>
        internal static string Report_Label_RateInTargetPercent {
            get {
                return ResourceManager.GetString("Report_Label_RateInTargetPercent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Too deep.
        /// </summary>
        internal static string Report_Label_TooDeep {
            get {
                return ResourceManager.GetString("Report_Label_TooDeep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Too fast.
        /// </summary>
        internal static string Report_Label_TooFast {
            get {
                return ResourceManager.GetString("Report_Label_TooFast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Too shallow.
        /// </summary>
        internal static string Report_Label_TooShallow {
            get {
                return ResourceManager.GetString("Report_Label_TooShallow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Too slow.
        /// </summary>
        internal static string Report_Label_TooSlow {
            get {
                return ResourceManager.GetString("Report_Label_TooSlow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Cm.
        /// </summary>
        internal static string Report_Units_Cm {
            get {
                return ResourceManager.GetString("Report_Units_Cm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Inches.
        /// </summary>
        internal static string Report_Units_Inches {
            get {
                return ResourceManager.GetString("Report_Units_Inches", resourceCulture);
            }
        }
    }
}
