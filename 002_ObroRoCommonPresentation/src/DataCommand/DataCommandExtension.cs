using System;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;

namespace ObroRo.Common.Presentation.DataCommand
{
    /// <summary>
    /// Allows to declare instances of <see cref="ICommand"/> which can update the source of a binding expression. Please
    /// consider using <see cref="Behaviors.BindingHelperCollection"/> and <see cref="Behaviors.BindingHelper"/> to update
    /// multiple bindings.
    /// </summary>
    /// <example>
    /// <code>
    ///     <Button Content="Click me" Command="{p:DataCommand {p:ValueSwitch To=true}, Property={Binding IsActive}}"/>
    /// </code>
    /// </example>
    /// <remarks>
    /// XAML declarations are usually cached and shared among instances, so the command returned by this extension
    /// behaves in a write-once-read-optimized copy-on-write way. The Action and CanExecute properties are thread-safe
    /// to write once and multiple threads can read it. Setting those properties doesn't provide type safety of the updating
    /// action use. The Property is being automatically updated via XAML binding one property at a time and not thread-safe.
    /// </remarks>
    [ContentProperty("Action")]
    [MarkupExtensionReturnType(typeof(System.Windows.Input.ICommand))]
    public class DataCommandExtension : MarkupExtension
    {
        public DataCommandExtension()
        {
            // Empty
        }

        /// <summary>
        /// Positional form used by {p:DataCommand {…}}, where the first argument is the action.
        /// </summary>
        public DataCommandExtension(IDataCommandAction action)
        {
            Action = action;
        }

        public IDataCommandAction Action { get; set; }

        public BindingBase CanExecute { get; set; }

        [ConstructorArgument("action")]
        public BindingBase Property { get; set; }

        /// <summary>
        /// Every use creates its own command with its own bindings. Without a CanExecute binding,
        /// the command is enabled whenever Action is set.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new DataCommandImpl(Action, Property, CanExecute);
        }
    }
}
