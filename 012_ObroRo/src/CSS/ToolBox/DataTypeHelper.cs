/*
 * Classifies an input file or directory as an InputDataType. Files are judged only by their
 * extension, compared without regard to case. Directories are judged by a name of the form
 * prefix_suffix, where the prefix is either FILE, with the suffix naming an extension, or names a
 * device or format. Anything not recognised, including a file with no extension, yields Unknown
 * rather than an error.
 */
using System;
using System.Globalization;
using System.IO;
using ObroRo.CSS.ToolBox.Data;

namespace ObroRo.CSS.ToolBox
{
    public static class DataTypeHelper
    {
        public static InputDataType GetDataType(FileSystemInfo fileSystemObject)
        {
            // The Directory attribute decides the branch, not whether the object is a FileInfo or
            // a DirectoryInfo.
            if ((fileSystemObject.Attributes & FileAttributes.Directory) != 0)
            {
                return GetDirectoryDataType(fileSystemObject.Name);
            }
            
            return GetFileDataType(fileSystemObject);
        }

        private static InputDataType GetFileDataType(FileSystemInfo file)
        {
            // Extension includes the leading dot, so every case below carries one. A missing
            // extension becomes NONE, which falls to Unknown. ToUpper here follows the current
            // culture, while the directory branch uses the invariant culture.
            var fileExtension = string.IsNullOrEmpty(file.Extension) ? "NONE" : file.Extension.ToUpper();

            switch (fileExtension)
            {
                case ".PCC":
                case ".TMP":
                    // Example: report.PCC and report.tmp both give Coff, and a name with several
                    // dots such as a.b.lpcr2 uses only its last extension and gives LpCr2Xml.
                    return InputDataType.Coff;
                case ".TCR":
                case ".TRUECPR":
                    return InputDataType.TrueCPR;
                case ".TCZ":
                    return InputDataType.TrueCPRZip;
                case ".SYSALIO":
                    return InputDataType.Sysalio;
                case ".PDO":
                    return InputDataType.Pdo;
                case ".LP500":
                    return InputDataType.ScpLP500;
                case ".XML":
                    return InputDataType.Xml;
                case ".PDZ":
                    return InputDataType.WaveformZip;
                case ".PDX":
                    return InputDataType.WaveformXml;
                case ".LP1000":
                case ".LP12":
                case ".LPK12":
                case ".LP15":
                case ".LP20":
                case ".LP20E":
                case ".LPCR":
                case ".LPCRP":
                    return InputDataType.Scp;
                case ".LPCR2":
                    return InputDataType.LpCr2Xml;
                case ".LAO":
                    return InputDataType.AudioLao;
                case ".WAV":
                case ".WAVE":
                    return InputDataType.AudioWav;
                case ".MP3":
                    return InputDataType.AudioMp3;
                default:
                    return InputDataType.Unknown;

            }
        }

        private static InputDataType GetDirectoryDataType(string name)
        {
            // Only the first two underscore-separated parts are examined and any extra parts are
            // ignored, so FILE_PDX_2 still gives WaveformXml.
            var names = name.Split('_');

            // A name with no underscore has only one part and cannot be classified.
            if (names.Length < 2)
            {
                return InputDataType.Unknown;
            }

            // Past the guard both conditions are always true, so name1 and name2 are never null
            // here.
            var name1 = names.Length > 1 ? names[0].ToUpper(CultureInfo.InvariantCulture) : null;
            var name2 = names.Length >= 2 ? names[1].ToUpper(CultureInfo.InvariantCulture) : null;

            switch (name1)
            {
                case "FILE":
                    // FILE suffixes use the same suffix-to-type pairs as the extension switch, so
                    // file_tcz gives TrueCPRZip.
                    switch (name2)
                    {
                        case "PCC":
                        case "TMP":
                            return InputDataType.Coff;
                        case "TCR":
                        case "TRUECPR":
                            return InputDataType.TrueCPR;
                        case "TCZ":
                            return InputDataType.TrueCPRZip;
                        case "SYSALIO":
                            return InputDataType.Sysalio;
                        case "PDO":
                            return InputDataType.Pdo;
                        case "XML":
                            return InputDataType.Xml;
                        case "PDZ":
                            return InputDataType.WaveformZip;
                        case "PDX":
                            return InputDataType.WaveformXml;
                        case "LP1000":
                        case "LP12":
                        case "LPK12":
                        case "LP15":
                        case "LP20":
                        case "LP20E":
                        case "LPCR":
                        case "LPCRP":
                            return InputDataType.Scp;
                        case "LP500":
                            return InputDataType.ScpLP500;
                        case "LAO":
                            return InputDataType.AudioLao;
                        case "WAV":
                        case "WAVE":
                            return InputDataType.AudioWav;
                        case "MP3":
                            return InputDataType.AudioMp3;
                        case "LPCR2":
                            return InputDataType.LpCr2Xml;
                    }
                    break;

                // Device prefixes need SCP as the second part: LP15_SCP gives Scp and LP501_SCP
                // gives ScpLP500, while LP15_XML falls through to Unknown.
                case "PCCLN":
                    if (name2 == "SCP")
                    {
                        return InputDataType.Coff;
                    }
                    break;

                case "LN3":
                    if (name2 == "LN3")
                    {
                        return InputDataType.Scp;
                    }
                    break;

                case "LP12":
                case "LPK12":
                case "LP15":
                    if (name2 == "SCP")
                    {
                        return InputDataType.Scp;
                    }
                    break;
                case "LP500":
                case "LP501":
                    if(name2 == "SCP")
                    {
                        return InputDataType.ScpLP500;
                    }
                    break;
                // The TRUECPR and LPCR2 prefixes decide the type on their own without checking the
                // second part, so TRUECPR_anything gives TrueCPR.
                case "TRUECPR":
                    return InputDataType.TrueCPR;

                case "LPCR2":
                    return InputDataType.LpCr2Xml;
            }

            return InputDataType.Unknown;
        }
    }
}
