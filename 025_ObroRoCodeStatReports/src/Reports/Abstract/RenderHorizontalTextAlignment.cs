namespace ObroRo.CodeStat.Reports.Reports.Abstract
{
    /// <summary>
    /// Enum that specifies horizontal text alignment
    /// </summary>
    internal enum RenderHorizontalTextAlignment
    {
        /// <summary>
        ///   Specifies none, uninitialized state.
        /// </summary>
        None,

        /// <summary>
        ///   Specifies centered text alignment.
        /// </summary>
        Center,

        /// <summary>
        ///   Specifies left aligned text.
        /// </summary>
        Left,

        /// <summary>
        ///   Specifies right aligned text.
        /// </summary>
        Right
    }

    /// <summary>
    /// Enum that specifies vertical text alignment
    /// </summary>
    internal enum RenderVerticalTextAlignment
    {
        /// <summary>
        ///   Specifies none, uninitialized state.
        /// </summary>
        None,

        /// <summary>
        ///   Specifies a text block to be in the middle vertically.
        /// </summary>
        Middle,

        /// <summary>
        ///   Specifies the bottom of the area.
        /// </summary>
        Bottom,

        /// <summary>
        ///   Specifies the top of the area.
        /// </summary>
        Top
    }
}
