#region Using Directives

using System;

#endregion

namespace ObroRo.Common.Presentation.MVVMCore
{
    /// <summary>
    /// Used by View Model classes, specifically the ViewModelBase, to indicate that the underlying property
    /// is dependent on the given base property. This way the ViewModelBase can properly find all dependent
    /// properties by name and fire their Property Changed events.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
    public sealed class DependsOnPropertyAttribute : Attribute
    {
        /// <summary>
        /// Matched as a plain string against public property names. A misspelling is caught only by
        /// VerifyDependencyGraphPropertyNames in DEBUG builds.
        /// </summary>
        public string PropertyName { get; private set; }

        public DependsOnPropertyAttribute(string propertyName)
        {
            // Empty names are rejected too, with the same exception type as null.
            if (string.IsNullOrEmpty(propertyName))
                throw new ArgumentNullException("propertyName");

            PropertyName = propertyName;
        }
    }
}
