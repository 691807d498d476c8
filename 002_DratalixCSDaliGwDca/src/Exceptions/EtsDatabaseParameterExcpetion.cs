using System;

namespace Dratalix.CS.DaliGwDca.Exceptions
{
    /// <summary>
    /// Thrown when a device parameter has no value in the ETS database. The name keeps the spelling
    /// its callers use.
    /// </summary>
    public class EtsDatabaseParameterExcpetion : Exception
    {
        public EtsDatabaseParameterExcpetion(uint _nParameterId)
            : base(string.Format("The ETS database holds no value for the device parameter {0}.", _nParameterId))
        {
        }
    }
}
