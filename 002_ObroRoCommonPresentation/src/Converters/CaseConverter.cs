using System;
using System.Globalization;

namespace ObroRo.Common.Presentation.Converters
{
    /// <summary>
    /// Defines possible Boolean operations on the list of Boolean values.
    /// </summary>
    public enum BooleanOperation
    {
        And,
        Or,
    }

    /// <summary>
    /// Base interface for the cases used by the case converter
    /// </summary>
    public interface ICaseLabel
    {
        /// <summary>
        /// The value the converter produces when IsMatch returns true for the bound values.
        /// </summary>
        object Output { get; }
        bool IsMatch(CultureInfo culture, object[] values);
    }
}
