/*
 * A dialog launch counts as succeeded when the dialog returned a result, true or false; every
 * other DialogLauncherResult value does not.
 */
using System.Windows;

namespace ObroRo.Common.Presentation.MVVMCore
{
   public static class DialogLauncherResultExtensions
   {
      public static bool IsSucceeded(this DialogLauncherResult result)
      {
         return result == DialogLauncherResult.DialogResultIsFalse || result == DialogLauncherResult.DialogResultIsTrue;
      }
   }
}
