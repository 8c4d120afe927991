/*
 * Reports whether an AutoFocusMode value is anything other than Disabled.
 */
namespace ObroRo.Common.Presentation.Behaviors
{
    public static class AutoFocusModeExtensions
    {
        public static bool IsAutoFocusEnabled(this AutoFocusMode mode)
        {
            return mode != AutoFocusMode.Disabled;
        }
    }
}
