/*
 * Builds the in-memory fixtures the tests share. A Session acts as both repository session and
 * configuration accessor. Cases made through NewCase therefore get their field definitions,
 * settings and selection lists from a tree manager the session builds over itself, with no
 * database behind it. Refusing and Forwarding wrap an interface type in a remoting transparent
 * proxy: the first turns every call into a NotSupportedException, the second answers calls from a
 * table of method names and passes the rest to a wrapped object or returns defaults. CaseFilter
 * and CprFigures are plain property holders that carry fixed values into report code.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Threading;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.Interop.CprAnalysis;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Tests
{
    /// <summary>
    /// What several tests share: cases made in memory, and objects that refuse every call.
    /// </summary>
    internal static class TestData
    {
        /// <summary>
        /// The repository session a case lives in (the program has the database and the case-file
        /// sessions); field definitions are made on first use.
        /// </summary>
        private sealed class Session : IRepositorySession, IConfigurationAccessor
        {
            /// <summary>
            /// Built in the constructor over this session itself, so every entity it creates
            /// resolves its configuration back through this object.
            /// </summary>
            private readonly GenericEntityTreeManager _configuration;
            /// <summary>
            /// Caches custom field definitions by field id. Asking twice for one field yields the
            /// same instance, so changes made to it persist for the life of the session; predefined
            /// definitions, settings and selection lists are instead made anew on each call.
            /// </summary>
            private readonly Dictionary<DataEntryField, ICustomFieldDefinitionEntity> _customFields = new Dictionary<DataEntryField, ICustomFieldDefinitionEntity>();

            public Session(CaseStorageType storageType)
            {
                StorageType = storageType;
                _configuration = new GenericEntityTreeManager(this, true);
            }

            /// <summary>
            /// No case data store: code that reaches for case data through this session gets null.
            /// </summary>
            public ICaseDataAccessor CaseDataAccessor { get { return null; } }
            /// <summary>
            /// The session is its own configuration accessor, so the Get methods below serve every
            /// configuration lookup made through it.
            /// </summary>
            public IConfigurationAccessor ConfigurationAccessor { get { return this; } }
            public bool IsRepositoryWritable() { return true; }
            public string UserFullName { get { return "Tester"; } }
            /// <summary>
            /// Captured when the session is constructed: Dispatcher.CurrentDispatcher returns the
            /// dispatcher of the constructing thread, creating one if that thread has none.
            /// </summary>
            public Dispatcher SessionDispatcher { get; } = Dispatcher.CurrentDispatcher;
            public CaseStorageType StorageType { get; private set; }

            /// <summary>
            /// The synchronize calls do nothing, so configuration stays exactly as this class
            /// builds it.
            /// </summary>
            public void SynchronizeProviders(SynchronizationOptions options) { }
            public void SynchronizeFieldDefinitions(SynchronizationOptions options) { }
            public void SynchronizeSelectionItemList(SelectionItemCategory category, SynchronizationOptions options) { }
            public void SynchronizeSettings(SynchronizationOptions options) { }
            public void SynchronizeAll(SynchronizationOptions options) { }
            public IEventProviderList EventProviders { get { return null; } }
            public ISettingsEntity Settings
            {
                // A new SettingsEntity on every read, so a change made to one instance is not seen
                // by the next read; only Organization is filled in.
                get { return new SettingsEntity(_configuration) { Organization = "Organization" }; }
            }

            public IPredefinedFieldDefinitionEntity GetPredefinedFieldDefinition(DataEntryField fieldId)
            {
                // A new definition on every call; unlike custom field definitions these are not
                // cached.
                return new PredefinedFieldDefinitionEntity(_configuration, fieldId, true, true, 100);
            }

            public ICustomFieldDefinitionEntity GetCustomFieldDefinition(DataEntryField fieldId)
            {
                ICustomFieldDefinitionEntity definition;
                // Example: the first call for a field creates the definition and stores it; a
                // second call finds it in _customFields and returns that same object.
                if (!_customFields.TryGetValue(fieldId, out definition))
                    _customFields[fieldId] = definition = new CustomFieldDefinitionEntity(_configuration, fieldId);
                return definition;
            }

            public ISelectionItemList GetSelectionItemList(SelectionItemCategory category)
            {
                // A new list per call, made from the category over the session's tree manager.
                return new SelectionItemList(_configuration, category);
            }
        }

        /// <summary>
        /// A new session of the given storage type, for cases that share one.
        /// </summary>
        public static IRepositorySession NewSession(CaseStorageType storageType)
        {
            // Each call makes an independent session; pass one session to
            // NewCase(IRepositorySession) for cases that must share custom field definitions.
            return new Session(storageType);
        }

        /// <summary>
        /// A new case in a session of the given storage type.
        /// </summary>
        public static CaseEntity NewCase(CaseStorageType storageType = CaseStorageType.Hospital)
        {
            // Each call builds its own session, so two cases made this way share no configuration.
            return NewCase(NewSession(storageType));
        }

        /// <summary>
        /// A new case in the session.
        /// </summary>
        public static CaseEntity NewCase(IRepositorySession session)
        {
            // Each case gets its own tree manager, but cases on the same session reach the same
            // configuration through it.
            return new CaseEntity(new GenericEntityTreeManager(session, true));
        }

        /// <summary>
        /// An object of the interface T that refuses every call (NotSupportedException naming the member).
        /// </summary>
        public static T Refusing<T>()
        {
            // T must be an interface or a MarshalByRefObject type, since RealProxy can only build
            // transparent proxies for those.
            return (T)new Refuses(typeof(T)).GetTransparentProxy();
        }

        private sealed class Refuses : RealProxy
        {
            public Refuses(Type type) : base(type)
            {
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // Returning the exception inside the message makes the proxy throw it at the
                // caller; for a property, the name is the accessor's, such as get_Name.
                return new ReturnMessage(new NotSupportedException(call.MethodName), call);
            }
        }
    }

    /// <summary>
    /// Answers the calls named in its table and hands the others to the object it wraps (none: the
    /// default value).
    /// </summary>
    internal sealed class Forwarding : RealProxy
    {
        /// <summary>
        /// May be null; unanswered calls then return the return type's default instead of being
        /// forwarded.
        /// </summary>
        private readonly object _target;
        /// <summary>
        /// Keyed by method name alone, so overloads share one answer and a property must be entered
        /// under its accessor name, such as get_Count.
        /// </summary>
        private readonly IDictionary<string, object> _answers;

        private Forwarding(Type type, object target, IDictionary<string, object> answers) : base(type)
        {
            _target = target;
            _answers = answers;
        }

        public static T Create<T>(T target, IDictionary<string, object> answers)
        {
            return (T)new Forwarding(typeof(T), target, answers).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var method = (MethodInfo)call.MethodBase;
            object value;
            // A table entry wins even when a target is present.
            if (!_answers.TryGetValue(method.Name, out value))
            {
                // Without a target, value-type returns get a boxed default, for example 0 for int
                // or false for bool; void and reference returns get null.
                value = _target != null ? method.Invoke(_target, call.Args)
                      : method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
            }
            // The out-argument array is null with a count of 0, so the caller receives only the
            // return value.
            return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
        }
    }

    /// <summary>
    /// The filter the cases of a summary report were selected with; the reports show its label.
    /// </summary>
    internal sealed class CaseFilter : ICaseFilter
    {
        /// <summary>
        /// Only the label is set; every other property keeps its default: null lists, a CaseCount
        /// of zero, and default enum and nullable values.
        /// </summary>
        public CaseFilter(string label)
        {
            Label = label;
        }

        public PrimaryFilterType PrimaryFilterType { get; }
        public SecondaryFilterType SecondaryFilterType { get; }
        public string TextSearchCriteria { get; }
        public CaseStatus CaseStatus { get; }
        public ComNullableDateTime StartedAfter { get; }
        public ComNullableDateTime StartedBefore { get; }
        public ComNullableTimeSpan DprLongerThan { get; }
        public ComNullableTimeSpan DprShorterThan { get; }
        public IList<ReportType> ReportTypes { get; }
        public IList<EventType> EventTypes { get; }
        public int CaseCount { get; }
        public string Label { get; private set; }
    }

    /// <summary>
    /// The figures the CPR analysis gives for one report.
    /// </summary>
    internal class CprFigures : ICprStatisticsInterval
    {
        /// <summary>
        /// Every property is settable, so a test fills in only the figures it checks; the rest stay
        /// zero, false or null.
        /// </summary>
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public DateTime CprStarted { get; set; }
        public DateTime CprStopped { get; set; }
        public int DisplayedNumber { get; set; }
        public ICprStatisticsInterval_Type Type { get; set; }
        public long StartEventRuntimeId { get; set; }
        public long StopEventRuntimeId { get; set; }
        public string ReasonCPRStopped { get; set; }
        public string ResponsibleForCPR { get; set; }
        public string Comments { get; set; }
        public double TotalTimeValidSec { get; set; }
        public double TotalTimeValidExSec { get; set; }
        public double TotalTimeCprDuringValidSec { get; set; }
        public double TotalTimePromptedCprSec { get; set; }
        public double TotalTimeCprDuringPromptedCprSec { get; set; }
        public double TotalTimeCompressionsDuringValidSec { get; set; }
        public double TotalTimeCompressionsDuringPromptedCprSec { get; set; }
        public double MedianCompressionRatePerMin { get; set; }
        public double AverageCompressionRatePerMin { get; set; }
        public double MedianVentilationRatePerMin { get; set; }
        public double AverageVentilationRatePerMin { get; set; }
        public int TotalCompressionCount { get; set; }
        public double CompressionLongestPause { get; set; }
        public int CompressionPauseCount { get; set; }
        public int ShockCount { get; set; }
        public bool AnyROSC { get; set; }
        public short CompressionDepthMedian { get; set; }
        public int TrueCPRCompressionCount { get; set; }
        public int InTargetDepthCompressionCount { get; set; }
        public int FullRecoilCompressionCount { get; set; }
        public int GoodCompressionCount { get; set; }
        public short AverageChestHeightHMethod { get; set; }
        public short AverageChestHeightXDimension { get; set; }
        public double AverageChestHeightRatioHMethod { get; set; }
        public double AverageChestHeightRatioXDimension { get; set; }
    
    }
}
