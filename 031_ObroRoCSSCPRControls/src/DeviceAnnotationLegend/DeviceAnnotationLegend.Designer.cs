namespace ObroRo.CSS.CPRControls.DeviceAnnotationLegend
{
  partial class DeviceAnnotationLegend
  {
    #region Class Structure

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
      _legendTextBox = new InternalControls.PrintableTextBox();
      SuspendLayout();

      _legendTextBox.BackColor = System.Drawing.Color.White;
      _legendTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
      _legendTextBox.CausesValidation = false;
      _legendTextBox.DesiredHeight = 28;
      _legendTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      _legendTextBox.Font = new System.Drawing.Font("MS Shell Dlg", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      _legendTextBox.IsPrintMode = false;
      _legendTextBox.Location = new System.Drawing.Point(0, 0);
      _legendTextBox.MaxLines = 5;
      _legendTextBox.Multiline = true;
      _legendTextBox.Name = "_legendTextBox";
      _legendTextBox.ReadOnly = true;
      _legendTextBox.Size = new System.Drawing.Size(430, 24);
      _legendTextBox.TabIndex = 6;
      _legendTextBox.TabStop = false;
      _legendTextBox.DesiredHeightChanged += LegendTextBox_OnDesiredHeightChanged;
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      AutoValidate = System.Windows.Forms.AutoValidate.Disable;
      BackColor = System.Drawing.Color.White;
      Controls.Add(_legendTextBox);
      Margin = new System.Windows.Forms.Padding(0);
      Name = "DeviceAnnotationLegend";
      Size = new System.Drawing.Size(430, 24);

      ResumeLayout(false);
      PerformLayout();
    }

    #endregion

    #region Data Structure

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private InternalControls.PrintableTextBox _legendTextBox;

    #endregion

    #endregion
  }
}
