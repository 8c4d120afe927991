// Runtime-only stand-in for PresentationFramework (WPF, which Mono lacks): the icon of a message box.
namespace System.Windows
{
    public enum MessageBoxImage
    {
        None = 0,
        Hand = 16,
        Stop = 16,
        Error = 16,
        Question = 32,
        Exclamation = 48,
        Warning = 48,
        Asterisk = 64,
        Information = 64
    }
}
