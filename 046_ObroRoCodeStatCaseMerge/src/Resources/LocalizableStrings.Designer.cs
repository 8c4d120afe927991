namespace ObroRo.CodeStat.CaseMerge.Resources
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LocalizableStrings
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizableStrings()
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("ObroRo.CodeStat.CaseMerge.Resources.LocalizableStrings", typeof(LocalizableStrings).Assembly);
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

        internal static string CaseMergeTooManyRespondersErrorFormatString
        {
            get
            {
                return ResourceManager.GetString("CaseMergeTooManyRespondersErrorFormatString", resourceCulture);
            }
        }

        internal static string CaseNotesMergeCommentFormatString
        {
            get
            {
                return ResourceManager.GetString("CaseNotesMergeCommentFormatString", resourceCulture);
            }
        }

        internal static string CasesShouldBeOfTheSameType
        {
            get
            {
                return ResourceManager.GetString("CasesShouldBeOfTheSameType", resourceCulture);
            }
        }

        internal static string CasesShouldHaveCompatibleCustomFields
        {
            get
            {
                return ResourceManager.GetString("CasesShouldHaveCompatibleCustomFields", resourceCulture);
            }
        }

        internal static string CategoryCardiac
        {
            get
            {
                return ResourceManager.GetString("CategoryCardiac", resourceCulture);
            }
        }

        internal static string CategoryCase
        {
            get
            {
                return ResourceManager.GetString("CategoryCase", resourceCulture);
            }
        }

        internal static string CategoryDPRFormatString
        {
            get
            {
                return ResourceManager.GetString("CategoryDPRFormatString", resourceCulture);
            }
        }

        internal static string CategoryEvents
        {
            get
            {
                return ResourceManager.GetString("CategoryEvents", resourceCulture);
            }
        }

        internal static string CategoryOutcome
        {
            get
            {
                return ResourceManager.GetString("CategoryOutcome", resourceCulture);
            }
        }

        internal static string CategoryPatient
        {
            get
            {
                return ResourceManager.GetString("CategoryPatient", resourceCulture);
            }
        }

        internal static string CategoryProviders
        {
            get
            {
                return ResourceManager.GetString("CategoryProviders", resourceCulture);
            }
        }

        internal static string CategoryReportFormatString
        {
            get
            {
                return ResourceManager.GetString("CategoryReportFormatString", resourceCulture);
            }
        }

        internal static string CategoryResponse
        {
            get
            {
                return ResourceManager.GetString("CategoryResponse", resourceCulture);
            }
        }

        internal static string FieldLabelAndValueFormatString
        {
            get
            {
                return ResourceManager.GetString("FieldLabelAndValueFormatString", resourceCulture);
            }
        }

        internal static string FieldLabelAssociatedDevice
        {
            get
            {
                return ResourceManager.GetString("FieldLabelAssociatedDevice", resourceCulture);
            }
        }

        internal static string FieldLabelCPRAnnotations
        {
            get
            {
                return ResourceManager.GetString("FieldLabelCPRAnnotations", resourceCulture);
            }
        }

        internal static string FieldLabelDisposition
        {
            get
            {
                return ResourceManager.GetString("FieldLabelDisposition", resourceCulture);
            }
        }

        internal static string FieldLabelEvent
        {
            get
            {
                return ResourceManager.GetString("FieldLabelEvent", resourceCulture);
            }
        }

        internal static string FieldLabelLocationInfo
        {
            get
            {
                return ResourceManager.GetString("FieldLabelLocationInfo", resourceCulture);
            }
        }

        internal static string FieldLabelOutcomeSurvivalStatus
        {
            get
            {
                return ResourceManager.GetString("FieldLabelOutcomeSurvivalStatus", resourceCulture);
            }
        }

        internal static string FieldLabelPatientAge
        {
            get
            {
                return ResourceManager.GetString("FieldLabelPatientAge", resourceCulture);
            }
        }

        internal static string FieldLabelPatientBirthDate
        {
            get
            {
                return ResourceManager.GetString("FieldLabelPatientBirthDate", resourceCulture);
            }
        }

        internal static string FieldLabelPatientBirthDateOrAge
        {
            get
            {
                return ResourceManager.GetString("FieldLabelPatientBirthDateOrAge", resourceCulture);
            }
        }

        internal static string FieldLabelResponder
        {
            get
            {
                return ResourceManager.GetString("FieldLabelResponder", resourceCulture);
            }
        }

        internal static string NonDisplayableValue
        {
            get
            {
                return ResourceManager.GetString("NonDisplayableValue", resourceCulture);
            }
        }
    }
}
