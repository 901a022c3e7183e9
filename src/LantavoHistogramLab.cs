using System;
using System.Linq;

namespace De.Lantavo.Common.Model
{
	//=============================================================================================
	/// <summary>
	/// Represents an LANTAVO server LAB histogram.
	/// </summary>
	//=============================================================================================
	public class LantavoHistogramLab : LantavoHistogram
	{
		#region Propertis

		public LantavoHistogramChannel LChannel { get; private set; }
		public LantavoHistogramChannel AChannel { get; private set; }
		public LantavoHistogramChannel BChannel { get; private set; }

		#endregion

		#region Construction

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Default constructor.
		/// </summary>
		//-----------------------------------------------------------------------------------------
		public LantavoHistogramLab()
		{
			LChannel = new LantavoHistogramChannel();
			AChannel = new LantavoHistogramChannel();
			BChannel = new LantavoHistogramChannel();
		}

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Copy constructor.
		/// </summary>
		//-----------------------------------------------------------------------------------------
		public LantavoHistogramLab(LantavoHistogramLab original)
		{
			if(original == null)
				throw new ArgumentNullException("original");

			LChannel = original.LChannel;
			AChannel = original.AChannel;
			BChannel = original.BChannel;
		}

		#endregion

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Calculates the Lab color value from the mean values of the three channels.
		/// </summary>
		/// <returns>The calculated Lab color value.</returns>
		//-----------------------------------------------------------------------------------------
		public LantavoLabColorValue CalculateMedianColor()
		{
			// L uses the channel mean directly. a* and b* are shifted by 128, so a mean of 128
			// gives 0 and a mean of 200 gives 72. Math.Round rounds halves to even: 127.5 gives
			// 128 and 126.5 gives 126. Convert.ToByte throws OverflowException if the rounded L
			// mean lies outside 0..255.
			return new LantavoLabColorValue
			{
				ValueL = Convert.ToByte(Math.Round(LChannel.MeanValue())),	// L*
				ValueA = Convert.ToInt16(Math.Round(AChannel.MeanValue() - 128)), // a*
				ValueB = Convert.ToInt16(Math.Round(BChannel.MeanValue() - 128)) // b*
			};
		}

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Calculates the radius from the standard deviations of the three channels.
		/// </summary>
		/// <returns>The calculated radius.</returns>
		//-----------------------------------------------------------------------------------------
		public double CalculateRadius()
		{
			// Euclidean length of the three standard deviations, with L first divided by 2.55. For
			// example, L 7.65, a 4 and b 0 give sqrt(3² + 4² + 0²) = 5.
			return Math.Sqrt(Math.Pow(LChannel.StandardDeviation() / 2.55, 2) +
				Math.Pow(AChannel.StandardDeviation(), 2) + Math.Pow(BChannel.StandardDeviation(), 2));
		}
	}
}
