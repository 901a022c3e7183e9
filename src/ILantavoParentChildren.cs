/*
 * Describes a node with one parent and enumerable children; both type parameters are covariant, so
 * implementers can be used where wider types are expected.
 */
using System;
using System.Collections.Generic;

namespace De.Lantavo.Common.Model
{
    public interface ILantavoParentChildren<out TParent, out TChild>
    {
        TParent Parent { get; }
        IEnumerable<TChild> Children { get; }
        Int32 ChildrenCount { get; }
        Boolean HasChildren { get; }
        Boolean HasSingleChild { get; }
    }
}
