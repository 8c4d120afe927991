using System.Diagnostics.CodeAnalysis;
using ObroRo.Common.Presentation.Core;

namespace ObroRo.CodeStat.Presentation.Core
{
	/// <summary>
	/// General-purpose V.M. base class that supports asynchronous tasks but has no internal
	/// dependency injection and is not responsible for creating child V.Ms.
	/// </summary>
	[SuppressMessage(category:"Microsoft.Maintainability", checkId:"CA1506", Justification =
		"This class involves lots of code due to the type of platform-wide functionality that it provides.")]
	public abstract class ChildAsyncViewModel
		: AsyncViewModel
	{
		private readonly IRootContext _rootContext;

		/// <summary>
		/// Constructs an instance based on core aggregated services.
		/// </summary>
		protected ChildAsyncViewModel(IRootContext rootContext)
			: base(rootContext.AsyncTaskManager)
		{
			// rootContext is already dereferenced in the base call, so a null argument throws
			// NullReferenceException before this point. The child shares the root's
			// AsyncTaskManager.
			_rootContext = rootContext;
		}

		/// <summary>
		/// Gets the global context object that is connected to this child.
		/// </summary>
		public IRootContext RootContext
		{
			get { return _rootContext; }
		}
	}
}
