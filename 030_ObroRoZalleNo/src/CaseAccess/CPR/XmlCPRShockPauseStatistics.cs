/*
 * Builds the CPR shock pause statistics element from a statistics entity by converting each of its
 * items into an item element up front, then emitting one child per item on request. Each item is
 * wrapped in the constructor, so later changes to the entity are not reflected in the output.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.ZalleNo.CaseAccess.Abstract;

namespace ObroRo.ZalleNo.CaseAccess.CPR
{
    /// <summary>
    /// Represents an XML element for CPR shock pause statistics.
    /// </summary>
    internal class XmlCPRShockPauseStatistics : XElementEntity
    {
        private const string XmlElementName = "CPRShockPauseStatistics";
        private readonly List<XmlCPRShockPauseStatisticsItem> _shockPauseStatisticItems = new List<XmlCPRShockPauseStatisticsItem>();

        public XmlCPRShockPauseStatistics(CPRShockPauseStatisticsEntity cprShockPauseStatistics)
            : base(XmlElementName)
        {
            if (cprShockPauseStatistics == null)
                throw new ArgumentNullException("cprShockPauseStatistics");
         
            // Items keep their source order, and a null item makes the item constructor throw
            // ArgumentNullException.
            foreach (CodeStatDataModel.Entities.Abstract.ICPRShockPauseStatisticsItemEntity statisticsCprShockPauseItem in cprShockPauseStatistics.StatisticsItems)
            {
                _shockPauseStatisticItems.Add(new XmlCPRShockPauseStatisticsItem(statisticsCprShockPauseItem));
            }
        }


        public override bool IsEmpty { get { return false; } }

        public override XElement ToXmlElement()
        {
            // With no items the method returns null rather than an empty element, even though
            // IsEmpty reports false.
            if (_shockPauseStatisticItems.Count == 0)
                return null;

            var element = new XElement(ElementName);
            foreach (var statisticItem in _shockPauseStatisticItems)
            {
                element.Add(statisticItem.ToXmlElement());
            }

            return element;
        }
    }
}
