using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// A border as plain values: left, top, right and bottom in millimetres.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoMillimeterBorderPlain : LantavoBorder
    {
        /// <summary>
        /// True when no side is negative, that is nothing is cut away.
        /// </summary>
        public bool AreAllNullOrPositive
        {
            get { return Left >= 0 && Top >= 0 && Right >= 0 && Bottom >= 0; }
        }

        /// <summary>
        /// Shows the border values as <see cref="LantavoMillimeterBorder.ToString"/> does.
        /// </summary>
        public override string ToString()
        {
            return new LantavoMillimeterBorder(Top, Left, Bottom, Right).ToString();
        }
    }
}
