/*
 * Exposes, through COM, a read-only list of CPR shock-pause statistics items together with the CPR
 * data that owns them. It wraps the caller's list rather than copying it, so later changes to that
 * list show through this one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStatDataModel.Entities
{
	[ComVisible( true )]
	[ClassInterface( ClassInterfaceType.None )]
	[ComDefaultInterface( typeof ( ICPRShockPauseStatisticsItemsList ) )]
	[Guid( "871623F7-C64B-41C4-AD5D-DA760BF5C0E9" )]
	[ProgId( "RS10v1CsDataModel.CPRShockPauseStatisticsItemsList" )]
	public class CPRShockPauseStatisticsItemsList : ReadOnlyCollection<ICPRShockPauseStatisticsItemEntity>, ICPRShockPauseStatisticsItemsList
	{
		/// <summary>
		/// The base ReadOnlyCollection constructor throws ArgumentNullException when list is null.
		/// </summary>
		public CPRShockPauseStatisticsItemsList( ICPRDataEntity parentCPRData, IList<ICPRShockPauseStatisticsItemEntity> list )
			: base( list )
		{
			ParentCPRData = parentCPRData;
		}

		/// <summary>
		/// Gives the interface's non-generic enumerator the same order as the base collection's
		/// generic one.
		/// </summary>
		IEnumerator ICPRShockPauseStatisticsItemsList.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// ICPRShockPauseStatisticsItemsList

		public ICPRDataEntity ParentCPRData { get; private set; }

		/// <summary>
		/// This indexer is get-only through the interface. An index outside 0 to Count-1 makes the
		/// base indexer throw ArgumentOutOfRangeException.
		/// </summary>
		ICPRShockPauseStatisticsItemEntity ICPRShockPauseStatisticsItemsList.this[int index] { get { return base[index]; } }		
	}
}
