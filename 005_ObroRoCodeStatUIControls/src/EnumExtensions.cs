/*
 * Lists all values of an enum type as a typed sequence; a struct type argument that is not an enum
 * throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObroRo.CodeStat.UI.Controls
{
    public static class EnumExtensions
    {
        public static IEnumerable<TEnum> GetValues<TEnum>() where TEnum : struct, IConvertible
        {
            if (!typeof(TEnum).IsEnum)
            {
                throw new ArgumentException();
            }
            return Enum.GetValues(typeof(TEnum)).OfType<TEnum>();
        }
    }
}
