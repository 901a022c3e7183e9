namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Holds a collection of <typeparamref name="TSource"/> items together with a view of
    /// <typeparamref name="TTarget"/> wrappers kept in step with it (e.g. roll sizes and their
    /// checkable wrappers). The model only passes it on; the host fills it.
    /// </summary>
    /// <typeparam name="TSource">Type of the held items.</typeparam>
    /// <typeparam name="TTarget">Type of the wrappers.</typeparam>
    public class LantavoSynchronizedCollectionHolder<TSource, TTarget>
    {
    }
}
