using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Group parameters, with the empty containers and group assignments stored per system.
    /// </summary>
    public interface IDeviceParameterDaliGroups : ICanFireDebugMsgEvent
    {
        byte Count { get; }
        List<EmptyContainerTable> EmptyContainers { get; set; }
        List<GroupAssignmentTable> GroupAssignments { get; set; }

        /// <summary>
        /// Looks up a group by its number.
        /// </summary>
        IDeviceParameterDaliGroup GetDaliGroup(uint _nNumber);

        void ResetToDefault();

        void SetEmptyContainerToDefault();
        void SetGroupAssignmentsToDefault();
    }
}
