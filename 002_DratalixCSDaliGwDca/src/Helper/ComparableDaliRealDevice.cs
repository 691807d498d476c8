/*
 * Wraps a real device so that lists of devices can be ordered by instance number, short address or
 * display name. The one-argument CompareTo, which default sorting calls, always orders by instance
 * number. The two-argument CompareTo picks a key and hands off to one of the CompareBy methods.
 * Name ordering reads each display name through CreateDisplayName under the projected-name flag
 * given to the constructor, and orders equal names by short address. The public static helpers
 * also serve callers that only need a display name or a device-type string for a single device.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Helper
{
  public class ComparableDaliRealDevice : IComparable
  {
    #region Definitions
    
    /// <summary>
    /// Chooses the key for the two-argument CompareTo; a value outside these three matches no case,
    /// so the result stays 0 and the pair counts as equal.
    /// </summary>
    public enum EnumCompareBy
    {
      InstanceNumber = 0,
      ShortAddress,
      Name,
    };

    #endregion Definitions










    #region Members - Private

    private IDaliRealDevice m_daliDevice = null;
    /// <summary>
    /// When true, names come from AssignedName instead of Name; in a name comparison the flag of
    /// the instance whose method runs decides for both sides.
    /// </summary>
    private bool m_fUseProjectedName = true;

    #endregion Members - Private

    #region Properties - Public static

    #endregion Properties - Public static

    #region Properties - Public

    /// <summary>
    /// Comparisons read this property on the argument side, so replacing the device here changes
    /// how this wrapper sorts when other wrappers compare against it.
    /// </summary>
    public IDaliRealDevice DaliDevice
    {
      get { return this.m_daliDevice; }
      set { this.m_daliDevice = value; }
    }

    #endregion Properties - Public

    #region Initialization

    public ComparableDaliRealDevice( IDaliRealDevice _daliDevice,
                                     bool _fUseProjectedName )
    {
      this.m_daliDevice = _daliDevice;
      this.m_fUseProjectedName = _fUseProjectedName;
    }

    #endregion Initialization

    #region Methods - Public static

    #endregion Methods - Public static

    #region Methods - Public

    // Interface IComparable - Begin
    public int CompareTo( object _obj )
    {
      // A null argument gives -1, so this instance is placed before it.
      if ( _obj == null )
      {
        return -1;
      }
      ComparableDaliRealDevice compDaliDevice = _obj as ComparableDaliRealDevice;
      if ( compDaliDevice != null )
      {
        // Instance number is the default key, so Array.Sort or List.Sort without a comparer orders
        // these wrappers by it.
        int compareResult = CompareTo( compDaliDevice,
                                       EnumCompareBy.InstanceNumber );
        return compareResult;
      }
      else
      {
        // An argument of any other type ends the comparison with an exception instead of a result.
        throw new ArgumentException( "Object is not a ComparableDaliRealDevice", "_obj" );
      }
    }
    // Interface IComparable - End

    public int CompareTo( ComparableDaliRealDevice _compDaliDevice,
                          EnumCompareBy _eCompareBy )
    {
      int compareResult = 0;
      switch ( _eCompareBy )
      {
        case EnumCompareBy.InstanceNumber:
          compareResult = CompareByInstanceNumberTo( _compDaliDevice );
          break;
        case EnumCompareBy.ShortAddress:
          compareResult = CompareByShortAddressTo( _compDaliDevice );
          break;
        case EnumCompareBy.Name:
          compareResult = CompareByNameTo( _compDaliDevice );
          break;
      }
      return compareResult;
    }

    public int CompareByInstanceNumberTo( ComparableDaliRealDevice _compDaliDevice )
    {
      // Stays -1 when either wrapper holds no device or the argument is null.
      int compareResult = -1;
      if ( (this.m_daliDevice != null) && (_compDaliDevice != null) && (_compDaliDevice.DaliDevice != null) )
      {
        uint instNumCompSrc = this.m_daliDevice.InstanceNumber;
        uint instNumCompDst = _compDaliDevice.DaliDevice.InstanceNumber;
        // uint.MaxValue is kept out of the numeric comparison so that such entries sort after all
        // others; for example 7 against uint.MaxValue gives -1, uint.MaxValue against 7 gives 1,
        // and 3 against 7 gives -1 through uint.CompareTo.
        if ( (instNumCompSrc != uint.MaxValue) && (instNumCompDst != uint.MaxValue) )
        {
          compareResult = instNumCompSrc.CompareTo( instNumCompDst );
        }
        else
        {
          if ( (instNumCompSrc != uint.MaxValue) && (instNumCompDst == uint.MaxValue) )
          {
            compareResult = -1;
          }
          else if ( (instNumCompSrc == uint.MaxValue) && (instNumCompDst != uint.MaxValue) )
          {
            compareResult = 1;
          }
          else
          {
            compareResult = 0;
          }
        }
      }
      return compareResult;
    }

    public int CompareByShortAddressTo( ComparableDaliRealDevice _compDaliDevice )
    {
      int compareResult = -1;
      if ( (this.m_daliDevice != null) && (_compDaliDevice != null) && (_compDaliDevice.DaliDevice != null) )
      {
        byte shortAddrCompSrc = this.m_daliDevice.ShortAddress;
        byte shortAddrCompDst = _compDaliDevice.DaliDevice.ShortAddress;
        // Short address 0 is kept out of the numeric comparison so that it sorts after every
        // nonzero address; for example 12 against 0 gives -1, 0 against 12 gives 1, and 4 against
        // 12 gives -1.
        if ( (shortAddrCompSrc != 0) && (shortAddrCompDst != 0) )
        {
          compareResult = shortAddrCompSrc.CompareTo( shortAddrCompDst );
        }
        else
        {
          if ( (shortAddrCompSrc != 0) && (shortAddrCompDst == 0) )
          {
            compareResult = -1;
          }
          else if ( (shortAddrCompSrc == 0) && (shortAddrCompDst != 0) )
          {
            compareResult = 1;
          }
          else
          {
            compareResult = 0;
          }
        }
      }
      return compareResult;
    }

    public int CompareByNameTo( ComparableDaliRealDevice _compDaliDevice )
    {
      int compareResult = -1;
      if ( (this.m_daliDevice != null) && (_compDaliDevice != null) && (_compDaliDevice.DaliDevice != null) )
      {
        // Both names are built with this instance's m_fUseProjectedName, so the argument's own
        // flag plays no part.
        string nameCompSrc = GetNameFromDaliRealDevice( this.m_daliDevice,
                                                        m_fUseProjectedName );
        string nameCompDst = GetNameFromDaliRealDevice( _compDaliDevice.DaliDevice,
                                                        m_fUseProjectedName );
        if ( !String.IsNullOrEmpty( nameCompSrc ) )
        {
          // String.CompareTo compares by the current culture. When two devices have the same name,
          // for example both "Lamp", they are ordered by short address instead.
          compareResult = nameCompSrc.CompareTo( nameCompDst );
          if ( compareResult == 0 )
          {
            compareResult = this.CompareByShortAddressTo( _compDaliDevice );
          }
        }
        else if ( String.IsNullOrEmpty( nameCompDst ) )
        {
          compareResult = this.CompareByShortAddressTo( _compDaliDevice );
        }
      }
      return compareResult;
    }

    #endregion Methods - Public

    #region Methods - Private

    /// <summary>
    /// Routes comparisons through the same public naming rule that display code uses, so sorted
    /// order matches the shown names.
    /// </summary>
    private string GetNameFromDaliRealDevice( IDaliRealDevice _daliDevice,
                                              bool _fUseProjectedName )
    {
      return CreateDisplayName( _daliDevice, _fUseProjectedName );
    }

    #endregion Methods - Private

    #region Methods - Public static

    /// <summary>
    /// Returns the text from HelperDevicesViews.DaliRealDeviceTypesAsString; none of the compare
    /// methods use it.
    /// </summary>
    public static string CreateDisplayDeviceTypes( IDaliRealDevice _realDevice )
    {
      return DeviceTypesAsString( _realDevice );
    }
    
    public static string CreateDisplayName( IDaliRealDevice _realDevice,
                                            bool _fUseProjectedName )
    {
      // Name is always read first, so a null _realDevice throws NullReferenceException even when
      // the projected name is wanted; AssignedName then replaces it when the flag is set.
      string displayName = _realDevice.Name;
      if ( _fUseProjectedName )
      {
        displayName = _realDevice.AssignedName;
      }
      return displayName;
    }

    #endregion Methods - Public static

    #region Methods - Private static

    private static string DeviceTypesAsString( IDaliRealDevice _realDevice )
    {
      return HelperDevicesViews.DaliRealDeviceTypesAsString( _realDevice, "", " ", false );
    }

    #endregion Methods - Private static
  }
}
