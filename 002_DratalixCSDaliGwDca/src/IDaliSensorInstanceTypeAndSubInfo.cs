using Knx.Ets.Sdk;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Pairs a sensor instance type with its sub information so both travel together.
    /// </summary>
    public interface IDaliSensorInstanceTypeAndSubInfo
    {
        EnumDaliSensorInstanceType DaliSensorInstanceType { get; }
        SubInformationOfDaliSensorInstanceType SubInfo { get; }
    }
}
