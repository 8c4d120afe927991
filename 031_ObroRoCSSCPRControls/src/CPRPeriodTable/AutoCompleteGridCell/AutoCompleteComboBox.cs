/*
 * A drop-down combo box whose typed text is completed from an optional suggestion list. Its items
 * hold the suggestions, followed by two shortcut entries for edit and add. Setting
 * AutoCompleteList subscribes to that list's Changed event, so a change rebuilds both the
 * completion source and the items. Committing a shortcut runs its action on the list, either
 * saving the current text or opening the edit form. It also records the text, so the next
 * SelectedIndexChanged puts that text back instead of the shortcut's label.
 */
using System;
using System.Windows.Forms;
using ObroRo.CSS.CPRControls.AutoSuggestion;
using ObroRo.CSS.CPRControls.Resources;
using ObroRo.CSS.ToolBox;

namespace ObroRo.CSS.CPRControls.CPRPeriodTable.AutoCompleteGridCell
{
    public class AutoCompleteComboBox : ComboBox
    {
        private ISuggestionList _autoCompleteList;

        private string _textBeforeShortcutSelection;

        public AutoCompleteComboBox()
        {
            // DropDown keeps the text editable. ReloadAutoCompleteList fills the custom source,
            // and while no list is set it turns completion off.
            DropDownStyle = ComboBoxStyle.DropDown;
            AutoCompleteSource = AutoCompleteSource.CustomSource;
            ReloadAutoCompleteList();

            SelectionChangeCommitted += ComboBoxSelectionChangeCommitted;
            SelectedIndexChanged += ComboBoxSelectedIndexChanged;
        }

        public ISuggestionList AutoCompleteList
        {
            get
            {
                return _autoCompleteList;
            }

            set
            {
                // The handler is removed from the old list first, so only the current list's
                // changes trigger reloads.
                if (_autoCompleteList != null)
                {
                    _autoCompleteList.Changed -= AutoCompleteListChanged;
                }

                _autoCompleteList = value;

                if (_autoCompleteList != null)
                {
                    _autoCompleteList.Changed += AutoCompleteListChanged;
                }

                ReloadAutoCompleteList();
            }
        }

        private void AutoCompleteListChanged(object sender, EventArgs e)
        {
            ReloadAutoCompleteList();
        }

        private void ReloadAutoCompleteList()
        {
            // Text is captured before the items are cleared and set back at the end, so rebuilding
            // does not lose what the user typed.
            string text = Text;
            if (_autoCompleteList != null)
            {
                AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                AutoCompleteCustomSource.Clear();
                Items.Clear();
                foreach (string item in _autoCompleteList)
                {
                    AutoCompleteCustomSource.Add(item);
                    Items.Add(item);
                }

                // The shortcuts are added after the suggestions, so they are the last two items.
                // Their labels are wrapped in angle brackets.
                AutoCompleteShortcutItem editItem = new AutoCompleteShortcutItem
                {
                    Label = string.Format("<{0}>", Localization.AutoCompleteShortcut_Edit),
                    Shortcut = AutoCompleteShortcut.Edit,
                };
                Items.Add(editItem);

                AutoCompleteShortcutItem addItem = new AutoCompleteShortcutItem
                {
                    Label = string.Format("<{0}>", Localization.AutoCompleteShortcut_Add),
                    Shortcut = AutoCompleteShortcut.Add,
                };
                Items.Add(addItem);
            }
            else
            {
                AutoCompleteMode = AutoCompleteMode.None;
                AutoCompleteCustomSource.Clear();
            }

            Text = text;
        }

        private void ComboBoxSelectionChangeCommitted(object sender, EventArgs e)
        {
            // This is cleared on every commit, so a text is left for ComboBoxSelectedIndexChanged
            // to restore only when a shortcut item is committed.
            _textBeforeShortcutSelection = null;

            var item = SelectedItem as AutoCompleteShortcutItem;
            if (item != null)
            {
                _textBeforeShortcutSelection = Text;
                switch (item.Shortcut)
                {
                    case AutoCompleteShortcut.None:
                        {
                            return;
                        }

                    case AutoCompleteShortcut.Add:
                        {
                            if (_autoCompleteList != null)
                            {
                                // With no text there is nothing to add, so the shortcut selection
                                // is cleared instead.
                                if (Text.Length == 0)
                                {
                                    SelectedIndex = -1;
                                }
                                else
                                {
                                    // The text is added as it stands, with no trimming or
                                    // duplicate check here, and saved at once.
                                    _autoCompleteList.Add(Text);
                                    _autoCompleteList.SaveChanges();
                                }
                            }

                            break;
                        }

                    case AutoCompleteShortcut.Edit:
                        {
                            if (_autoCompleteList != null)
                            {
                                // The form edits this same list object and saves it when its close
                                // button is clicked. The empty string opens it with no new row.
                                using (SuggestionListEditForm editForm = new SuggestionListEditForm(_autoCompleteList, string.Empty))
                                {
                                    editForm.ShowDialog();
                                }

                                // Rebuilds the items from the list as the dialog left it.
                                ReloadAutoCompleteList();
                            }

                            break;
                        }
                }
            }
        }

        private void ComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            // Puts back the text from before the shortcut was chosen, then clears the record so
            // the restore happens once per shortcut selection.
            if (_textBeforeShortcutSelection != null)
            {
                Text = _textBeforeShortcutSelection;
                _textBeforeShortcutSelection = null;
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            bool result;

            // These copy and paste combinations, as checked by IsCombinationOf, are reported as
            // input keys, so they reach the control instead of being handled as dialog keys.
            if (keyData.IsCombinationOf(Keys.Control, Keys.C)
                || keyData.IsCombinationOf(Keys.Control, Keys.V)
                || keyData.IsCombinationOf(Keys.Shift, Keys.Insert)
                || keyData.IsCombinationOf(Keys.Control, Keys.Insert))
            {
                result = true;
            }
            else
            {
                result = base.IsInputKey(keyData);
            }

            return result;
        }
    }
}
