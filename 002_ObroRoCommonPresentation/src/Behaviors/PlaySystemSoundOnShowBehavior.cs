/*
 * Plays a system sound each time an element becomes visible. Setting the attached SystemSound to a
 * non-null value hooks the element's IsVisibleChanged event, and setting it to null unhooks it.
 * The handler reads the sound back from the element when it fires.
 */
using System.Media;
using System.Windows;

namespace ObroRo.Common.Presentation.Behaviors
{
    public static class PlaySystemSoundOnShowBehavior
    {
        /// <summary>
        /// Identifies the SystemSound attached behavior property.
        /// Setting this property on displayable element will cause this system sound to be played when the element is shown (visibility is changed to Visible).
        /// </summary>
        public static readonly DependencyProperty SystemSoundProperty =
            DependencyProperty.RegisterAttached("SystemSound", typeof(SystemSound), typeof(PlaySystemSoundOnShowBehavior),
                new UIPropertyMetadata(null, SystemSoundChanged));

        public static SystemSound GetSystemSound(DependencyObject target)
        {
            return (SystemSound)target.GetValue(SystemSoundProperty);
        }

        public static void SetSystemSound(DependencyObject target, SystemSound value)
        {
            target.SetValue(SystemSoundProperty, value);
        }

        private static void SystemSoundChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            UIElement uiElement = target as UIElement;
            if (uiElement != null)
            {
                if (args.NewValue != null)
                {
                    // Removing before adding keeps a single subscription when the sound changes
                    // from one non-null value to another, so the sound plays once per show.
                    uiElement.IsVisibleChanged -= ElementIsVisibleChanged;
                    uiElement.IsVisibleChanged += ElementIsVisibleChanged;
                }
                else
                {
                    uiElement.IsVisibleChanged -= ElementIsVisibleChanged;
                }
            }
        }

        private static void ElementIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            // Only a hidden-to-visible transition plays the sound; hiding does nothing.
            if (!(bool)args.OldValue && (bool)args.NewValue)
            {
                // The sound is read at play time, so the most recently assigned sound is used.
                var soundToPlay = GetSystemSound(sender as DependencyObject);
                if (soundToPlay != null)
                {
                    soundToPlay.Play();
                }
            }
        }

    }
}
