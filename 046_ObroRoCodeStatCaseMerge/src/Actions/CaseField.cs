using System.Diagnostics.CodeAnalysis;

using ObroRo.CSS.ToolBox.Localization;
using ObroRo.CodeStat.CaseMerge.Actions.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.CaseMerge.Actions
{
    /// <summary>
    /// Represents the comparison between Central fields of two patient case entities.
    /// </summary>
    internal abstract class CaseField : ICaseField
    {
        #region Constructor

        /// <summary>
        /// A null category or name is stored as an empty string, so readers of these properties
        /// never see null.
        /// </summary>
        protected CaseField(string fieldCategory, string fieldName)
        {
            this.FieldCategory = fieldCategory ?? string.Empty;
            this.FieldName = fieldName ?? string.Empty;
        }

        #endregion

        #region ICaseField Members

        /// <summary>
        /// Gets the localized category to which this case field belongs.
        /// </summary>
        public string FieldCategory { get; private set; }

        /// <summary>
        /// Gets the localized label of this case field.
        /// </summary>
        public string FieldName { get; private set; }

        /// <summary>
        /// Gets the string representation of the value in this case field as in the first of the compared cases.
        /// </summary>
        public string FirstValueString { get; protected set; }

        /// <summary>
        /// Gets the string representation of the value in this case field as in the second of the compared cases.
        /// </summary>
        public string SecondValueString { get; protected set; }

        #endregion

        #region IMergeAction Members

        /// <summary>
        /// Gets or sets the outcome of comparison of that Central field in all cases.
        /// </summary>
        public virtual Resolution Resolution { get; set; }

        /// <summary>
        /// Gets whether the case field has a resolution.
        /// </summary>
        public bool IsResolved
        {
            // Only Unspecified counts as unresolved. CanExecute mirrors this, so Execute is gated
            // on some resolution having been chosen.
            get { return this.Resolution != Resolution.Unspecified; }
        }

        /// <summary>
        /// Gets whether the first case field is deemed meaningful and can be taken.
        /// </summary>
        public virtual bool IsFirstCaseMeaningful
        {
            get
            {
                // Unspecified still counts as meaningful here. Only Indifferent and
                // TakeFromSecondCase exclude the first case, and derived classes may override
                // this.
                return
                    this.Resolution != Resolution.Indifferent &&
                    this.Resolution != Resolution.TakeFromSecondCase;
            }
        }

        /// <summary>
        /// Gets or sets whether the comparison views should hide this field.
        /// </summary>
        public bool IsHiddenFromComparisonViews { get; set; }

        /// <summary>
        /// Executes the case field action it is associated with.
        /// </summary>
        public abstract void Execute(ICaseEntity firstCase, ICaseEntity secondCase, ICaseEntity targetCase);

        /// <summary>
        /// Gets whether this action can be executed.
        /// </summary>
        public bool CanExecute
        {
            get { return this.IsResolved; }
        }

        #endregion

        #region Object Overrides

        public override string ToString()
        {
            // This produces Category.Name = "first"/"second". A null value string is shown as
            // empty quotes.
            return string.Format("{0}.{1} = \"{2}\"/\"{3}\"", FieldCategory, FieldName, FirstValueString ?? string.Empty, SecondValueString ?? string.Empty);
        }

        #endregion Object Overrides
    }
}
