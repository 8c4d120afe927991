/*
 * Reads and writes an integer width for each ColumnsEnum column through a get/set method pair
 * rather than an indexed property.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DirCaseList.Abstract
{
    [Guid("8D8B6289-CCC7-4A01-AFA2-D4372CC882D1")]
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IColumnSetting : ISettingsBag
    {
        int GetColumnWidth(ColumnsEnum column);
        void SetColumnWidth(ColumnsEnum column, int width);
    }
}
