using System.Collections.Generic;

namespace ObroRo.CodeStat.CprAnalysis.Algorithm.Compression {
	/// <summary>
	/// Region data information.
	/// </summary>
	public class RegionDataInfo {
			
		/// <summary>
		/// Region location.
		/// </summary>
		public int RegionLocation;
		
		/// <summary>
		/// Window size.
		/// </summary>
		public int WindowSize;
		
		/// <summary>
		/// Pattern length.
		/// </summary>
		public int PatternLength;
		
		/// <summary>
		/// Positions of the samples.
		/// </summary>
		/// <remarks> Wk: Samples Position in series of sample data</remarks>
		public IEnumerable<int> SamplePositions;
		
		/// <summary>
		/// Values of the samples.
		/// </summary>
		public IEnumerable<double> SampleValues;
		
		/// <summary>
		/// RMS signal.
		/// </summary>
		public double RmsSignal;
		
		/// <summary>
		/// Indicates if has compressions.
		/// </summary>
		public bool HasCompressions;
	}
}
