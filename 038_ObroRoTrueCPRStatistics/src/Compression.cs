namespace ObroRo.TrueCPRStatistics
{
	/// <summary>
	/// One chest compression found in the TrueCPR depth lead. Depth and chest heights are raw
	/// device units; SampleNumber is the sample of the depth peak; Rate is in compressions per
	/// minute (0 until a neighbour gives it one).
	/// </summary>
	public struct Compression
	{
		public short Depth { get; set; }

		public short ChestHeightXDimension { get; set; }

		public short ChestHeightHMethod { get; set; }

		public short Force { get; set; }

		public bool GoodRecoil { get; set; }

		public bool IsFirstAfterThreeSecondsPause { get; set; }

		public bool IsFirstAfterCompressionPause { get; set; }

		public bool IsLastBeforeCompressionPause { get; set; }

		public int SampleNumber { get; set; }

		public double Rate { get; set; }

		public bool IsTooSlow(int rateMin)
		{
			return Rate < rateMin;
		}

		public bool IsTooFast(int rateMax)
		{
			return Rate > rateMax;
		}

		public bool IsTooShallow(short depthMin)
		{
			return Depth < depthMin;
		}

		public bool IsTooDeep(short depthMax)
		{
			return Depth > depthMax;
		}
	}
}
