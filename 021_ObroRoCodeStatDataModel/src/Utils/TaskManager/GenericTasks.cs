/*
 * Deletes a file with retries, for use as a background task. Each attempt logs a trace if the file
 * is already missing, then still calls File.Delete. A failed attempt logs the exception at debug
 * level, sleeps for the given time and tries again. Only when every attempt fails is a final trace
 * logged with the attempt count.
 */
#region Using

using System;
using System.Globalization;
using System.IO;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

#endregion Using

namespace ObroRo.CodeStatDataModel.Utils.TaskManager
{
    internal static class GenericTasks
    {
        public static void TryToDeleteFile(string filePath, int attemptCount, int timeoutBetweenAttemptsMilliSec)
        {
            // With 3 attempts and 5000 ms, as FileAccessor passes, a file that stays locked takes
            // about 15 seconds, because the sleep also follows the last attempt. A count of zero
            // or less skips the loop and logs the file as not deleted.
            for(int attempt = 1; attempt <= attemptCount; ++attempt)
            {
                try
                {
                    if(!File.Exists(filePath))
                    {
                        ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogTrace(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                NonLocalizableStrings.FileNotFoundFormatString,
                                filePath));
                    }

                    // File.Delete does not throw when only the file is missing, so a missing file
                    // normally ends the loop on the first attempt.
                    File.Delete(filePath);
                }
                catch(Exception ex)
                {
                    ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.DebugLogTrace(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            NonLocalizableStrings.CannotDeleteFileFormatString,
                            filePath,
                            ex));

                    // Wait some time before the next attempt to delete the file.
                    System.Threading.Thread.Sleep(timeoutBetweenAttemptsMilliSec);

                    continue;
                }

                // Reached only when the attempt threw nothing.
                return;
            }

            ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogTrace(
                string.Format(
                    CultureInfo.InvariantCulture,
                    NonLocalizableStrings.FileWasNotDeletedFormatString,
                    filePath,
                    attemptCount));
        }
    }
}
