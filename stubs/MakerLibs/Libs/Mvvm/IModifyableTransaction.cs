// Stand-in for IModifyableTransaction of the maker's MVVM library (Mvvm.Framework), which can't be had here.
// A modifyable object whose change notifications can be held back while several changes are made together.
namespace Mvvm.Framework
{
    public interface IModifyableTransaction : IModifyable
    {
        void BeginUpdate();

        void EndUpdate();
    }
}
