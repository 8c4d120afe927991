namespace ObroRo.CSS.ToolBox.FileCache
{
    /// <summary>
    /// A consumer's hold on a cached item.
    /// </summary>
    public interface ICachedItemReference
    {
        /// <summary>Ends the hold on the item.</summary>
        void Release();

        /// <summary>Marks the item obsolete, so the cache deletes it at the first opportunity.</summary>
        void MarkAbsolete();
    }
}
