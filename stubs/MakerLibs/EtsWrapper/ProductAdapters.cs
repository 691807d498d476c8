// Stand-in for the maker's wrapper of ETS's SDK (Dratalix.Knx.Ets.Sdk.Product): adapters that
// present the SDK's parameter references, parameters and parameter types through the wrapper's
// interfaces; each type kind gets the matching IParameterType* interface.
using System;
using EtsProject = Knx.Ets.Sdk.Project;

namespace Dratalix.Knx.Ets.Sdk.Product
{
   internal sealed class ParameterRefAdapter : IParameterRef
   {
      private readonly EtsProject.ParameterRef m_parameterRef;

      public ParameterRefAdapter(EtsProject.ParameterRef _parameterRef)
      {
         m_parameterRef = _parameterRef;
      }

      public string Id { get { return m_parameterRef.Id; } }

      public IParameter Parameter
      {
         get { return new ParameterAdapter(m_parameterRef.Parameter); }
      }
   }

   internal sealed class ParameterAdapter : IParameter
   {
      private readonly EtsProject.Parameter m_parameter;

      public ParameterAdapter(EtsProject.Parameter _parameter)
      {
         m_parameter = _parameter;
      }

      public string Id { get { return m_parameter.Id; } }
      public object DefaultValue { get { return m_parameter.DefaultValue; } }

      public IParameterType ParameterType
      {
         get { return ParameterTypeAdapter.Create(m_parameter.ParameterType); }
      }
   }

   internal abstract class ParameterTypeAdapter : IParameterType
   {
      private readonly EtsProject.ParameterType m_parameterType;

      protected ParameterTypeAdapter(EtsProject.ParameterType _parameterType)
      {
         m_parameterType = _parameterType;
      }

      public int SizeInBit { get { return m_parameterType.SizeInBit; } }

      public static IParameterType Create(EtsProject.ParameterType _parameterType)
      {
         switch (_parameterType.Kind)
         {
            case EtsProject.ParameterTypeKind.Number:      return new ParameterTypeNumber(_parameterType);
            case EtsProject.ParameterTypeKind.Restriction: return new ParameterTypeRestriction(_parameterType);
            case EtsProject.ParameterTypeKind.Color:       return new ParameterTypeColor(_parameterType);
            case EtsProject.ParameterTypeKind.Text:        return new ParameterTypeText(_parameterType);
            case EtsProject.ParameterTypeKind.Raw:         return new ParameterTypeRaw(_parameterType);
            case EtsProject.ParameterTypeKind.Date:        return new ParameterTypeDate(_parameterType);
            case EtsProject.ParameterTypeKind.Float:       return new ParameterTypeFloat(_parameterType);
            case EtsProject.ParameterTypeKind.IPAddress:   return new ParameterTypeIPAddress(_parameterType);
            case EtsProject.ParameterTypeKind.Time:        return new ParameterTypeTime(_parameterType);
            case EtsProject.ParameterTypeKind.Picture:     return new ParameterTypePicture(_parameterType);
            case EtsProject.ParameterTypeKind.None:        return new ParameterTypeNone(_parameterType);
            default: throw new ArgumentOutOfRangeException(nameof(_parameterType), _parameterType.Kind, "Unknown parameter type kind");
         }
      }
   }

   internal sealed class ParameterTypeNumber : ParameterTypeAdapter, IParameterTypeNumber { public ParameterTypeNumber(EtsProject.ParameterType _t) : base(_t) { } }
   internal sealed class ParameterTypeRestriction : ParameterTypeAdapter, IParameterTypeRestriction { public ParameterTypeRestriction(EtsProject.ParameterType _t) : base(_t) { } }
   internal sealed class ParameterTypeColor : ParameterTypeAdapter, IParameterTypeColor { public ParameterTypeColor(EtsProject.ParameterType _t) : base(_t) { } }
   internal sealed class ParameterTypeText : ParameterTypeAdapter, IParameterTypeText { public ParameterTypeText(EtsProject.ParameterType _t) : base(_t) { } }
   internal sealed class ParameterTypeRaw : ParameterTypeAdapter, IParameterTypeRaw { public ParameterTypeRaw(EtsProject.ParameterType _t) : base(_t) { } }
   internal sealed class ParameterTypeDate : ParameterTypeAdapter, IParameterTypeDate { public ParameterTypeDate(EtsProject.ParameterType _t) : base(_t) { } }
   internal sealed class ParameterTypeFloat : ParameterTypeAdapter, IParameterTypeFloat { public ParameterTypeFloat(EtsProject.ParameterType _t) : base(_t) { } }
   internal sealed class ParameterTypeIPAddress : ParameterTypeAdapter, IParameterTypeIPAddress { public ParameterTypeIPAddress(EtsProject.ParameterType _t) : base(_t) { } }
   internal sealed class ParameterTypeTime : ParameterTypeAdapter, IParameterTypeTime { public ParameterTypeTime(EtsProject.ParameterType _t) : base(_t) { } }
   internal sealed class ParameterTypePicture : ParameterTypeAdapter, IParameterTypePicture { public ParameterTypePicture(EtsProject.ParameterType _t) : base(_t) { } }
   internal sealed class ParameterTypeNone : ParameterTypeAdapter, IParameterTypeNone { public ParameterTypeNone(EtsProject.ParameterType _t) : base(_t) { } }
}
