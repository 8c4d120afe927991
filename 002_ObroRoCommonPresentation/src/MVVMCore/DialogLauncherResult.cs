namespace ObroRo.Common.Presentation.MVVMCore
{
    /// <summary>
    /// Enumerants that define result of blocking call of dialog showing methods in terms of how exactly dialog was launched.
    /// </summary>
    public enum DialogLauncherResult
    {
        /// <summary>
        /// Either dialog launching is not attempted or is in the middle of launch.
        /// </summary>
        None,
        /// <summary>
        /// Trying to launch dialog but OnClose is launched already and it pends Close in timer.
        /// Therefore, dialog launching is nullified.
        /// </summary>
        DialogLaunchingIsFailed,
        /// <summary>
        /// Dialog is launched and its result is false.
        /// </summary>
        DialogResultIsFalse,
        /// <summary>
        /// Dialog is launched and its result is a Ok or something like this.
        /// </summary>
        DialogResultIsTrue
    }
}
