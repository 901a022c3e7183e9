/*
 * Makes an object equal in value to another, reporting removed objects through a callback.
 */
using System;

namespace De.Lantavo.Common
{
    public interface ILantavoValueEqualizable<T>
    {
        void ValueEqualizeTo(T other, Action<Object> actionWhenRemoved);
    }
}
