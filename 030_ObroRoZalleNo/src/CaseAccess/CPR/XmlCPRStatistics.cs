/*
 * Builds the CPRStatistics XML element from a CPR statistics entity. The constructor copies the
 * algorithm version, the statistics type and four SAC settings values into attribute wrappers. It
 * then turns each statistics interval into an XmlCPRStatisticsItem, with the overall statistics
 * placed first. ToXmlElement later writes the six attributes and then the items in that stored
 * order, so everything is captured once at construction and never re-read from the entity.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.ZalleNo.CaseAccess.Abstract;

namespace ObroRo.ZalleNo.CaseAccess.CPR
{
	internal class XmlCPRStatistics : XElementEntity
	{
		public const string XmlElementName = "CPRStatistics";

		private const string SACVersionAttribute = "SACVersion";
		private const string TypeAttribute = "Type";
		private const string CPRPauseThresholdAttribute = "CPRPauseThreshold";
		private const string CompressionPauseThresholdAttribute = "CompressionPauseThreshold";
		private const string MinimumTimeIntervalAttribute = "MinimumTimeInterval";
		private const string MinimumCompressionsAttribute = "MinimumCompressions";

		private readonly XIntAttributeEntity _sacVersion;
		private readonly XmlCPRStatisticsType _type;
		private readonly XDoubleAttributeEntity _cprPauseThreshold;
		private readonly XDoubleAttributeEntity _compressionPauseThreshold;
		private readonly XDoubleAttributeEntity _minimumTimeInterval;
		private readonly XIntAttributeEntity _minimumCompressions;

		private readonly List<XmlCPRStatisticsItem> _statisticItems = new List<XmlCPRStatisticsItem>();

		public XmlCPRStatistics(ICPRStatisticsEntity cprStatisticsEntity)
			:base(XmlElementName)
		{
			if (cprStatisticsEntity == null)
			{
				// ReSharper disable once NotResolvedInText
				throw new ArgumentNullException("cprStatisticsEntity");
			}

			_sacVersion = new XIntAttributeEntity(SACVersionAttribute, cprStatisticsEntity.StatisticalAnalysisAlgorithmVersion);
			_type = new XmlCPRStatisticsType(TypeAttribute, cprStatisticsEntity.StatisticsType);

			// The two pause thresholds, the minimum time and the minimum compression count all
			// come from the entity's SAC settings rather than from the statistics entity itself.
			ISACSettingsEntity sacSettingsEntity = cprStatisticsEntity.SACSettings;
			_cprPauseThreshold = new XDoubleAttributeEntity(CPRPauseThresholdAttribute, sacSettingsEntity.CPRPauseThresholdTimeSec);
			_compressionPauseThreshold = new XDoubleAttributeEntity(CompressionPauseThresholdAttribute, sacSettingsEntity.CompressionPauseThresholdTimeSec);
			_minimumTimeInterval = new XDoubleAttributeEntity(MinimumTimeIntervalAttribute, sacSettingsEntity.MinCumulativeCPROrCompressionTimeSec);
			_minimumCompressions = new XIntAttributeEntity(MinimumCompressionsAttribute, sacSettingsEntity.MinSequentialCompressions);

			// The loop runs from 0 to Count inclusive, giving Count + 1 items: index 0 takes
			// OverallStatistics and indices 1 to Count use the indexer. For example, Count 3
			// yields items 0 (overall), 1, 2 and 3, so the indexer is addressed from 1, not 0.
			for (int i = 0; i <= cprStatisticsEntity.StatisticsIntervals.Count; i++)
			{
				var interval = i == 0
							? cprStatisticsEntity.StatisticsIntervals.OverallStatistics
							: cprStatisticsEntity.StatisticsIntervals[i];

				// The loop index is passed to each item, so the overall item is created with index
				// 0.
				_statisticItems.Add(new XmlCPRStatisticsItem(interval, i));
			}
		}

		/// <summary>
		/// Always false, so the statistics element reports content even when there are no intervals
		/// and only the overall item exists.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				return false;
			}
		}

		public override XElement ToXmlElement()
		{
			var statisticsElement = new XElement(ElementName);
			// Attribute order here fixes the order in the written element; item elements follow
			// after all six attributes.
			statisticsElement.Add(_sacVersion.ToXmlAttribute());
			statisticsElement.Add(_type.ToXmlAttribute());
			statisticsElement.Add(_cprPauseThreshold.ToXmlAttribute());
			statisticsElement.Add(_compressionPauseThreshold.ToXmlAttribute());
			statisticsElement.Add(_minimumTimeInterval.ToXmlAttribute());
			statisticsElement.Add(_minimumCompressions.ToXmlAttribute());

			foreach (XmlCPRStatisticsItem item in _statisticItems)
			{
				statisticsElement.Add(item.ToXmlElement());
			}

			return statisticsElement;
		}
	}
}
