using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.CaseMerge;
using ObroRo.CodeStat.CaseMerge.Actions.Abstract;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;


namespace ObroRo.CodeStat.UI.ImportAssistant.Model
{
    /// <summary>
    /// Holds the two compared cases and splits the merge context fields into common and discrepant
    /// sets once, at construction.
    /// </summary>
    public class ImportAssistantSession
    {
        #region Constructor

        public ImportAssistantSession(IDatabaseRepositorySession repositorySession, ICaseEntity importingCase, ICaseEntity preExistingCase, bool isDuplicatedByPatientAndIncidentIds)
        {
            // All three references are required. The duplicate flag is stored as given and never
            // recomputed here.
            if (repositorySession == null)
                throw new ArgumentNullException("repositorySession");
            if (importingCase == null)
                throw new ArgumentNullException("importingCase");
            if (preExistingCase == null)
                throw new ArgumentNullException("preExistingCase");

            RepositorySession = repositorySession;
            ImportedCase = importingCase;
            PreExistingCase = preExistingCase;
            IsDuplicatedByPatientAndIncidentIds = isDuplicatedByPatientAndIncidentIds;

            // Get the CaseMergeContext
            MergeContext = CaseMergeManager.MergeCases(importingCase, preExistingCase, true);
            // Both sets are materialised with ToArray, so later changes to the merge context do
            // not show. A resolved field with an empty value on either side is in neither set.
            // Hidden fields are excluded only from the common set, so an unresolved hidden field
            // is still discrepant.
            var allFields = MergeContext.GetFields();

            // Get the common fields, i.e. those who aren't marked as hidden from comparison and are resolved.
            CommonFields = allFields.Where(f => !f.IsHiddenFromComparisonViews && f.IsResolved && !String.IsNullOrEmpty(f.FirstValueString) && !String.IsNullOrEmpty(f.SecondValueString)).ToArray();

            // Get the discrepant fields, i.e. those who are not resolved.
            DiscrepantFields = allFields.Where(f => !f.IsResolved).ToArray();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the repository session hosting the new case.
        /// </summary>
        public IDatabaseRepositorySession RepositorySession { get; private set; }

        /// <summary>
        /// Gets the merge context hosting the case to merge.
        /// </summary>
        public CaseMergeContext MergeContext  { get; private set; }

        /// <summary>
        /// Gets the imported <see cref="ICaseEntity"/>.
        /// </summary>
        public ICaseEntity ImportedCase { get; private set; }

        /// <summary>
        /// Gets the pre-existing <see cref="ICaseEntity"/> that the <see cref="ImportedCase"/> is cognate to.
        /// </summary>
        public ICaseEntity PreExistingCase { get; private set; }

        /// <summary>
        /// Gets the <see cref="ICaseField"/> that have the same data in both cases, i.e. those <see cref="ICaseField.IsResolved"/> but not <see cref="ICaseField.IsHiddenFromComparisonViews"/>.
        /// </summary>
        public IEnumerable<ICaseField> CommonFields  { get; private set; }

        /// <summary>
        /// Gets the sub-set of <see cref="ICaseField"/> with discrepant data between both cases, i.e. those not <see cref="ICaseField.IsResolved"/>.
        /// </summary>
        public IEnumerable<ICaseField> DiscrepantFields { get; private set; }

        /// <summary>
        /// Gets a value indicating if the cognate case has been detected as a duplicate of the imported case by their patient and incident identifiers.
        /// </summary>
        public bool IsDuplicatedByPatientAndIncidentIds { get; private set; }
        #endregion
    }
}
