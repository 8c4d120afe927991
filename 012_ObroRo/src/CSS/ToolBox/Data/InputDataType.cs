namespace ObroRo.CSS.ToolBox.Data
{
    /// <summary>
    /// Kind of data in a file or folder to import, as DataTypeHelper finds it.
    /// </summary>
    public enum InputDataType
    {
        Unknown,
        Coff,
        TrueCPR,
        TrueCPRZip,
        Sysalio,
        Pdo,
        Scp,
        ScpLP500,
        Xml,
        WaveformZip,
        WaveformXml,
        LpCr2Xml,
        AudioLao,
        AudioWav,
        AudioMp3
    }
}
