using System.Collections.Generic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Resources;

namespace ObroRo.CodeStatDataModel.BusinessLogic
{
    /// <summary>
    /// Class used for formatting (i.e. coverting to string) data structures that contain record IDs.
    /// </summary>
    public static class RecordIdsFormatter
    {
        /// <summary>
        /// Converts a list of IDs to a formatted string so it can be logged.
        /// </summary>
        /// <param name="ids">Enumeration of record Ids.</param>
        public static string Format (IEnumerable<IPermanentId> ids)
        {
            // Each ID is written with its ToString. The separator comes from localized resources,
            // so the output can differ by culture. An empty sequence gives an empty string, and a
            // null ids throws ArgumentNullException.
            return string.Join (LocalizableStrings.RecordIdSeparator, ids);
        }
    }
}
