/*
 * Builds a RecordDescriptorReader from a schema path. It prefers the settable SchemaPath and falls
 * back to the configured converter schemas path when SchemaPath is null or empty.
 */
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

namespace ObroRo.LpCr2.Communication.Repository
{
    internal static class RecordDescriptorReaderFactory
    {
        internal static string SchemaPath { get; set; }

        private static string GetDefaultSchemasPath()
        {
            return ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.FeatureInfo.ConverterSchemasPath;
        }

        public static RecordDescriptorReader Create()
        {
            var schemaPath = string.IsNullOrEmpty(SchemaPath) ? GetDefaultSchemasPath() : SchemaPath;
            return new RecordDescriptorReader(schemaPath);
        }
    }
}
