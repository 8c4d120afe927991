using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Drawing;

namespace ObroRo.Common.Presentation.Core
{
    /// <summary>
    /// Provides access to WPF (WPF is based on DirectX) version of the standard Windows system icons.
    /// Once created the returned bitmaps are cached locally in the instance of WPFSystemIcons. Subsequent accesses to
    /// the same icon will return the same bitmap.
    /// </summary>
    /// <example>
    /// How to use:
    /// <code>
    ///  WPFSystemIcons systemIcons = new WPFSystemIcons();
    ///  this.Logo = systemIcons.Information;
    ///  // Now the bitmap is cached locally and shared between forms/usercontrols
    ///            
    /// </code>
    /// </example>
    public class WPFSystemIcons
    {
        #region Private fields

        // Backing fields for the icon bitmaps
        private BitmapSource _application;
        private BitmapSource _asterisk;
        private BitmapSource _error;
        private BitmapSource _exclamation;
        private BitmapSource _hand;
        private BitmapSource _information;
        private BitmapSource _question;
        private BitmapSource _warning;
        private BitmapSource _winLogo;
        private BitmapSource _shield;

        #endregion Private fields

        /// <summary>
        /// Converts a GDI icon handle into a WPF bitmap. Freezing makes the bitmap immutable, so
        /// one cached instance can be shared by many elements and used from threads other than the
        /// one that created it.
        /// </summary>
        private static BitmapSource CreateFrozenBitmapSourceFromIcon(Icon icon)
        {
            BitmapSource result = Imaging.CreateBitmapSourceFromHIcon(
                icon.Handle,                            // HICON icon.Handle
                Int32Rect.Empty,                        // Taken from Microsoft documentation example.
                BitmapSizeOptions.FromEmptyOptions()    // Taken from Microsoft documentation example.
                );

            // Freeze throws on a source that cannot be frozen, so it is only attempted when
            // CanFreeze allows it.
            if (result.CanFreeze)
            {
                // Freeze the source for better performance and threadsafety
                result.Freeze();
            }

            return result;
        }

        /// <summary>
        /// Fills the given backing field on first access and returns the same bitmap on every later
        /// access. The icon is converted only while the field is still null.
        /// </summary>
        private static BitmapSource GetCachedBitmapSourceFromIcon(ref BitmapSource field, Icon icon)
        {
            // ??= evaluates the conversion only when the field is null and then stores the result,
            // so a field that is already filled is never rebuilt.
            return field ??= CreateFrozenBitmapSourceFromIcon(icon);
        }


        // Return cached values or fill the cache and return the value.
        #region Icon properties

        public BitmapSource Application => GetCachedBitmapSourceFromIcon(ref _application, SystemIcons.Application);

        public BitmapSource Asterisk => GetCachedBitmapSourceFromIcon(ref _asterisk, SystemIcons.Asterisk);

        public BitmapSource Error => GetCachedBitmapSourceFromIcon(ref _error, SystemIcons.Error);

        public BitmapSource Exclamation => GetCachedBitmapSourceFromIcon(ref _exclamation, SystemIcons.Exclamation);

        public BitmapSource Hand => GetCachedBitmapSourceFromIcon(ref _hand, SystemIcons.Hand);


        public BitmapSource Information => GetCachedBitmapSourceFromIcon(ref _information, SystemIcons.Information);

        public BitmapSource Question => GetCachedBitmapSourceFromIcon(ref _question, SystemIcons.Question);


        public BitmapSource Warning => GetCachedBitmapSourceFromIcon(ref _warning, SystemIcons.Warning);


        public BitmapSource WinLogo => GetCachedBitmapSourceFromIcon(ref _winLogo, SystemIcons.WinLogo);


        public BitmapSource Shield => GetCachedBitmapSourceFromIcon(ref _shield, SystemIcons.Shield);

        #endregion Icon properties
    }
}
