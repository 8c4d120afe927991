using System.Windows.Forms;

namespace ObroRo.CSS.ToolBox
{
    /// <summary>
    /// Provide common standard extension method
    /// </summary>
    public static class KeysExtensions
    {
        /// <summary>
        /// tests if this KeyCode is a combination of the specified key code.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="modifiers">The modifiers.</param>
        /// <param name="key">The key.</param>
        /// <returns>true if keys are combined</returns>
        public static bool IsCombinationOf(this Keys value, Keys modifiers, Keys key)
        {
            // Modifiers must match exactly: Ctrl+Shift+S is not a combination of Control and S.
            // Pass Keys.None for a bare key.
            return (value & Keys.Modifiers) == (modifiers) && (value & Keys.KeyCode) == key;
        }
    }
}
