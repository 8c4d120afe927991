/*
 * Wraps one comment entity so that the SDK's date, user name and text read and write straight
 * through to it, with Text mapped onto the entity's CommentText. ToString gives the compact form
 * built by CaseCommentFormatter.
 */
using System;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
	internal class CaseCommentProxy : SdkEntityProxy<ICaseCommentEntity>, ICaseComment
	{
		public CaseCommentProxy(ISdkEntity parent, ICaseCommentEntity entity)
			: base(parent, entity)
		{}

		public override string ToString()
		{
			return CaseCommentFormatter.FormatCompact(Entity);
		}

		#region Implementation of ICaseComment

		public DateTime DateTime
		{
			get { return Entity.DateTime; }
			// The proxy holds no copy of the values, so setters change the wrapped entity at once.
			set { Entity.DateTime = value; }
		}

		public string UserName
		{
			get { return Entity.UserName; }
			set { Entity.UserName = value; }
		}

		public string Text
		{
			get { return Entity.CommentText; }
			set { Entity.CommentText = value; }
		}

		#endregion
	}
}
