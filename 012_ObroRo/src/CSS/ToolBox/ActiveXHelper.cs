using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace ObroRo.CSS.ToolBox
{
  public class ActiveXHelper
  {
    /// <summary>
    /// Adds the subkeys that mark a class as an ActiveX control under key, which must already
    /// exist. Every failure is shown in a message box and never reaches the caller.
    /// </summary>
    public static void RegisterClass(string key, Assembly assembly)
    {
      try
      {
        // Next remove the leading HKCR\ from the path. Have to do this to
        // please the regkey object which doesn't allow HKEY paths.
        var sb = new StringBuilder(key);
        // Only the spelled-out prefix is removed, wherever it occurs. A key written as HKCR\ keeps
        // that text and is not found.
        sb.Replace(@"HKEY_CLASSES_ROOT\", string.Empty);

        using (var regkey = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true))
        {
          if (regkey == null)
          {
            throw new Exception("Registry key was not found.");
          }

          // Control and Insertable are empty keys; only their presence counts.
          var skey = regkey.CreateSubKey("Control");
          if (skey != null)
            skey.Close();

          skey = regkey.CreateSubKey("Insertable");
          if (skey != null)
            skey.Close();

          skey = regkey.CreateSubKey("MiscStatus");
          if (skey != null)
          {
            skey.SetValue(string.Empty, "0");
            var subskey = skey.CreateSubKey("1");
            if (subskey != null)
              subskey.SetValue(string.Empty, "139665");
            skey.Close();
          }

          skey = regkey.CreateSubKey("Version");
          if (skey != null)
          {
            skey.SetValue(string.Empty, GetTLBVersion(assembly));
            skey.Close();
          }

          skey = regkey.CreateSubKey("TypeLib");
          if (skey != null)
          {
            // Throws when the assembly has no Guid attribute. The catch then stops the steps that
            // follow, while keys already written stay in place.
            skey.SetValue(string.Empty, "{" + GetAssemblyGuid(assembly) + "}");
            skey.Close();
          }


          // set the CodeBase entry to path of the control
          skey = regkey.OpenSubKey("InprocServer32", true);
          if (skey != null)
          {
            skey.SetValue("CodeBase", assembly.CodeBase);
            skey.Close();
          }
        }
      }
      catch (Exception exception)
      {
        // Notify the user that the Activex control could not be registered
        const string title = "Error";
        MessageBox.Show(exception.ToString(), title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }

    /// <summary>
    /// Removes the keys RegisterClass adds. Missing subkeys are ignored because
    /// throwOnMissingSubKey is false.
    /// </summary>
    public static void UnregisterClass(string key)
    {
      try
      {
        // Next, remove the leading HKCR\ from the path. Have to do this to
        // please the regkey object, which doesn't allow HKEY paths.
        var sb = new StringBuilder(key);
        sb.Replace(@"HKEY_CLASSES_ROOT\", string.Empty);

        using (var regKey = Registry.ClassesRoot.OpenSubKey(sb.ToString(), true))
        {
          if (regKey == null)
          {
            throw new Exception("Registry key was not found.");
          }

          regKey.DeleteSubKey("Control", false);
          regKey.DeleteSubKey("Insertable", false);
          regKey.DeleteSubKey("Version", false);
          regKey.DeleteSubKey("TypeLib", false);
          // The child goes first, because DeleteSubKey throws on a key that still has subkeys.
          regKey.DeleteSubKey(@"MiscStatus\1", false);
          regKey.DeleteSubKey("MiscStatus", false);
        }
      }
      catch (Exception exception)
      {
        // Notify the user that the Activex control could not be unregistered
        const string title = "Error";
        MessageBox.Show(exception.ToString(), title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }

    private static string GetAssemblyGuid(Assembly assembly)
    {

      var attributes = assembly.GetCustomAttributes(typeof(GuidAttribute), false);

      if (attributes.Length == 0)
      {
        throw new Exception("Assembly GUID was not found");
      }

      return ((GuidAttribute)attributes[0]).Value;
    }

    private static string GetTLBVersion(Assembly assembly)
    {
      var version = assembly.GetName().Version;

      // Invariant culture keeps a period as the separator whatever the user's locale.
      return String.Format(CultureInfo.InvariantCulture, "{0}.{1}", version.Major, version.Minor);

    }
  }
}
