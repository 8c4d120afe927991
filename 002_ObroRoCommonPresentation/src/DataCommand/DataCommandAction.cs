using System;
using System.Windows.Markup;

namespace ObroRo.Common.Presentation.DataCommand
{
    /// <summary>
    ///   Base class for data command actions.
    /// </summary>
    [MarkupExtensionReturnType(typeof(IDataCommandAction))]
    public abstract class DataCommandAction : MarkupExtension, IDataCommandAction
    {
        /// <summary>
        ///   This method provides an implementation for supporting
        ///   the use of this class in XAML.
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns>
        ///   Returns this object's reference.
        /// </returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning the instance lets an action written in XAML markup-extension syntax be
            // used directly as the IDataCommandAction, as the MarkupExtensionReturnType attribute
            // declares.
            return this;
        }

        #region IDataCommandAction Members
        /// <summary>
        ///   This method must be overridden in a derived class.
        ///   It provides the update value required for use
        ///   in the DataCommand Context.
        /// </summary>
        /// <param name="originalValue">
        ///   The value that needs to be updated.
        /// </param>
        public abstract object UpdateValue(object originalValue);
        #endregion
    }
}
