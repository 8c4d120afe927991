/*
 * Lists image formats for COM clients with implicit values, Unknown 0 through Tiff 6.
 */
using System.Runtime.InteropServices;

namespace ObroRo.SDK.Types
{
    [ComVisible(true)]
    [Guid("597C4287-917C-470D-BBEA-B3FE7EC6AD9B")]
    public enum SdkImageFormat
    {
        Unknown,

        Bmp,

        Emf,

        Gif,
        
        /// <summary>
        /// Jpeg still has value 4 despite its Obsolete mark, and Png and Tiff keep 5 and 6.
        /// </summary>
        [System.Obsolete("JPEG format is primarily for photographic images. When working with the SDK, it is recommended to use EMF (vector) or PNG (raster) formats.")]
        Jpeg,

        Png,

        Tiff
    }
}
