using System.ComponentModel;
using System.Windows.Forms;

namespace ObroRo.CSS.CPRControls.AutoSuggestion
{
  /// <summary>
  /// Edit form for SuggestionList
  /// </summary>
  internal partial class SuggestionListEditForm : Form
  {
    private IContainer components;
    private Button buttonClose;
    private Button buttonDelete;
    private ListView listViewAutoComplete;
    private Button buttonNew;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SuggestionListEditForm));
      buttonClose = new Button();
      buttonDelete = new Button();
      listViewAutoComplete = new ListView();
      buttonNew = new Button();
      var columnHeaderItemLabel = new ColumnHeader();
      SuspendLayout();
      // 
      // columnHeaderItemLabel
      // 
      resources.ApplyResources(columnHeaderItemLabel, "columnHeaderItemLabel");
      // 
      // buttonClose
      // 
      buttonClose.DialogResult = DialogResult.Cancel;
      resources.ApplyResources(buttonClose, "buttonClose");
      buttonClose.Name = "buttonClose";
      buttonClose.UseVisualStyleBackColor = true;
      buttonClose.Click += ButtonCloseClick;
      // 
      // buttonDelete
      // 
      resources.ApplyResources(buttonDelete, "buttonDelete");
      buttonDelete.Name = "buttonDelete";
      buttonDelete.UseVisualStyleBackColor = true;
      buttonDelete.Click += ButtonDeleteClick;
      // 
      // listViewAutoComplete
      // 
      listViewAutoComplete.Columns.AddRange(new[] {columnHeaderItemLabel});
      listViewAutoComplete.FullRowSelect = true;
      listViewAutoComplete.HeaderStyle = ColumnHeaderStyle.None;
      listViewAutoComplete.HideSelection = false;
      listViewAutoComplete.LabelEdit = true;
      resources.ApplyResources(listViewAutoComplete, "listViewAutoComplete");
      listViewAutoComplete.Name = "listViewAutoComplete";
      listViewAutoComplete.UseCompatibleStateImageBehavior = false;
      listViewAutoComplete.View = View.Details;
      listViewAutoComplete.AfterLabelEdit += ListViewAutoCompleteAfterLabelEdit;
      listViewAutoComplete.SelectedIndexChanged += ListViewItemsSelectedIndexChanged;
      listViewAutoComplete.DoubleClick += ListViewItemsDoubleClick;
      listViewAutoComplete.KeyDown += ListViewAutoCompleteKeyDown;
      // 
      // buttonNew
      // 
      resources.ApplyResources(buttonNew, "buttonNew");
      buttonNew.Name = "buttonNew";
      buttonNew.UseVisualStyleBackColor = true;
      buttonNew.Click += ButtonNewClick;
      // 
      // SuggestionListEditForm
      // 
      AcceptButton = buttonClose;
      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      CancelButton = buttonClose;
      Controls.Add(buttonNew);
      Controls.Add(listViewAutoComplete);
      Controls.Add(buttonDelete);
      Controls.Add(buttonClose);
      FormBorderStyle = FormBorderStyle.FixedSingle;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "SuggestionListEditForm";
      ShowIcon = false;
      ShowInTaskbar = false;
      Shown += SuggestionListEditFormShown;
      ResumeLayout(false);
    }

    #endregion
  }
}
