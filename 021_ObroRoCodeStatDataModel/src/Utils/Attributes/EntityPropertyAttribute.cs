/*
 * Marks a property, at most once, with an EntityPropertyCategory that stays readable through
 * Category.
 */
using System;

namespace ObroRo.CodeStatDataModel.Utils.Attributes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class EntityPropertyAttribute : Attribute
    {
        public EntityPropertyCategory Category { get; private set; }

        public EntityPropertyAttribute(EntityPropertyCategory category)
        {
            Category = category;
        }
    }
}
