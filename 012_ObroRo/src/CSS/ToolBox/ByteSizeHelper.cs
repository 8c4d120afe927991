/*
 * Formats a byte count as a short readable size string through the native StrFormatByteSize call
 * into a 64-character buffer, and throws ResuscitationSuiteException when that call returns 0.
 */
using System;
using System.Text;

using ObroRo.CSS.ToolBox.Exceptions;
using ObroRo.CSS.ToolBox.Resources;

namespace ObroRo.CSS.ToolBox
{
    public static class ByteSizeHelper
    {
        public static String FormatSize(Int64 byteSize)
        {
            var buffer = new StringBuilder(64);
            if (NativeMethods.StrFormatByteSize(byteSize, buffer, buffer.Capacity) == 0)
            {
                throw new ResuscitationSuiteException(NonLocalizableStrings.StrFormatByteSizeFailed);
            }

            return buffer.ToString();
        }
    }
}
