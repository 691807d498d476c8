// Stand-in for the maker's wrapper of ETS's SDK (Dratalix.Knx.Ets.Sdk.Product): parameter
// references, parameters and the kinds of parameter types.
namespace Dratalix.Knx.Ets.Sdk.Product
{
   public interface IParameterRef
   {
      string Id { get; }
      IParameter Parameter { get; }
   }

   public interface IParameter
   {
      string Id { get; }
      IParameterType ParameterType { get; }
      object DefaultValue { get; }
   }

   public interface IParameterType
   {
      int SizeInBit { get; }
   }

   public interface IParameterTypeNumber : IParameterType { }
   public interface IParameterTypeRestriction : IParameterType { }
   public interface IParameterTypeColor : IParameterType { }
   public interface IParameterTypeText : IParameterType { }
   public interface IParameterTypeRaw : IParameterType { }
   public interface IParameterTypeDate : IParameterType { }
   public interface IParameterTypeFloat : IParameterType { }
   public interface IParameterTypeIPAddress : IParameterType { }
   public interface IParameterTypeTime : IParameterType { }
   public interface IParameterTypePicture : IParameterType { }
   public interface IParameterTypeNone : IParameterType { }
}
