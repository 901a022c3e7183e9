using System.IO;
using System.Runtime.Serialization;

namespace De.Lantavo.Common
{
    /// <summary>
    /// Helpers over the data contracts of the model classes.
    /// </summary>
    public static class LantavoNewTools
    {
        /// <summary>
        /// Returns a deep copy of <paramref name="source"/>: it is written and read back by the
        /// DataContractSerializer of its runtime type, so exactly the [DataMember]s are copied and
        /// references inside the graph stay shared as in the original. Null gives null.
        /// </summary>
        public static T DeepClone<T>(this T source)
        {
            if (source == null)
            {
                return default(T);
            }

            var serializer = new DataContractSerializer(source.GetType(),
                new DataContractSerializerSettings { PreserveObjectReferences = true });
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, source);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
