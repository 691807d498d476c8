using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Group assignment tables written during commissioning.
    /// </summary>
    public interface IDeviceParameterDaliCommissioningGroups : ICanFireDebugMsgEvent
    {
        List<GroupAssignmentTable> GroupAssignments { get; set; }


        void ResetToDefault();
    }
}
