/*
 * A collection of Condition objects; its Add overload builds a Condition from a value index and an
 * expected value.
 */
using System.Collections.ObjectModel;

namespace ObroRo.Common.Presentation.Converters
{
    public sealed class ConditionCollection : Collection<Condition>
    {
        public void Add(int valueIndex, object expected)
        {
            Add(new Condition {ValueIndex = valueIndex, Expected = expected});
        }
    }
}
