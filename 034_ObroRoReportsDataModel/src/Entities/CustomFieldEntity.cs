/*
 * Pairs a label string with a value string; the constructor and setters are private, so only code
 * inside the class can set them.
 */
using ObroRo.ReportsDataModel.Entities.Abstract;
using System;

namespace ObroRo.ReportsDataModel.Entities
{
    internal class CustomFieldEntity : ICustomFiledEntity
    {
        private CustomFieldEntity()
        {
        }

        public String Label { get; private set; }

        public String Value { get; private set; }
    }
}
