/*
 * Compares the event providers configured for two cases and yields one merge action per provider.
 * Providers are paired by ProviderId, looking each of case1's up in case2's list. Those without a
 * partner on either side yield an action that copies the provider, and each pair yields a field
 * action marked Common or Discrepant by name and type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.CaseMerge.Actions;
using ObroRo.CodeStat.CaseMerge.Actions.Abstract;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;

namespace ObroRo.CodeStat.CaseMerge {
    public static partial class CaseMergeManager {
        /// <summary>
        /// An iterator, so the provider lists are read only when the result is first enumerated.
        /// </summary>
        public static IEnumerable<IMergeAction> DoMerge(string category, IEntity case1, IEntity case2) {
            IEventProviderList providers1 = case1.RepositorySession.ConfigurationAccessor.EventProviders;
            IEventProviderList providers2 = case2.RepositorySession.ConfigurationAccessor.EventProviders;

            var pairedProviders =
                from p in providers1
                select new {Provider1 = p, Provider2 = providers2.ByProviderId(p.ProviderId)}
                into pair
                where pair.Provider2 != null
                select new {pair.Provider1, pair.Provider2};
            // Materialized so the All checks below reuse one set of ByProviderId lookups rather
            // than repeating them for every provider tested.
            pairedProviders = pairedProviders.ToArray();

            // A provider counts as added when no pair holds that exact instance; Union also drops
            // duplicates under the entities' default equality.
            IEnumerable<IEventProviderEntity> addedProviders = providers1.Where(p => pairedProviders.All(pair => !ReferenceEquals(p, pair.Provider1))).Union(
                providers2.Where(p => pairedProviders.All(pair => !ReferenceEquals(p, pair.Provider2))));

            // The second argument is true when the provider comes from case1's list.
            foreach(IEventProviderEntity sourceProvider in addedProviders)
                yield return new InternalMergeAction((c) => CopyProvider(sourceProvider, c), providers1.Any(p => ReferenceEquals(p, sourceProvider)));
            foreach(var pair in pairedProviders) {
                IEventProviderEntity provider1 = pair.Provider1;
                IEventProviderEntity provider2 = pair.Provider2;
                // Ordinal comparison, so any difference in case or spacing, or in type, gives
                // Discrepant.
                bool isCommonName = provider1.Name.FirstName == provider2.Name.FirstName && provider1.Name.MiddleName == provider2.Name.MiddleName && provider1.Name.LastName == provider2.Name.LastName && provider1.Type == provider2.Type;
                yield return new FieldMergeAction(category, provider1.ProviderId, provider1, ResolveEventProviderLabel(provider1),
                                                  provider2, ResolveEventProviderLabel(provider2), isCommonName ? ComparisonResult.Common : ComparisonResult.Discrepant, (c, p) => CopyProvider((IEventProviderEntity) p, c));
            }
        }
    }
}
