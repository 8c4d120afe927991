/*
 * A TextBox that can refuse edits which would make its text render wider than the control, beeping
 * when it does so. While LimitTextWidth is on, typed characters are checked in the KeyPress
 * handler, and Ctrl+V or Shift+Insert are caught in KeyDown and sent to the class's own Paste,
 * which checks the clipboard text before calling the base paste. When the box is editable, it gets
 * its own context menu whose Paste item uses that same checked path. Each time the menu opens, its
 * items are enabled or disabled to match the current selection, undo state and clipboard.
 */
using System;
using System.Collections.Generic;
using System.Media;
using System.Windows.Forms;
using System.Drawing;

namespace ObroRo.CSS.CPRControls.InternalControls
{
    internal class WidthLimitedTextBox : TextBox
    {
        /// <summary>
        /// False by default, so no width checks happen until the property is set.
        /// </summary>
        private bool _limitTextWidth;

        #region Private members for context menu management

        private MenuItem _menuItemUndo;
        private MenuItem _menuItemCut;
        private MenuItem _menuItemCopy;
        private MenuItem _menuItemPaste;
        private MenuItem _menuItemDelete;
        private MenuItem _menuItemSelAll;

        #endregion
        
        public WidthLimitedTextBox()
        {
            KeyPress += new KeyPressEventHandler(TextBoxEx_OnKeyPress);
            KeyDown += new KeyEventHandler(TextBoxEx_OnKeyDown);
            ReadOnlyChanged += new EventHandler(TextBoxEx_OnReadOnlyChanged);
            // Raising ReadOnlyChanged here runs the handler attached just above once, so a new box
            // starts with the custom context menu in place.
            base.OnReadOnlyChanged(EventArgs.Empty);
        }

        private void TextBoxEx_OnReadOnlyChanged(object sender, EventArgs e)
        {
            if (this.ReadOnly)
            {
                this.ContextMenu = null;
            }
            else
            {      // Need to create our own context menu
                // A new menu and new items are built every time the box becomes editable, which
                // replaces the item fields that the popup handler reads.
                ContextMenu cm = new ContextMenu();
                InitializeMenuItems();
                cm.MenuItems.Add(_menuItemUndo);
                cm.MenuItems.Add(new MenuItem("-"));
                cm.MenuItems.Add(_menuItemCut);
                cm.MenuItems.Add(_menuItemCopy);
                cm.MenuItems.Add(_menuItemPaste);
                cm.MenuItems.Add(_menuItemDelete);
                cm.MenuItems.Add(new MenuItem("-"));
                cm.MenuItems.Add(_menuItemSelAll);
                cm.Popup += new EventHandler(CustomMenu_OnPopup);
                this.ContextMenu = cm;
            }
        }

        private void InitializeMenuItems()
        {
            _menuItemUndo = new MenuItem(Resources.Localization.menuItemUndo_Text, new EventHandler(ItemUndo_OnClick));
            _menuItemCut = new MenuItem(Resources.Localization.menuItemCut_Text, new EventHandler(ItemCut_OnClick));
            _menuItemCopy = new MenuItem(Resources.Localization.menuItemCopy_Text, new EventHandler(ItemCopy_OnClick));
            _menuItemPaste = new MenuItem(Resources.Localization.menuItemPaste_Text, new EventHandler(ItemPaste_OnClick));
            _menuItemDelete = new MenuItem(Resources.Localization.menuItemDelete_Text, new EventHandler(ItemDelete_OnClick));
            _menuItemSelAll = new MenuItem(Resources.Localization.menuItemSelAll_Text, new EventHandler(ItemSelectAll_OnClick));
        }

        public bool LimitTextWidth
        {
            get { return _limitTextWidth; }
            set { _limitTextWidth = value; }
        }

        /// <summary>
        /// Backspace and Enter always pass. For other input, the text is rebuilt as it would be
        /// after replacing the selection with the input at SelectionStart, then measured in the
        /// control's font. For example, typing "x" over a two-character selection measures the text
        /// with those two characters removed and "x" inserted.
        /// </summary>
        private bool IsTextFit(string enteredText)
        {
            if (enteredText != "\b" &&  // backspace character
                enteredText != "\r")    // enter
            {
                // Build the current text that would exist if we accept the new entered chars
                string txt = this.Text.Remove(this.SelectionStart, this.SelectionLength);
                txt = txt.Insert(this.SelectionStart, enteredText);
                
                // Reject the new text if it would be wider than the control
                int width = TextRenderer.MeasureText(txt, this.Font).Width;
                
                // A width exactly equal to Width is accepted. Only a wider result beeps and is
                // rejected.
                if (width > this.Width)
                {
                    System.Media.SystemSounds.Beep.Play();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Declared with new, so it hides TextBox.Paste rather than overriding it. The key and menu
        /// handlers here call this checked version. If the clipboard holds no text, nothing
        /// happens.
        /// </summary>
        new public void Paste()
        {
            try
            {
                if (Clipboard.ContainsText())
                {
                    string txt = Clipboard.GetText();
                    // Under the limit, the whole clipboard string must fit in place of the current
                    // selection, or nothing is pasted.
                    if (!_limitTextWidth || IsTextFit(txt))
                    {
                        base.Paste();
                    }
                }
            }
            catch (Exception exc)
            {
                // Any failure during the paste is reported in an error box showing its source,
                // message and stack trace, and is not rethrown.
                string message = string.Format(Resources.Localization.exceptionHandlerMessage, exc.Source, exc.Message, exc.StackTrace);
                string caption = string.Format(Resources.Localization.exceptionHandlerTitle, exc.Source);
                System.Windows.Forms.MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void TextBoxEx_OnKeyPress(object sender, KeyPressEventArgs e)
        {
            if (_limitTextWidth)
            {
                // Test the KeyPress, so the control can pass through only the acceptable 
                // characters. If we accept the current char, it can lead to a width 
                // lower or equal to the acceptable width.
                e.Handled = !(IsTextFit(e.KeyChar.ToString()));
            }
        }

        private void TextBoxEx_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (!_limitTextWidth)
                return;

            // Matches Ctrl+V without Alt, with or without Shift, and Shift+Insert without Ctrl or
            // Alt.
            if ((e.Control == true) && (e.Alt == false) && ((e.KeyCode == Keys.V)) ||
                ((e.Control == false) && (e.Alt == false) && (e.Shift == true) && ((e.KeyCode == Keys.Insert))))
            {
                Paste();

                // Both flags stop the default paste and the KeyPress that would follow, so only
                // the checked Paste above takes effect.
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        private void CustomMenu_OnPopup(object sender, EventArgs e)
        {
            _menuItemUndo.Enabled = CanUndo;
            _menuItemCut.Enabled = (SelectionLength > 0);
            _menuItemCopy.Enabled = (SelectionLength > 0);
            _menuItemPaste.Enabled = Clipboard.ContainsText();
            _menuItemDelete.Enabled = (SelectionLength > 0);
            // Select All is disabled when everything is already selected, which includes an empty
            // box.
            _menuItemSelAll.Enabled = (SelectionLength < Text.Length);
        }

        private void ItemUndo_OnClick(object sender, EventArgs e)
        {
            this.Undo();
        }

        private void ItemCut_OnClick(object sender, EventArgs e)
        {
            this.Cut();
        }

        private void ItemCopy_OnClick(object sender, EventArgs e)
        {
            this.Copy();
        }

        private void ItemPaste_OnClick(object sender, EventArgs e)
        {
            Paste();
        }

        private void ItemDelete_OnClick(object sender, EventArgs e)
        {
            // Assigning Text moves the caret, so the old selection start is put back afterwards.
            // Deleting only shortens the text and is not width-checked.
            int orgCursorPos = SelectionStart;
            Text = Text.Remove(SelectionStart, SelectionLength);
            SelectionStart = orgCursorPos;
        }

        private void ItemSelectAll_OnClick(object sender, EventArgs e)
        {
            this.SelectAll();
        }
    }
}
