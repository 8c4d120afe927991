/*
 * Produces localized validation messages for database and user names, returning null when a name
 * passes and otherwise the message for the first rule it fails.
 */
using System;
using System.Text.RegularExpressions;
using ObroRo.Common.Presentation.Resources;

namespace ObroRo.Common.Presentation.Helpers
{
    public static class DataStorageValidationHelper
    {
        /// <summary>
        /// Requires a word character first, then up to 128 word characters, '#', '@', '_' or '-',
        /// so names are 1 to 129 characters long. "Sales-DB" passes; "-Sales" or any name
        /// containing a space fails.
        /// </summary>
        private const string DatabaseNamePattern = @"^[\w][\w#@_\-]{0,128}$";
        /// <summary>
        /// A backslash anywhere in the name rejects it, e.g. "a\b".
        /// </summary>
        private const string IllegalLoginCharacter = @"\";

        public static string ValidateDatabaseName(string databaseName)
        {
            if (String.IsNullOrEmpty(databaseName))
            {
                return LocalizableStrings.EnterDatabaseName;
            }

            if (!Regex.IsMatch(databaseName, DatabaseNamePattern))
            {
                return LocalizableStrings.IllegalDatabaseNameChar;
            }

            return null;
        }
        
        public static string ValidateUserName(string userName)
        {
            if (String.IsNullOrEmpty(userName))
            {
                return LocalizableStrings.EnterUserName;
            }

            if (userName.Contains(IllegalLoginCharacter))
            {   
                return LocalizableStrings.UserNameContainsIllegalChars;
            }

            return null;
        }
    }

} /* ObroRo.Common.Presentation.Helpers */
