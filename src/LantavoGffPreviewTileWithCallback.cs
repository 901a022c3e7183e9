using System;
using De.Lantavo.GraphicsEngine;

namespace De.Lantavo.Common.Model
{
	//=============================================================================================
	/// <summary>
	/// Wraps a LantavoGffPreviewTile together with a callback by which it has to be returned.
	/// </summary>
	//=============================================================================================
	public class LantavoGffPreviewTileWithCallback
	{
		/// <summary>
		/// Both values are required and are assigned only in the constructor, so neither is null
		/// after construction.
		/// </summary>
		public Action<string, bool> Callback { get; private set; }
		public LantavoGffPreviewTile GffPreviewTile { get; private set; }

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="gffPreviewTile">Specifies the preview tile to wrap.</param>
		/// <param name="callback">Specifies the callback by which the tile is returned.</param>
		//-----------------------------------------------------------------------------------------
		public LantavoGffPreviewTileWithCallback(LantavoGffPreviewTile gffPreviewTile, Action<string, bool> callback)
		{
			// Callback is checked first, so when both arguments are null the exception names
			// "callback".
			if(callback == null)
				throw new ArgumentNullException("callback");
			if(gffPreviewTile == null)
				throw new ArgumentNullException("gffPreviewTile");

			GffPreviewTile = gffPreviewTile;
			Callback = callback;
		}
	}
}
