namespace ObroRo.CodeStat.UI.Controls.BusinessLogic
{
    using System.Windows.Threading;
    using CodeStatDataModel;
    using CodeStatDataModel.Entities.Abstract;
    using CSS.ToolBox.ReferenceCounting;

    /// <summary>
    /// Gives a pane the case it shows, loaded again in the given mode, so that the pane can save its changes at once.
    /// The caller disposes the reference it gets back.
    /// </summary>
    public interface ICaseProvider
    {
        RefCounted<ICaseEntity> ReloadCase(Dispatcher uiThreadDispatcher, EntityLoadMode loadMode);
    }
}
