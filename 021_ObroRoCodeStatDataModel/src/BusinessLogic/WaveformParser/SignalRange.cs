namespace ObroRo.CodeStatDataModel.BusinessLogic.WaveformParser
{
    /// <summary>
    /// A an signal range
    /// </summary>
    public struct SignalRange
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="minValue">Minimum value of the signal</param>
        /// <param name="maxValue">Maximum value of the signal</param>
        public SignalRange(short minValue, short maxValue) : this()
        {
            // The bounds are not checked against each other. Amplitude is computed as an int, so a
            // range of -32768 to 32767 gives 65535 without overflowing short, and a reversed range
            // gives a negative amplitude.
            MinValue = minValue;
            MaxValue = maxValue;
        }

        /// <summary>
        /// Minimum value of the signal
        /// </summary>
        public short MinValue { get; set; }

        /// <summary>
        /// Maximum value of the signal
        /// </summary>
        public short MaxValue { get; set; }

        /// <summary>
        /// The amplitude of the signal
        /// </summary>
        public int Amplitude { get { return MaxValue - MinValue; } }
    }
}
