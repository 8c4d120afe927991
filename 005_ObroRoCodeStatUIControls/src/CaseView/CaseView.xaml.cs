using System.Windows;
using System.Windows.Controls;

namespace ObroRo.CodeStat.UI.Controls.CaseView
{
    /// <summary>
    /// Event arguments for the Case Closed events.
    /// </summary>
    public class CaseClosedEventArgs : System.EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="CaseClosedEventArgs"/> class.</summary>
        /// <param name="caseSaved">true if the case was saved.</param>
        public CaseClosedEventArgs(bool caseSaved)
        {
            // Set only here; the private setter keeps the value fixed for every handler of the
            // event.
            CaseSaved = caseSaved;
        }

        /// <summary>Gets a value indicating whether case was saved</summary>
        public bool CaseSaved { get; private set; }
    }
}
