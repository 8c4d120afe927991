namespace ObroRo.CSS.ToolBox.ServiceLocator.Abstract
{
    /// <summary>
    /// Gives the registered service on each lookup. T is covariant, so a factory of a service
    /// interface is kept as a factory of IService.
    /// </summary>
    public delegate T ServiceFactory<out T>() where T : class, IService;
}
