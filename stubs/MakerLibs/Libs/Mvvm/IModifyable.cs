// Stand-in for IModifyable of the maker's MVVM library (Mvvm.Framework), which can't be had here.
// An object that remembers whether it was changed since it was last stored.
namespace Mvvm.Framework
{
    public interface IModifyable
    {
        /// <summary>
        /// Marks the object as unchanged, e.g. after it has been saved.
        /// </summary>
        void ClearModified();
    }
}
