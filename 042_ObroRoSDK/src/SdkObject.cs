using System;
using System.Linq;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.SDK.Attributes;
using ObroRo.SDK.Exceptions;
using ObroRo.SDK.Resources;

namespace ObroRo.SDK
{
    /// <summary>
    /// Represents the base non-disposable type for all SDK types.
    /// </summary>
    [Feature(global::Common.FeatureKey.Abstract.TraitTypeEnum.SpecialIsKeyExpired, ShouldBeDisabled = true)]
    [Feature(global::Common.FeatureKey.Abstract.TraitTypeEnum.SpecialIsKeyValid)]
    [Feature(global::Common.FeatureKey.Abstract.TraitTypeEnum.Sdk)]
    public abstract class SdkObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SdkObject"/> class.
        /// </summary>
        /// <exception cref="SdkNotInitializedException">SDK is not initialized. See <see cref="SdkInitializer.Initialize(string, Version)"/>.</exception>
        /// <exception cref="InvalidOperationException">A type is not allowed to use based on the feature key. Disabled features can be reviewed with <see cref="IsSdkTypeAllowed"/>.</exception>
        protected SdkObject()
        {
            // GetType gives the runtime type, so the derived class's attributes and those
            // inherited from here are checked. This happens before any derived constructor body
            // runs.
            EnsureCanUseSdkType(GetType());
        }

        /// <summary>
        /// Ensures that SDK type is allowed to use based on whether SDK is initialized and is the feature enabled in the feature key,
        /// or throws an exception if any of those conditions are not met.
        /// </summary>
        /// <param name="type">The SDK type to check.</param>
        internal static void EnsureCanUseSdkType(Type type)
        {
            // Initialization is checked first, so an uninitialized SDK reports that rather than a
            // feature error.
            if (!SdkInitializer.IsInitialized)
                throw new SdkNotInitializedException(LocalizableStrings.SdkNotInitializedError);
            if (!IsSdkTypeAllowed(type))
                throw new InvalidOperationException(LocalizableStrings.FeatureIsDisabledInFeatureKeyError);
        }

        /// <summary>
        /// Determines whether a type is allowed to use based on the feature key information.
        /// </summary>
        /// <param name="type">The type to check for being allowed to use.</param>
        /// <returns>
        /// <c>true</c> if the type is allowed to use; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsSdkTypeAllowed(Type type)
        {
            var sdkType = typeof(SdkObject);
            // A type outside the SdkObject hierarchy must also pass SdkObject's own rules. The
            // recursive call on SdkObject stops at the first condition. Subclasses get those rules
            // through the inherited attributes instead.
            if (!type.Equals(sdkType) && !type.IsSubclassOf(sdkType) && !IsSdkTypeAllowed(sdkType))
                return false;

            var featureAttributes = type.GetCustomAttributes(typeof(FeatureAttribute), true).OfType<FeatureAttribute>().ToArray();
            var featureKeyInfo = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo;
            // Every attribute must hold. An enabled feature passes unless ShouldBeDisabled is set,
            // and a disabled feature passes only when it is set. A type with no attributes is
            // allowed.
            return featureAttributes.All(f => featureKeyInfo.IsEnabled(f.Feature) ^ f.ShouldBeDisabled);
        }
    }
}
