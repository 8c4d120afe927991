namespace ObroRo.CodeStat.CaseMerge.Resources
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class NonLocalizableStrings
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal NonLocalizableStrings()
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("ObroRo.CodeStat.CaseMerge.Resources.NonLocalizableStrings", typeof(NonLocalizableStrings).Assembly);
                    resourceMan = temp;
                }

                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }

            set
            {
                resourceCulture = value;
            }
        }

        internal static string CasesHaveBeenAlreadyMerged
        {
            get
            {
                return ResourceManager.GetString("CasesHaveBeenAlreadyMerged", resourceCulture);
            }
        }

        internal static string DuplicatedDPRIDError
        {
            get
            {
                return ResourceManager.GetString("DuplicatedDPRIDError", resourceCulture);
            }
        }

        internal static string DuplicatedResponseVehicleError
        {
            get
            {
                return ResourceManager.GetString("DuplicatedResponseVehicleError", resourceCulture);
            }
        }

        internal static string FieldDiscrepancyIsNotResolved
        {
            get
            {
                return ResourceManager.GetString("FieldDiscrepancyIsNotResolved", resourceCulture);
            }
        }

        internal static string PropertyHasNoAssociatedLabelFormatString
        {
            get
            {
                return ResourceManager.GetString("PropertyHasNoAssociatedLabelFormatString", resourceCulture);
            }
        }

        internal static string SomeOfDiscrepantFieldsAreNotResolved
        {
            get
            {
                return ResourceManager.GetString("SomeOfDiscrepantFieldsAreNotResolved", resourceCulture);
            }
        }
    }
}
