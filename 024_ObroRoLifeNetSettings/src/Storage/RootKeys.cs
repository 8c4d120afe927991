namespace ObroRo.LifeNetSettings.Storage
{
    /// <summary>
    /// The root keys for registry.
    /// </summary>
    public enum RootKeys
    {
        /// <summary>
        /// The unknown root key.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The HKEY_CLASSES_ROOT
        /// </summary>
        ClassesRoot = 1,

        /// <summary>
        /// The HKEY_CURRENT_USER
        /// </summary>
        CurrentUser = 2,

        /// <summary>
        /// The HKEY_LOCAL_MACHINE
        /// </summary>
        LocalMachine = 3
    }
}
