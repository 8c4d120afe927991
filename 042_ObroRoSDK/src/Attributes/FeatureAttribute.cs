using System;
using Common.FeatureKey.Abstract;

namespace ObroRo.SDK.Attributes
{
    /// <summary>
    /// Provides initial information about a type of a feature that is being validated against feature key information.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    internal sealed class FeatureAttribute : Attribute
    {
        /// <summary>
        /// AllowMultiple lets one class require several features. Inherited lets subclasses carry
        /// their base's rules. Every rule must hold for the type to be allowed.
        /// </summary>
        private readonly TraitTypeEnum _feature;
        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureAttribute"/> class.
        /// </summary>
        /// <param name="feature">The feature to be validated.</param>
        public FeatureAttribute(TraitTypeEnum feature)
        {
            _feature = feature;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the feature should be validated to be disabled.
        /// </summary>
        public bool ShouldBeDisabled { get; set; }

        /// <summary>
        /// Gets the feature.
        /// </summary>
        public TraitTypeEnum Feature { get { return _feature; } }
    }
}
