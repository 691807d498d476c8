namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Result counts of a search for DALI EVGs: all EVGs found and the new ones among them.
    /// </summary>
    public class CSCountOfDaliDevices
    {
        private readonly int m_nAllDevices;
        private readonly int m_nNewDevices;

        public int AllDevices
        {
            get { return m_nAllDevices; }
        }

        public int NewDevices
        {
            get { return m_nNewDevices; }
        }

        public CSCountOfDaliDevices(int _nAllDevices, int _nNewDevices)
        {
            m_nAllDevices = _nAllDevices;
            m_nNewDevices = _nNewDevices;
        }
    }
}
