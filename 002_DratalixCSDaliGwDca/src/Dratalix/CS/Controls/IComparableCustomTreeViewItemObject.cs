using System;

namespace Dratalix.CS.Controls
{
    /// <summary>
    /// Tree node data that sorts by the key in ObjectToCompare.
    /// </summary>
    public interface IComparableCustomTreeViewItemObject : ICustomTreeViewItemObject, IComparable
    {
        IComparable ObjectToCompare { get; set; }
    }
}
