using System;
using System.Runtime.InteropServices;

namespace ObroRo.CSS.ToolBox.ServiceLocator.Abstract
{
    [ComVisible(true)]
    public interface IProductInfoService : IService
    {
        string ProductName { get; }

        string PartNumber { get; }

        Version ProductVersion { get; }

        string CopyrightString { get; }

        string TrademarksString { get; }

        string ApplicationDescription { get; }
    }
}
