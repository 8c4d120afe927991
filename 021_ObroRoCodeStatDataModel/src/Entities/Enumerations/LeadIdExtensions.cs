/*
 * Classifies leads in two steps. ToLeadType collapses the many LeadId values into a smaller set of
 * Lead_Type categories, and the Is...Lead predicates then test one category.
 * StaticMethodsCOMAdapter exposes ToLeadType to COM callers. For example,
 * LeadId.PaddlesHard.ToLeadType().IsECGLead() yields true.
 */
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    /// <summary>
    /// Provides special conversion functions for the <see cref="Lead_Type"/> data type.
    /// </summary>
    public static class LeadIdExtensions
    {
        /// <summary>
        /// Converts the <see cref="LeadId"/> to <see cref="Lead_Type"/> data type.
        /// </summary>
        /// <param name="leadId">Lead Id.</param>
        /// <returns>Converted value.</returns>
        public static Lead_Type ToLeadType(this LeadId leadId)
        {
            // Groups are formed by case labels that fall through. A LeadId value with no label
            // lands in LEADTYPE_UNKNOWN instead of failing.
            switch (leadId)
            {
                case LeadId.I:
                case LeadId.II:
                case LeadId.III:
                case LeadId.AVR:
                case LeadId.AVL:
                case LeadId.AVF:
                case LeadId.V1:
                case LeadId.V2:
                case LeadId.V3:
                case LeadId.V4:
                case LeadId.V5:
                case LeadId.V6:
                case LeadId.V7:
                case LeadId.MinusAVR:
                case LeadId.V8:
                case LeadId.V9:
                case LeadId.V8R:
                case LeadId.V9R:
                // PatientCommonModeVoltage and C share the ECG category with the limb and
                // precordial leads, so they also pass IsECGLead.
                case LeadId.PatientCommonModeVoltage:
                case LeadId.C:
                    return Lead_Type.LEADTYPE_ECG;
                case LeadId.PaddlesGeneric:
                case LeadId.PaddlesRosetta:
                case LeadId.PaddlesSterilizable:
                case LeadId.PaddlesTestLoad:
                case LeadId.PaddlesInternal:
                case LeadId.PaddlesQuickCombo:
                case LeadId.PaddlesHard:
                    return Lead_Type.LEADTYPE_PADDLES;
                // Both impedance components and the combined impedance map to one category, so
                // IsImpedanceLead cannot tell them apart.
                case LeadId.ImpedanceResistiveComponent:
                case LeadId.ImpedanceReactiveComponent:
                case LeadId.Impedance:
                    return Lead_Type.LEADTYPE_IMPEDANCE; 
                case LeadId.CO2: 
                    return Lead_Type.LEADTYPE_CO2;
                // Unipolar and bipolar oximetry get separate categories here, and IsSpO2Lead
                // accepts either one.
                case LeadId.SpO2Unipolar:
                    return Lead_Type.LEADTYPE_OXIMETRY_UNIPOLAR; 
                case LeadId.SpO2Bipolar:
                    return Lead_Type.LEADTYPE_OXIMETRY_BIPOLAR; 
                case LeadId.NIBP:      
                    return Lead_Type.LEADTYPE_NIBP;             
                // All seven invasive pressure channels share LEADTYPE_IP, so the specific site is
                // lost after conversion.
                case LeadId.InvasivePressureLAP:
                case LeadId.InvasivePressureICP:
                case LeadId.InvasivePressureCVP:
                case LeadId.InvasivePressurePA:
                case LeadId.InvasivePressureArt:
                case LeadId.InvasivePressureIP2:
                case LeadId.InvasivePressureIP1:
                    return Lead_Type.LEADTYPE_IP;
                // Each of the four TrueCPR channels gets its own category. Of these, only depth
                // has a predicate in this class.
                case LeadId.TrueCPRCompressionDepth:
                    return Lead_Type.LEADTYPE_DEPTH;
                case LeadId.TrueCPRCompressionForce:
                    return Lead_Type.LEADTYPE_FORCE;
                case LeadId.TrueCPRXChestHeight:
                    return Lead_Type.LEADTYPE_XCOMPRESSION;
                case LeadId.TrueCPRHomeChestHeight:
                    return Lead_Type.LEADTYPE_HOMELINE;
                // Unlisted values end up here, and LEADTYPE_UNKNOWN fails every predicate below.
                default:
                    return Lead_Type.LEADTYPE_UNKNOWN;
            }
        }

        /// <summary>
        /// Paddles count as ECG leads, so every paddle LeadId also passes this check.
        /// </summary>
        public static bool IsECGLead(this Lead_Type lead)
        {
            switch (lead)
            {
                case Lead_Type.LEADTYPE_ECG:
                case Lead_Type.LEADTYPE_PADDLES:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsImpedanceLead(this Lead_Type lead)
        {
            switch (lead)
            {
                case Lead_Type.LEADTYPE_IMPEDANCE:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsCO2Lead(this Lead_Type lead)
        {
            switch (lead)
            {
                case Lead_Type.LEADTYPE_CO2:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsIPLead(this Lead_Type lead)
        {
            switch (lead)
            {
                case Lead_Type.LEADTYPE_IP:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsNIBPLead(this Lead_Type lead)
        {
            switch (lead)
            {
                case Lead_Type.LEADTYPE_NIBP:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsSpO2Lead(this Lead_Type lead)
        {
            switch (lead)
            {
                case Lead_Type.LEADTYPE_OXIMETRY_UNIPOLAR:
                case Lead_Type.LEADTYPE_OXIMETRY_BIPOLAR:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Tests the depth category only. Force, chest height and home chest height channels return
        /// false.
        /// </summary>
        public static bool IsDeptLead(this Lead_Type lead)
        {
            switch (lead)
            {
                case Lead_Type.LEADTYPE_DEPTH:
                    return true;
                default:
                    return false;
            }
        }
    }
}
