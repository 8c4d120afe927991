/*
 * Three convolution modes, with fixed numeric values 0, 1 and 2.
 */
namespace ObroRo.CodeStat.CprAnalysis.Signal
{
    public enum ConvolveType
    {
        Circular=0,
        Open=1,
        Filter=2
    };
}
