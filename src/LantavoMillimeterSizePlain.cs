using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// A media size as the printer reports it: width and height in millimetres.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoMillimeterSizePlain : LantavoMillimeterSize
    {
        public LantavoMillimeterSizePlain(double width, double height)
            : base(width, height)
        {
        }
    }
}
