/*
 * Three policies for values checked against a selection item list: accept any, accept only listed
 * ones, or accept any and add it to the list.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Utils.Attributes
{
    [Guid("5BDCC8A0-B6C3-4DE0-9366-A03A14125A55")]
    [ComVisibleAttribute(true)]
    public enum AllowedValues
    {
        AllowAnyValues,
        AllowOnlyValuesFromSelectionItemList,
        AllowAnyValuesAndAutoAddToSelectionItemList
    };
}
