namespace ObroRo.CodeStatDataModel.Utils.Attributes
{
    using System;
    using ObroRo.CodeStatDataModel.Resources;

    /// <summary>
    /// An attribute that contains a textual alias for an enum constant for which it was specified.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class StringAliasAttribute : Attribute
    {
        /// <summary>
        /// A textual alias for an enum constant for which this attribute was specified.
        /// </summary>
        public string Alias { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringAliasAttribute" /> class.
        /// </summary>
        /// <param name="alias">A textual alias for an enum constant for which this attribute is specified.</param>
        /// <exception cref="System.ArgumentNullException">alias</exception>
        public StringAliasAttribute(string alias)
        {
            // Attribute constructors run when the attribute is read through reflection, so these
            // exceptions surface at that point, not at compile time.
            if (alias == null)
            {
                throw new ArgumentNullException("alias");
            }

            // Aliases are stored trimmed, so surrounding spaces never reach Alias and a
            // whitespace-only alias fails the length check.
            alias = alias.Trim();

            if (alias.Length == 0)
            {
                throw new ArgumentException(NonLocalizableStrings.AliasCannotBeEmpty);
            }

            this.Alias = alias;
        }
    }
}
