using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// The page size as the entry of the page size list of <see cref="ILantavoPageSizeProvider"/>.
    /// </summary>
    [DataContract]
    public class LantavoPageSizeHelper : LantavoPageSize
    {
    }
}
