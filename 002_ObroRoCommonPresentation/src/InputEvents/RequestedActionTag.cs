/*
 * Member-less marker; definitions compare tags by reference identity only.
 */
namespace ObroRo.Common.Presentation.InputEvents
{
  public class RequestedActionTag
  {
    //======================================================================
    public RequestedActionTag()
    {
    }
  }
}
