namespace ObroRo.TrueCPRStatistics.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class NonlocalizableStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal NonlocalizableStrings() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ObroRo.TrueCPRStatistics.Properties.NonlocalizableStrings", typeof(NonlocalizableStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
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
        ///   Looks up a localized string similar to {0:0.0} ({1:0.0} - {2:0.0}).
        /// </summary>
        internal static string Report_Value_DepthValues {
            get {
                return ResourceManager.GetString("Report_Value_DepthValues", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} / {1} ({2:0}%).
        /// </summary>
        internal static string Report_Value_PercentCalculation {
            get {
                return ResourceManager.GetString("Report_Value_PercentCalculation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} / {1} (--%).
        /// </summary>
        internal static string Report_Value_PercentCalculationNoData {
            get {
                return ResourceManager.GetString("Report_Value_PercentCalculationNoData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} ({1:0}%).
        /// </summary>
        internal static string Report_Value_ValueAndPercent {
            get {
                return ResourceManager.GetString("Report_Value_ValueAndPercent", resourceCulture);
            }
        }
    }
}
