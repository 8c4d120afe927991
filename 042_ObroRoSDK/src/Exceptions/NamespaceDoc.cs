/*
 * Empty internal class in the Exceptions namespace, declaring no members at all.
 */
using System.Runtime.CompilerServices;
using ObroRo.SDK;
using ObroRo.SDK.CaseModel;
using ObroRo.SDK.Configuration;
using ObroRo.SDK.Types;
using ObroRo.SDK.UI;
using System.Resources;


namespace ObroRo.SDK.Exceptions 
{
   internal class NamespaceDoc
   {
   }
}
