/*
 * Lets the user edit a suggestion list in a list view and writes it back when the form closes. The
 * constructor fills the view from the list. Once the form is shown, a non-empty starting text is
 * added as a new row and opened for editing. Adding, renaming and deleting rows change only the
 * view, and duplicate or blank labels are dropped as each edit ends. The close button clears the
 * list, re-adds every row and saves it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ObroRo.CSS.CPRControls.AutoSuggestion
{
  /// <summary>
  /// Edit form for SuggestionList
  /// </summary>
  internal partial class SuggestionListEditForm : Form
  {
    private readonly ISuggestionList _itemsList;
    private readonly string _newItemText = string.Empty;

    public SuggestionListEditForm(ISuggestionList itemsList, string newItemText)
    {
      // InitializeComponent must run first, because LoadItemsList fills the list view that it
      // creates.
      InitializeComponent();
      _itemsList = itemsList;
      _newItemText = newItemText;
      LoadItemsList();
    }

    /// <summary>
    /// Runs from the Shown handler rather than the constructor, so the row is added and edited once
    /// the list view is on screen.
    /// </summary>
    private void StartEditDefaultItem()
    {
      if (!string.IsNullOrEmpty(_newItemText))
      {
        var item = new ListViewItem {Text = _newItemText};
        listViewAutoComplete.Items.Add(item);
        listViewAutoComplete.Focus();
        item.BeginEdit();
      }
    }

    private void LoadItemsList()
    {
      listViewAutoComplete.Items.Clear();
      foreach (string item in _itemsList)
      {
        listViewAutoComplete.Items.Add(item);
      }
      listViewAutoComplete.Sort();
    }

    private void DeleteSelectedItems()
    {
      // Always removes the first selected item, because each removal shrinks SelectedItems;
      // looping until the count reaches zero clears them all.
      while (listViewAutoComplete.SelectedItems.Count > 0)
      {
        listViewAutoComplete.Items.Remove(listViewAutoComplete.SelectedItems[0]);
      }
    }

    private void ListViewItemsDoubleClick(object sender, EventArgs e)
    {
      if (listViewAutoComplete.SelectedItems.Count == 1)
      {
        listViewAutoComplete.SelectedItems[0].BeginEdit();
      }
    }

    private void ListViewItemsSelectedIndexChanged(object sender, EventArgs e)
    {
      buttonDelete.Enabled = listViewAutoComplete.SelectedItems.Count > 0;
    }

    private void ListViewAutoCompleteAfterLabelEdit(object sender, LabelEditEventArgs e)
    {
      string newLabel = (e.Label ?? string.Empty).Trim();
      if (newLabel.Length > 0)
      {
        // Other rows are compared after trimming, and the edited row is excluded by index. For
        // example, with rows "a" and "b", renaming "b" to " a " removes the edited row.
        if (listViewAutoComplete.Items.Cast<ListViewItem>().Any(item => item.Text.Trim() == newLabel && !(item.Index == e.Item)))
        {
          listViewAutoComplete.Items.RemoveAt(e.Item);
          e.CancelEdit = true;
        }
      }
      else if (listViewAutoComplete.Items[e.Item].Text.Trim().Length == 0)
      {
        // A label left null or blank on a row whose text is also blank, such as one just added by
        // the New button, removes that row.
        listViewAutoComplete.Items.RemoveAt(e.Item);
        e.CancelEdit = true;
      }
    }

    private void ButtonDeleteClick(object sender, EventArgs e)
    {
      DeleteSelectedItems();
    }

    private void ButtonNewClick(object sender, EventArgs e)
    {
      ListViewItem item = new ListViewItem();
      listViewAutoComplete.Items.Add(item);
      listViewAutoComplete.Focus();
      item.BeginEdit();
    }

    /// <summary>
    /// The close button is also the form's accept and cancel button, so closing from the keyboard
    /// takes this path too.
    /// </summary>
    private void ButtonCloseClick(object sender, EventArgs e)
    {
      _itemsList.Clear();
      foreach (ListViewItem item in listViewAutoComplete.Items)
      {
        string label = item.Text.Trim();
        // Labels are trimmed and cut to 100 characters, so a 150-character label saves its first
        // 100.
        _itemsList.Add(label.Substring(0, Math.Min(100, label.Length)));
      }
      _itemsList.SaveChanges();
    }

    private void ListViewAutoCompleteKeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Delete)
      {
        DeleteSelectedItems();
      }
    }

    private void SuggestionListEditFormShown(object sender, EventArgs e)
    {
      StartEditDefaultItem();
    }
  }
}
