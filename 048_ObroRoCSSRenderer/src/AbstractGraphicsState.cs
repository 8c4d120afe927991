namespace ObroRo.CSS.Renderer
{
    /// <summary>
    /// The Abstract Graphics State class.
    /// </summary>
    public abstract class AbstractGraphicsState
    {
    }
}
