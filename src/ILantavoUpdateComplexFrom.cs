using System;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// An update of the whole object at once, announced by one event afterwards.
    /// </summary>
    public interface ILantavoUpdateComplexFrom<in T>
    {
        /// <summary>
        /// Raised once after <see cref="UpdateComplexFrom"/> has updated the object.
        /// </summary>
        event EventHandler<EventArgs> ComplexUpdateOccurred;

        /// <summary>
        /// Takes over the values of <paramref name="other"/> and raises <see cref="ComplexUpdateOccurred"/>.
        /// </summary>
        void UpdateComplexFrom(T other);
    }
}
