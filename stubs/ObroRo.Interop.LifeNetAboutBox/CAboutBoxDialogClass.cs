// Stand-in for ObroRo.Interop.LifeNetAboutBox (interop of the suite's native 'About' dialog, not available here):
// a plain 'About' box that shows the lines it is given.
using System;
using System.Windows.Forms;

namespace ObroRo.Interop.LifeNetAboutBox
{
    public class CAboutBoxDialogClass : CAboutBoxDialog
    {
        public void Show(string applicationName, string partNumber, string udiNumber, string version, string build,
                         string description, string trademarks, string copyright)
        {
            var text = string.Join(Environment.NewLine, new[] { applicationName, partNumber, udiNumber, version + " (" + build + ")", description, trademarks, copyright });
            MessageBox.Show(text, applicationName);
        }
    }
}
