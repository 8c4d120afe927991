using System.IO;
using System.Xml;
using System.Xml.Linq;
using ObroRo.CodeStat.CprAnalysis.Entities;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Interop.CprAnalysis;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.CprAnalysis.Providers
{
	/// <summary>
	/// Loader of wave data sources.
	/// </summary>
	public abstract class WaveProvider
	{
		/// <summary>
		/// The default method of loading an wave.  Usually, this is the only method need be called.
		/// </summary>
		/// <param name="leadId">A selected lead (other than impedance) to plot</param>
		/// <returns>The loaded continuous wave</returns>
		public abstract ContinuousWave LoadContinuousWave(LeadId leadId);

		/// <summary>
		/// Creates a wave provider from an LRE text files.
		/// </summary>
		/// <param name="waveformFile">LRE waveform file</param>
		/// <param name="eventFile">LRE event file</param>
		/// <returns>A wave provider</returns>
		public static WaveProvider FromLreXml(string waveformFile, string eventFile)
		{
			// Both files are parsed here, so a missing or malformed file throws before any
			// provider exists.
			XDocument wavXml = LoadXml(waveformFile);
			XDocument evtXml = LoadXml(eventFile);
			return FromLreXml(wavXml, evtXml);
		}

		/// <summary>
		/// Loads an XML file without resolving external entities.
		/// </summary>
		/// <param name="fileName">The XML file</param>
		/// <returns>The loaded document</returns>
		private static XDocument LoadXml(string fileName)
		{
			// External entities and DTDs are never fetched because the resolver is null. An inline
			// DTD is still parsed, so its internal entities are expanded.
			var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null };
			// The reader is disposed once the document is fully loaded, so the file stays open
			// only during parsing.
			using (var reader = XmlReader.Create(fileName, settings))
			{
				return XDocument.Load(reader);
			}
		}

		/// <summary>
		/// Creates a wave provider from loaded LRE sources.
		/// </summary>
		/// <param name="wavXml">Loaded LRE wave XML source</param>
		/// <param name="evtXml">Loaded LRE wave event XML source</param>
		/// <returns>A wave provider</returns>
		public static WaveProvider FromLreXml(XNode wavXml, XNode evtXml)
		{
			// Only the nodes are kept. Nothing is read until LoadContinuousWave is called.
			return new LreWaveProvider(wavXml, evtXml);
		}

		/// <summary>
		/// Creates a wave provider from a device.
		/// </summary>
		/// <param name="deviceEpisode">Lifenet device episode that has an embedded readable device</param>
		/// <param name="samplePoints">Computed sample points from a CPR Analysis engine</param>
		/// <returns>A wave provider</returns>
		public static WaveProvider FromDeviceEpisode(IDeviceEpisode deviceEpisode, ICprSamplePoints samplePoints)
		{
			// The episode and sample points are stored as given.
			return new DeviceEpisodeWaveProvider(deviceEpisode, samplePoints);
		}
	}
}
