/*
 * Pairs an ICaseProcessor type with the conditions under which it applies. It builds a fresh
 * processor of that type on demand once a caller has found a matching condition.
 */
using System;
using System.Linq;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.IncomingDataProcessor
{
    internal class CaseProcessorInfo
    {
        private readonly Type _type;
        private readonly CaseProcessorCondition[] _conditions;

        public CaseProcessorInfo(Type type, params CaseProcessorCondition[] conditions)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            if (conditions == null)
            {
                throw new ArgumentNullException("conditions");
            }

            // The type must implement ICaseProcessor and have a public parameterless constructor,
            // because CreateProcessor uses Activator.CreateInstance with no arguments.
            if (!typeof (ICaseProcessor).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
            {
                throw new ArgumentOutOfRangeException("type");
            }

            _type = type;
            _conditions = conditions;
        }

        public bool IsAnyConditionMet(CaseOrigin origin, Version originVersion)
        {
            // With no conditions passed to the constructor, this is false.
            return _conditions.Any(x => x.IsMet(origin, originVersion));
        }

        public ICaseProcessor CreateProcessor()
        {
            return (ICaseProcessor) Activator.CreateInstance(_type);
        }
    }
}
