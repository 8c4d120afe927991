/*
 * Unwraps an SDK object into its data-model entity by casting it to a provider of that entity
 * type; null or non-provider objects raise ArgumentException.
 */
using System;
using ObroRo.SDK.CaseModel;
using ObroRo.SDK.Resources;
namespace ObroRo.SDK.Utils
{
    internal static class EntityHelper
    {
        public static TDalEntity GetDalEntity<TDalEntity>(this ISdkEntity sdkEntity)
        {
            var provider = sdkEntity as IDataModelEntityProvider<TDalEntity>;
            if (provider == null)
            {
                throw new ArgumentException(LocalizableStrings.InvalidEntityError, "sdkEntity");
            }

            return provider.Entity;
        }
    }
}
