/*
 * Lists three shortcut kinds: none, edit and add.
 */
namespace ObroRo.CSS.CPRControls.CPRPeriodTable.AutoCompleteGridCell
{
    internal enum AutoCompleteShortcut
    {
        None,
        Edit,
        Add
    }
}
