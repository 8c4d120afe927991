// Runtime-only stand-in for PresentationFramework (WPF, which Mono lacks): the buttons of a message box.
namespace System.Windows
{
    public enum MessageBoxButton
    {
        OK = 0,
        OKCancel = 1,
        YesNoCancel = 3,
        YesNo = 4
    }
}
