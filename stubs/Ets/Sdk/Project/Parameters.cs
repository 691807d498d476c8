// Stand-in for ETS's SDK (Knx.Ets.Sdk.Project): parameters of an application program and their
// instances in a device or in one of its module instances.
using System.Collections.Generic;

namespace Knx.Ets.Sdk.Project
{
   public enum ParameterTypeKind
   {
      Number,
      Restriction,
      Color,
      Text,
      Raw,
      Date,
      Float,
      IPAddress,
      Time,
      Picture,
      None
   }

   /// <summary>
   /// Kind and size of a parameter. Values are held as: Number and Restriction a long, Color a
   /// System.Drawing.Color, Text a string, Raw a byte[].
   /// </summary>
   public class ParameterType
   {
      public ParameterType(ParameterTypeKind _eKind, int _nSizeInBit)
      {
         Kind = _eKind;
         SizeInBit = _nSizeInBit;
      }

      public ParameterTypeKind Kind { get; }
      public int SizeInBit { get; }
   }

   /// <summary>
   /// A parameter of the application program with its default value.
   /// </summary>
   public class Parameter
   {
      public Parameter(string _sId, ParameterType _type, object _defaultValue)
      {
         Id = _sId;
         ParameterType = _type;
         DefaultValue = _defaultValue;
      }

      public string Id { get; }
      public ParameterType ParameterType { get; }
      public object DefaultValue { get; }
   }

   public class ParameterRef
   {
      public ParameterRef(string _sId, Parameter _parameter)
      {
         Id = _sId;
         Parameter = _parameter;
      }

      public string Id { get; }
      public Parameter Parameter { get; }
   }

   /// <summary>
   /// The value a device holds for one parameter reference. Until a value is set it holds the
   /// parameter's default.
   /// </summary>
   public class ParameterInstanceRef
   {
      private object m_value;
      private bool m_fHasValue;

      public ParameterInstanceRef(ParameterRef _parameterRef)
      {
         ParameterRef = _parameterRef;
         IsActive = true;
      }

      public ParameterRef ParameterRef { get; }

      public bool IsActive { get; set; }

      public object Value
      {
         get { return m_fHasValue ? m_value : ParameterRef.Parameter.DefaultValue; }
         set
         {
            m_value = value;
            m_fHasValue = true;
         }
      }
   }

   public class ModuleInstance
   {
      public ModuleInstance(string _sId)
      {
         Id = _sId;
      }

      public string Id { get; }

      public List<ParameterInstanceRef> ParameterInstanceRefs { get; } = new List<ParameterInstanceRef>();
   }
}
