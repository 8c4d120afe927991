/*
 * Splits an audio device banner into named device and record properties; the banner is a prefixed
 * string whose fields are separated by carriage returns. Both Parse overloads funnel into the
 * private constructor: one reads the report's Comments, and the other takes raw text and adds the
 * prefix when asked to. Text that lacks the prefix gives an empty BannerText and leaves every
 * field empty.
 */
using System;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CSS.ToolBox
{
    public class AudioBannerParser
    {
        public static AudioBannerParser Parse(IReport report)
        {
            if (report == null)
            {
                throw new ArgumentNullException("report");
            }

            return new AudioBannerParser(report.Comments);
        }

        public static AudioBannerParser Parse(string bannerText, bool hasPrefix)
        {
            bannerText = bannerText ?? string.Empty;
            // When hasPrefix is true the text is passed as it is. When it is false, BannerPrefix
            // is prepended so that the constructor's prefix check succeeds.
            return new AudioBannerParser(hasPrefix ? bannerText : BannerPrefix + bannerText);
        }

        private AudioBannerParser(string bannerString)
        {
            bannerString = bannerString ?? string.Empty;
            // The string must be strictly longer than the prefix, so a bare prefix with nothing
            // after it also gives an empty BannerText.
            BannerText = bannerString.Length > BannerPrefix.Length && bannerString.Substring(0, BannerPrefix.Length) == BannerPrefix
                                    ? bannerString.Substring(BannerPrefix.Length)
                                    : string.Empty;

            var substrings = BannerText.Split('\r');

            DeviceModel = GetByIndexOrEmpty(substrings, 0);
            DeviceSerialNumber = GetByIndexOrEmpty(substrings, 1);
            DeviceSoftwareVersion = GetByIndexOrEmpty(substrings, 2);
            LifeNetVersion = GetByIndexOrEmpty(substrings, 3);
            PatientRecordId = GetByIndexOrEmpty(substrings, 4);
            DeviceId = GetByIndexOrEmpty(substrings, 5);
            SampleCounter = GetByIndexOrEmpty(substrings, 6);
            IsComplete = substrings.Length >= 7; // we assume the banner is complete if it contains 7 substrings
        }

        private static string GetByIndexOrEmpty(string[] substrings, int index)
        {
            // Missing positions become empty strings and every field is trimmed. A banner with
            // three fields therefore leaves the last four properties empty and IsComplete false.
            return (substrings.Length > index ? substrings[index] : string.Empty).Trim();
        }

        public string BannerText { get; private set; }
        public string DeviceModel { get; private set; }
        public string DeviceSerialNumber { get; private set; }
        public string DeviceSoftwareVersion { get; private set; }
        public string LifeNetVersion { get; private set; }
        public string PatientRecordId { get; private set; }
        public string DeviceId { get; private set; }
        public string SampleCounter { get; private set; }
        public bool IsComplete { get; private set; }

        public static string BannerPrefix = "AudioDeviceBanner:";
    }
}
