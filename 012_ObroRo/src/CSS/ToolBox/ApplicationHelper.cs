using System.Security.Principal;

namespace ObroRo.CSS.ToolBox
{
  /// <summary>
  /// Helper methods for using in application context.
  /// </summary>
  public static class ApplicationHelper
  {

    /// <summary>
    /// Gets a value indicating whether current user has admin rights.
    /// </summary>
    public static bool IsAdministrator()
    {
      // Checks the running process token. Under UAC, an unelevated administrator account reports
      // false.
      var identity = WindowsIdentity.GetCurrent();
      if (identity != null)
      {
        var principal = new WindowsPrincipal(identity);
        return principal.IsInRole(WindowsBuiltInRole.Administrator);
      }
      return false;
    }
  }
}
