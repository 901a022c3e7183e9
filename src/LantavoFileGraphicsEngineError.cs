using System;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Graphics-engine error reported for a whole file. It holds the same data as the error of a
    /// page and takes over the implementation of <see cref="LantavoPageGraphicsEngineError"/>.
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class LantavoFileGraphicsEngineError :
        LantavoPageGraphicsEngineError,
        ILantavoValueEqualizable<LantavoFileGraphicsEngineError>
    {
        public void ValueEqualizeTo(LantavoFileGraphicsEngineError other, Action<object> actionWhenRemoved)
        {
            base.ValueEqualizeTo(other, actionWhenRemoved);
        }
    }
}
