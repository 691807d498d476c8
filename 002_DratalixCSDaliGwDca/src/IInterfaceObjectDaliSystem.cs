namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The interface object of one DALI system of the gateway.
    /// </summary>
    public interface IInterfaceObjectDaliSystem : IInterfaceObject
    {
        EnumDaliSystem DaliSystem { get; }
    }
}
