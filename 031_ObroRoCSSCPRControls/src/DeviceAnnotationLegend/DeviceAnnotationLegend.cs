/*
 * A COM-visible user control that shows the legend text in a read-only multiline text box filling
 * the control. It keeps its own height equal to the box's desired height. Layout is redone when
 * the control is resized and when the box reports a new desired height. In print mode, set
 * directly or through the printing calls, OnPaint also draws the box's content onto the control's
 * graphics.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ObroRo.CSS.CPRControls;
using ObroRo.CSS.CPRControls.InternalControls;
using ObroRo.CSS.ToolBox;

namespace ObroRo.CSS.CPRControls.DeviceAnnotationLegend
{
  [ComVisible(true), ProgId("RS10v1.DeviceAnnotationLegend"), ClassInterface(ClassInterfaceType.None)]
  [Guid("7AB5A9B2-15D9-404D-AE06-2C68FB4E2ED1")]
  public partial class DeviceAnnotationLegend : UserControl, IDeviceAnnotationLegend, IPrintObject, IPrintManagement
  {
    public DeviceAnnotationLegend()
    {
      // ResizeRedraw repaints the control on every resize, so the print-mode drawing in OnPaint is
      // redone at the new size.
      SetStyle(ControlStyles.ResizeRedraw, true);
      InitializeComponent();
      // The designer sets the box's desired height before subscribing to its change event, so this
      // call applies the starting height once.
      LegendTextBox_OnDesiredHeightChanged(_legendTextBox.DesiredHeight);
    }

    #region Printing
    
    public bool IsPrintMode
    {
      get { return _legendTextBox.IsPrintMode; }
      set { _legendTextBox.IsPrintMode = value; }
    }

    public void PrepareForPrinting()
    {
      IsPrintMode = true;
    }

    public void RestoreAfterPrinting()
    {
      IsPrintMode = false;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      if (IsPrintMode)
      {
        _legendTextBox.Draw(e.Graphics, ClientRectangle);
      }
    }

    #endregion Printing

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);
      LayoutControls();
    }

    void IDeviceAnnotationLegend.Invalidate(bool invalidateChildren)
    {
      Invalidate(invalidateChildren);
    }

    private void LegendTextBox_OnDesiredHeightChanged(int desiredHeight)
    {
      LayoutControls();
    }

    private void LayoutControls()
    {
      // Setting Height can raise OnResize, which calls back here. The second pass sets the same
      // height, so the layout settles.
      Height = _legendTextBox.DesiredHeight;
      // The box fills the width from its own left edge to the control's right edge, at the
      // control's full height.
      _legendTextBox.Size = new Size(Width - _legendTextBox.Left, Height);
    }

    public string LegendText
    {
      get { return _legendTextBox.Text; }
      set { _legendTextBox.Text = value; }
    }

    /// <summary>
    /// Registers the class.
    /// </summary>
    /// <param name="key">The key.</param>
    [ComRegisterFunction()]
    public static void RegisterClass(string key)
    {
      // Runs during COM registration of the assembly. The helper receives the registry key and the
      // executing assembly.
      ActiveXHelper.RegisterClass(key, Assembly.GetExecutingAssembly());
    }

    /// <summary>
    /// Unregisters the class.
    /// </summary>
    /// <param name="key">The key.</param>
    [ComUnregisterFunction()]
    public static void UnregisterClass(string key)
    {
      ActiveXHelper.UnregisterClass(key);
    }
  }
}
