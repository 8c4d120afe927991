namespace ObroRo.Common.Presentation.UISettings
{
    using System;

    /// <summary>
    /// Specifies that property is bound with UI Props bag.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class BoundWithUIPropertyBagAttribute : Attribute
    {
        /// <summary>
        /// Specifies default value of the property that will be used if the property is not defined in the bag.
        /// </summary>
        public String DefaultValue { get; set; }
    }
}
