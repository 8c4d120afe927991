// Runtime-only stand-in for PresentationFramework (WPF, which Mono lacks): the button that closed a message box.
namespace System.Windows
{
    public enum MessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7
    }
}
