/*
 * Holds the byte form of a CPR sample-points entity and writes it as a Base64 SamplePointsData
 * element, so SetData must run before Serialize. Reading the XML and loading data back into an
 * entity are left to subclasses through Read and LoadData.
 */
using System;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.ZalleNo.Resources;

namespace ObroRo.ZalleNo.CaseAccess.CPR
{
	internal abstract class SamplePointsSerializer
	{
		private byte[] _data;

		protected const string SamplePointsDataElement = "SamplePointsData";

		public abstract void Read(XElement element);

		public void SetData(ICPRSamplePointsEntity cprSamplePointsEntity)
		{
			if (cprSamplePointsEntity == null)
			{
				throw new ArgumentNullException("cprSamplePointsEntity");
			}
			_data = cprSamplePointsEntity.Serialize();
		}

		public abstract void LoadData(ICPRSamplePointsEntity cprSamplePointsEntity);

		public XElement Serialize()
		{
			// Throws when SetData has not been called yet, because there are no bytes to encode.
			if (_data == null)
			{
				throw new InvalidOperationException(NonLocalizableStrings.CPRSamplePointsAreNotSpecified);
			}
			return new XElement(SamplePointsDataElement, Convert.ToBase64String(_data));
		}
	}
}
