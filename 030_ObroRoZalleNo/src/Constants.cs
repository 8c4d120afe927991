/*
 * Shared constants for entity ids and keys, an originator id string and the names of three custom
 * text fields.
 */
using System.Globalization;

namespace ObroRo.ZalleNo
{
    internal static class Constants
    {
        public const int DefaultEntityId = 1;
        public const int DefaultEntityKey = DefaultEntityId;
        public const string OriginatorLNRS = "{AADC42E6-09F0-11D2-9FE8-00805F61EC2B}";
        /// <summary>
        /// Below the 1-based range that GetDeviceEpisode accepts.
        /// </summary>
        public const int EmptyReportKey = -1;

        public class CaseXml
        {
            #region Dynamic Fields
            /// <summary>
            /// Filled with 1, 2 and 3 to give Custom_Text1, Custom_Text2 and Custom_Text3.
            /// </summary>
            public const string DynaFieldNameTemplate = "Custom_Text{0}";
            public static readonly string DynaField1Name = string.Format(CultureInfo.InvariantCulture, DynaFieldNameTemplate, 1);
            public static readonly string DynaField2Name = string.Format(CultureInfo.InvariantCulture, DynaFieldNameTemplate, 2);
            public static readonly string DynaField3Name = string.Format(CultureInfo.InvariantCulture, DynaFieldNameTemplate, 3);
            #endregion
        }
    }
}
