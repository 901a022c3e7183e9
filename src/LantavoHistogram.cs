namespace De.Lantavo.Common.Model
{
	//=============================================================================================
	/// <summary>
	/// Represents an LANTAVO server histogram.
	/// </summary>
	//=============================================================================================
	public abstract class LantavoHistogram
	{
		#region Construction

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Default constructor.
		/// </summary>
		//-----------------------------------------------------------------------------------------
		protected LantavoHistogram()
		{
		}

		#endregion
	}
}
