using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.CaseMerge
{
    /// <summary>
    /// Classe fournissant des méthodes relatives à la fusion de cas
    /// </summary>
    public static partial class CaseMergeManager
    {
        #region Méthodes publiques

        /// <summary>
        /// Fusionne deux cas et retourne le rapport de fusion.
        /// </summary>
        public static CaseMergeContext MergeCases(ICaseEntity firstCase, ICaseEntity secondCase, bool isFirstCaseOriginSysalio = true)
        {
            // Si les deux cas n'appartiennent pas à la même session de sauvegarde, on vérifie leur compatibilité
            if (firstCase.RepositorySession != secondCase.RepositorySession)
            {
                // Only cases from different repository sessions are checked; two cases from the
                // same session skip this check.
                CheckCasesCompatibility(firstCase, secondCase);
            }

            // The flag passes to field enumeration to mark which case has the Sysalio origin; by
            // default it is the first case.
            return new CaseMergeContext(firstCase, secondCase, EnumerateCaseFields(firstCase, secondCase, isFirstCaseOriginSysalio));
        }
        #endregion Méthodes publiques
    }
}
