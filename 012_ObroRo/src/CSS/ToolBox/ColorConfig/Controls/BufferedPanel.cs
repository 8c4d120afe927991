/*
 * Panel with double buffering switched on to reduce repaint flicker.
 */
using System.Windows.Forms;

namespace ObroRo.CSS.ToolBox.ColorConfig.Controls {
    internal class BufferedPanel : Panel {
        public BufferedPanel() {
            DoubleBuffered = true;
        }
    }
}
