/*
 * A collection of suggestion strings that adds a SaveChanges call and a Changed event to the
 * standard ICollection members.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace ObroRo.CSS.CPRControls.AutoSuggestion
{
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "According to the framework design guidelines, this interface should not have a name that ends with 'Collection'.")]
    public interface ISuggestionList : ICollection<string>
    {
        /// <summary>
        /// AutoCompleteComboBoxWPF calls this immediately after each Add of entered text.
        /// </summary>
        void SaveChanges();

        event EventHandler Changed;
    }
}
