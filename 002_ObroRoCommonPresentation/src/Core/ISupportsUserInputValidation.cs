using System.Windows.Controls;

namespace ObroRo.Common.Presentation.Core
{
    /// <summary>
    /// Define interface to support user input values validation operations.
    /// </summary>
    public interface ISupportsUserInputValidation
    {
        /// <summary>
        /// Method to validate all the data user has entered.
        /// </summary>
        /// <returns> True if validation has succeeded. </returns>
        bool ValidateUserInput();
        
        /// <summary>
        /// Apply any database changes due to data updates.
        /// </summary>
        void ApplyChanges();
        
        /// <summary>
        /// Get the last validation result.
        /// </summary>
        bool LastValidationResult{get;}
        
    }
}
