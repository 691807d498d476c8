using System;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Comparable so device lists can be sorted.
   /// </summary>
   public interface ICSDevice : IComparable<ICSDevice> {
      IDevice Device { get; }
      IDeviceInfo Info { get; }

      string CreateName();
      string GetDescription();
      string GetDescriptionAndName();
      EnumDeviceState GetDeviceState();
      /// <summary>
      /// The delegate lets a long device read stop early when it returns true.
      /// </summary>
      string GetInstalledApplicationVersion( Func< bool > _fncDoCancel );
      string GetInstalledStackVersion( Func< bool > _fncDoCancel );
      /// <summary>
      /// Null when no version could be read.
      /// </summary>
      ushort? GetInstalledFirmwareVersion( Func< bool > _fncDoCancel );
      IInterfaceObjectDevice GetInterfaceObjectDevice( Func< bool > _fncDoCancel );
      ushort? GetManufacturerIdFromProductDataBase();
      /// <summary>
      /// Null arguments mean that criterion is not checked.
      /// </summary>
      bool IsMatchDevice( bool? _fnIsSelected, EnumDeviceState? _enStates );
      void ResetDeviceState();
      void ResetDeviceStateAndInterfaceObjectsOfDevice();
      void ResetInterfaceObjectsOfDevice();
      void SetDeviceState( EnumDeviceState _eDeviceState );
   }
}
