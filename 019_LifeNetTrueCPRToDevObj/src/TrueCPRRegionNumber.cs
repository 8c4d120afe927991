/*
 * Region numbers used to map each of the four TrueCPR waveforms.
 */
namespace LifeNetTrueCPRToDevObj
{
    public enum TrueCPRRegionNumber : short
    {
        CompressionDepth = 0,
        Force = 1,
        XChestHeight = 2,
        HomeChestHeight = 3
    };
}
