/*
 * Sets IsDeserializing for the duration of data contract deserialization, so the JobPage and
 * JobPanels fixups do nothing until it ends.
 */
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
	public partial class LantavoJobArea
	{
		protected bool IsDeserializing { get; private set; }

		[OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context)
		{
			IsDeserializing = true;
		}

		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			IsDeserializing = false;
		}
	}
}
