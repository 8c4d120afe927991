/*
 * Treats two responders as equal when their StatusAtDispatch values match. Two nulls are equal,
 * and null against a non-null responder is unequal. The hash comes from the same status, with 0
 * for null, so equal responders always hash alike.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.CaseAccess.CPR;
using ObroRo.ZalleNo.CaseAccess.Events;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.ZalleNo.CaseAccess
{
	internal class XResponderByStatusAtDispatchComparer : IEqualityComparer<XResponder>
	{
		public bool Equals(XResponder x, XResponder y)
		{
			if (ReferenceEquals(x, y))
			{
				return true;
			}
			if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
			{
				return false;
			}
			return x.StatusAtDispatch == y.StatusAtDispatch;
		}

		public int GetHashCode(XResponder responder)
		{
			if (ReferenceEquals(responder, null))
			{
				return 0;
			}
			return responder.StatusAtDispatch.GetHashCode();
		}
	}
}
