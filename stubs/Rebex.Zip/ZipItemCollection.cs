// Stand-in for Rebex ZIP (Rebex.IO.Compression), which can't be had: the items ZipArchive.GetItems found.
using System.Collections.Generic;

namespace Rebex.IO.Compression
{
    public class ZipItemCollection : List<ZipItem>
    {
    }
}
