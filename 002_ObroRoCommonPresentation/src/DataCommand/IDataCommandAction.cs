namespace ObroRo.Common.Presentation.DataCommand
{
	/// <summary>
    /// Determines methods that are required to be considered as CommandAction.
    /// </summary>
    public interface IDataCommandAction
    {
        /// <summary>
        /// Updates given data by using specific action.
        /// e.g. use data.Add() to insert a data.
        /// </summary>
        /// <param name="originalValue">The original value to update.</param>
        /// <returns>State of the data after the action is applied.</returns>
        /// <exception cref="System.ArgumentException">If not successful.</exception>
        object UpdateValue(object originalValue);
    }

}
