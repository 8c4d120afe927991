using System.Windows;

namespace ObroRo.CodeStat.UI.Controls
{
	/// <summary>
	///   Provides a feasible <c>x:ClassModifier="public"</c> <see cref="ResourceDictionary" />.
	/// </summary>
	/// <seealso href="http://social.msdn.microsoft.com/Forums/en/wpf/thread/e80c2aef-4d14-43fa-9b9f-5c6bef7c88fa"/>
	public class LocalResourceDictionary : ResourceDictionary
	{
	}
}
