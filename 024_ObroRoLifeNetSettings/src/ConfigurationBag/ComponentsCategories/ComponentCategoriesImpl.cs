/*
 * Resolves, once per instance, two category id strings from the ApplicationContext given to the
 * constructor: one for exporters and one for property page implementations. CodeStat, CaseViewApp
 * and DatabaseUtilities share one set of ids, DTExpress has its own, and Sdk gets only an exporter
 * id. Both properties are fixed after construction because their setters are private.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.ComponentsCategories.Abstract;
using ObroRo.LifeNetSettings.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.ComponentsCategories
{
   internal class ComponentCategoriesImpl : IComponentCategories
    {
       private const string CsExpCatId = "{CBC7598A-2C44-4B1C-A449-39EE4826F1D1}";
       private const string DTxExpCatId = "{4215B390-AEB4-4811-9C69-9C96E611B254}";
       private const string SdkExpCatId = "{8702F0CC-C429-4059-ABDD-9D395DED9FCC}";
       private const string CSPropPageCatId = "{3954C4CC-A7FF-4A11-B72E-176093A19DCB}";
       private const string DTxPropPageCatId = "{C7728380-71CA-4B9A-8231-8C8F784409E3}"; 

       internal ComponentCategoriesImpl(ApplicationContext applicationContext)
       {
           ExporterCATID = GetExporterCATID(applicationContext);
           PropertyPageImplCATID = GetPropertyPageCATID(applicationContext);       
       }

       private static string GetPropertyPageCATID(ApplicationContext applicationContext)
       {
           switch (applicationContext)
           {
                   case ApplicationContext.CodeStat:
                   case ApplicationContext.CaseViewApp:
                   case ApplicationContext.DatabaseUtilities:
                       return CSPropPageCatId;
                   case ApplicationContext.DTExpress:
                       return DTxPropPageCatId;
           }
           // Any context not listed above, Sdk included, gets an empty string instead of an
           // exception, so an empty value means there is no property page category for that
           // context.
           return string.Empty;
       }

       private static string GetExporterCATID(ApplicationContext applicationContext)
       {
           switch (applicationContext)
           {
               case ApplicationContext.CodeStat:
               case ApplicationContext.CaseViewApp:
               case ApplicationContext.DatabaseUtilities:
                   return CsExpCatId;
               case ApplicationContext.DTExpress:
                   return DTxExpCatId;
               case ApplicationContext.Sdk:
                   return SdkExpCatId;
           }
           // Contexts outside these five fall back to an empty string instead of throwing.
           return string.Empty;
       }

       //{CBC7598A-2C44-4B1C-A449-39EE4826F1D1}
       //{4215B390-AEB4-4811-9C69-9C96E611B254}
       //{8702F0CC-C429-4059-ABDD-9D395DED9FCC}
       public string ExporterCATID { get; private set; }

       //{3954C4CC-A7FF-4A11-B72E-176093A19DCB}
       //{C7728380-71CA-4B9A-8231-8C8F784409E3}
       public string PropertyPageImplCATID { get; private set; }
    }
}
