/*
 * Empty internal class in the CaseModel namespace that declares no members.
 */
using System.Runtime.CompilerServices;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.SDK.Exceptions;
using ObroRo.SDK.Types;

namespace ObroRo.SDK.CaseModel
{
   internal class NamespaceDoc
   {
   }
}
