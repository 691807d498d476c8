// Stand-in for DisposableBase of the maker's base library (Dratalix.CS.Base.Pattern), which can't be had here.
// The usual dispose pattern: Dispose() runs Dispose(true) once and suppresses finalization, the finalizer runs
// Dispose(false); subclasses override Dispose(bool), test Disposed first and call the base method last.
using System;

namespace Dratalix.CS.Base.Pattern
{
    public abstract class DisposableBase : IDisposable
    {
        private bool m_fDisposed;

        /// <summary>
        /// True once Dispose(bool) of this base class has run.
        /// </summary>
        protected bool Disposed
        {
            get { return m_fDisposed; }
        }

        ~DisposableBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool _fDisposing)
        {
            m_fDisposed = true;
        }
    }
}
