using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using ObroRo.CodeStat.CaseMerge;
using ObroRo.CodeStat.CaseMerge.Actions;
using ObroRo.CodeStat.UI.CaseMerge.Model;
using ObroRo.CodeStat.UI.ImportAssistant.Model;
using ObroRo.CodeStatDataAccess.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator.Implementation;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ZalleNo;
using Xunit;
using ApplicationContext = ObroRo.LifeNetSettings.Abstract.ApplicationContext;

namespace ObroRo.Tests
{
    /// <summary>
    /// The import assistant's session (036) and the merge wizard's session (039), over cases held by case-file
    /// repository sessions (030) on case files made here.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class CaseMergeWizardTests : IDisposable
    {
        public CaseMergeWizardTests()
        {
            new StandardCodeStatServices("Case Review", string.Empty, ApplicationContext.CodeStat).RegisterAll();
        }

        public void Dispose()
        {
            new DefaultServices().RegisterAll();
        }

        /// <summary>A case file as the case-file stand-in holds one: the case XML with the patient's name and the incident location.</summary>
        private static ILNCaseFile NewCaseFile(string firstName, string lastName, string location)
        {
            var caseFile = new CaseFileClass();
            caseFile.XML.Data = "<LifeNetCase Reviewed=\"No\" Version=\"10.0\" Type=\"EMS\"><Cardiac />" +
                                "<Incident><IncidentID>INC-7</IncidentID><LocationName>" + location + "</LocationName></Incident>" +
                                "<Outcome><SurvivedToAdmission>0</SurvivedToAdmission><SurvivedToDischarge>0</SurvivedToDischarge>" +
                                "<SurvivedToED>0</SurvivedToED><SurvivedToOneYear>0</SurvivedToOneYear></Outcome>" +
                                "<Patient><PatientID>P-1</PatientID><PersonName><First>" + firstName + "</First><Last>" + lastName + "</Last></PersonName></Patient>" +
                                "</LifeNetCase>";
            return caseFile;
        }

        private static ICaseFileRepositorySession Open(ILNCaseFile caseFile, bool readOnly)
        {
            return new CaseFileRepository().OpenCase(Dispatcher.CurrentDispatcher, caseFile, readOnly, true);
        }

        /// <summary>The patient's name and the incident location as the case file holds them.</summary>
        private static string Read(ILNCaseFile caseFile)
        {
            using (var session = Open(caseFile, true))
            {
                var caseEntity = session.CaseEntity;
                return caseEntity.Patient.Name.FirstName + " " + caseEntity.Patient.Name.LastName + ", " + caseEntity.Incident.IncidentLocationName;
            }
        }

        [Fact]
        public void ImportAssistantSession_SplitsTheFieldsIntoCommonAndDiscrepant()
        {
            var imported = Open(NewCaseFile("Anna", "Berg", "Main street"), false);
            var existing = Open(NewCaseFile("Hanna", "Berg", "Main street"), false);
            // The database session is only handed on to the merge wizard; the comparison never calls it.
            var databaseSession = TestData.Refusing<IDatabaseRepositorySession>();

            var session = new ImportAssistantSession(databaseSession, imported.CaseEntity, existing.CaseEntity, true);

            Assert.Equal(new[] { "Anna/Hanna" }, session.DiscrepantFields.Select(f => f.FirstValueString + "/" + f.SecondValueString));
            Assert.Contains(session.CommonFields, f => f.FirstValueString == "Berg" && f.SecondValueString == "Berg");
            Assert.Contains(session.CommonFields, f => f.FirstValueString == "Main street");
            Assert.DoesNotContain(session.CommonFields, f => !f.IsResolved || string.IsNullOrEmpty(f.SecondValueString));
            Assert.Same(imported.CaseEntity, session.MergeContext.FirstCase);
        }

        [Fact]
        public void CaseMergeSession_SavesTheMergedCaseAsTheTargetSays()
        {
            // CreateNewCase (as the SDK merges two case files into a new one): the merged case is saved to the new
            // case's file; the originals are left alone.
            var firstFile = NewCaseFile("Anna", "Berg", "Main street");
            var secondFile = NewCaseFile("Hanna", "Berg", "Harbour");
            var newFile = NewCaseFile("", "", "");
            var first = Open(firstFile, false);
            var second = Open(secondFile, false);
            var target = Open(newFile, false);
            var deleted = new List<int>();
            var toNew = new CaseMergeSession(target, () => target.CaseEntity, deleted.Add, Resolve(first.CaseEntity, second.CaseEntity, Resolution.TakeFromFirstCase))
                        {
                            MergeTarget = MergeTarget.CreateNewCase
                        };
            Assert.True(toNew.CanMerge());
            toNew.Merge();

            Assert.Equal("Hanna Berg, Main street", Read(newFile));
            Assert.Equal("Anna Berg, Main street", Read(firstFile));
            Assert.Equal("Hanna Berg, Harbour", Read(secondFile));
            Assert.Empty(deleted);

            // ReplaceOriginalCases: the first case takes the merged values and is saved to its file; the second is handed
            // to the delete (a case file has none, so the test records it).
            var replace = new CaseMergeSession(second, () => { throw new NotSupportedException(); }, deleted.Add, Resolve(first.CaseEntity, second.CaseEntity, Resolution.TakeFromSecondCase))
                          {
                              MergeTarget = MergeTarget.ReplaceOriginalCases
                          };
            replace.Merge();

            Assert.Equal("Hanna Berg, Harbour", Read(firstFile));
            Assert.Equal(new[] { second.CaseEntity.Id.Persistent }, deleted);
        }

        /// <summary>The first name and the incident location differ: the name is taken from the second case.</summary>
        private static CaseMergeContext Resolve(ICaseEntity first, ICaseEntity second, Resolution location)
        {
            var context = CaseMergeManager.MergeCases(first, second, true);
            context.GetFields().Single(f => f.FirstValueString == first.Patient.Name.FirstName).Resolution = Resolution.TakeFromSecondCase;
            context.GetFields().Single(f => f.FirstValueString == first.Incident.IncidentLocationName).Resolution = location;
            return context;
        }
    }
}
