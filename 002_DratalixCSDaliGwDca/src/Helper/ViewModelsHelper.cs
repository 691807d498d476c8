/*
 * Turns the gateway's stored error flags into one combined error state for view models. The global
 * flag and the first DALI system's flag are always read. The second system's flag counts only when
 * the configuration is DaliSystem1And2. Each set flag adds its bit with a bitwise OR.
 */
using System;

using Dratalix.CS.DaliGwDca.Controls.StateControls;

namespace Dratalix.CS.DaliGwDca.Helper
{
  public static class ViewModelsHelper
  {
    #region Methods - Public static

    public static EnumErrorState GetErrorStateFromDatabase( IDatabaseManager _databaseManager )
    {
      if ( _databaseManager == null )
      {
        // A null manager is rejected before any parameter is read.
        throw new ArgumentNullException( String.Format( "Argument is not valid. ['{0}' must not be 'null']", "_databaseManager" ) );
      }
      EnumErrorState errorState = EnumErrorState.NoError;
      bool fErrorStateGlobal = _databaseManager.DeviceParameters.Global.ErrorStateGlobal;
      bool fErrorStateDaliSystem1 = _databaseManager.DeviceParameters.Global.ErrorStateDaliSystem1;
      bool fErrorStateDaliSystem2 = false;
      // When only one system is configured, a stale ErrorStateDaliSystem2 value is ignored.
      if ( _databaseManager.DeviceParameters.Global.DaliSystemConfiguration == EnumDaliSystemConfiguration.DaliSystem1And2 )
      {
        fErrorStateDaliSystem2 = _databaseManager.DeviceParameters.Global.ErrorStateDaliSystem2;
      }
      // The bits add up independently; for example, global and system 1 flags both set give
      // ErrorGlobal | ErrorDaliSystem1, and no flags set return NoError.
      if ( fErrorStateGlobal )
      {
        errorState |= EnumErrorState.ErrorGlobal;
      }
      if ( fErrorStateDaliSystem1 )
      {
        errorState |= EnumErrorState.ErrorDaliSystem1;
      }
      if ( fErrorStateDaliSystem2 )
      {
        errorState |= EnumErrorState.ErrorDaliSystem2;
      }
      return errorState;
    }

    #endregion Methods - Public static
  }
}
