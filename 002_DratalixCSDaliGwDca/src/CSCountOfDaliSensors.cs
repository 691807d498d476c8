namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Result counts of a search for DALI-2 sensors: all sensors found and the new ones among them.
    /// </summary>
    public class CSCountOfDaliSensors
    {
        private readonly int m_nAllSensors;
        private readonly int m_nNewSensors;

        public int AllSensors
        {
            get { return m_nAllSensors; }
        }

        public int NewSensors
        {
            get { return m_nNewSensors; }
        }

        public CSCountOfDaliSensors(int _nAllSensors, int _nNewSensors)
        {
            m_nAllSensors = _nAllSensors;
            m_nNewSensors = _nNewSensors;
        }
    }
}
