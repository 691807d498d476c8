/*
 * Wraps a single device so that devices can be sorted by short address or by name. The
 * one-argument CompareTo used by default sorting always orders by short address. The two-argument
 * form chooses between the two CompareBy methods. Names come straight from the device's Name
 * property, with no projected-name choice, and equal names are ordered by short address.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Helper
{
  public class ComparableDaliSingleDevice : IComparable
  {
    #region Definitions
    
    /// <summary>
    /// Key for the two-argument CompareTo; an unlisted value yields 0, meaning equal.
    /// </summary>
    public enum EnumCompareBy
    {
      ShortAddress = 0,
      Name,
    };

    #endregion Definitions










    #region Members - Private

    private IDaliSingleDevice m_daliDevice = null;

    #endregion Members - Private

    #region Properties - Public static

    #endregion Properties - Public static

    #region Properties - Public

    /// <summary>
    /// The argument's wrapped device is read through this property, so replacing it changes how
    /// this wrapper sorts.
    /// </summary>
    public IDaliSingleDevice DaliDevice
    {
      get { return this.m_daliDevice; }
      set { this.m_daliDevice = value; }
    }

    #endregion Properties - Public

    #region Initialization

    public ComparableDaliSingleDevice( IDaliSingleDevice _daliDevice )
    {
      this.m_daliDevice = _daliDevice;
    }

    #endregion Initialization

    #region Methods - Public static

    #endregion Methods - Public static

    #region Methods - Public

    // Interface IComparable - Begin
    public int CompareTo( object _obj )
    {
      if ( _obj == null )
      {
        // A null argument is placed after this instance.
        return -1;
      }
      ComparableDaliSingleDevice compDaliDevice = _obj as ComparableDaliSingleDevice;
      if ( compDaliDevice != null )
      {
        // Default key is short address, so a plain List.Sort orders single devices by address.
        int compareResult = CompareTo( compDaliDevice,
                                       EnumCompareBy.ShortAddress );
        return compareResult;
      }
      else
      {
        // Another type of argument gives an exception, not a comparison result.
        throw new ArgumentException( "Object is not a ComparableDaliSingleDevice", "_obj" );
      }
    }
    // Interface IComparable - End

    public int CompareTo( ComparableDaliSingleDevice _compDaliDevice,
                          EnumCompareBy _eCompareBy )
    {
      int compareResult = 0;
      switch ( _eCompareBy )
      {
        case EnumCompareBy.ShortAddress:
          compareResult = CompareByShortAddressTo( _compDaliDevice );
          break;
        case EnumCompareBy.Name:
          compareResult = CompareByNameTo( _compDaliDevice );
          break;
      }
      return compareResult;
    }

    public int CompareByShortAddressTo( ComparableDaliSingleDevice _compDaliDevice )
    {
      // Left at -1 if either wrapper has no device or the argument is null.
      int compareResult = -1;
      if ( (this.m_daliDevice != null) && (_compDaliDevice != null) && (_compDaliDevice.DaliDevice != null) )
      {
        byte shortAddrCompSrc = this.m_daliDevice.ShortAddress;
        byte shortAddrCompDst = _compDaliDevice.DaliDevice.ShortAddress;
        // Zero addresses bypass byte.CompareTo and go last: 5 against 0 gives -1, 0 against 5
        // gives 1, and 3 against 5 gives -1.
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

    public int CompareByNameTo( ComparableDaliSingleDevice _compDaliDevice )
    {
      int compareResult = -1;
      if ( (this.m_daliDevice != null) && (_compDaliDevice != null) && (_compDaliDevice.DaliDevice != null) )
      {
        string nameCompSrc = GetNameFromDaliSingleDevice( this.m_daliDevice );
        string nameCompDst = GetNameFromDaliSingleDevice( _compDaliDevice.DaliDevice );
        if ( !String.IsNullOrEmpty( nameCompSrc ) )
        {
          // String.CompareTo uses the current culture; equal names are ordered by short address
          // instead.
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
    /// Dereferences _daliDevice directly, so a null device throws NullReferenceException.
    /// </summary>
    private string GetNameFromDaliSingleDevice( IDaliSingleDevice _daliDevice )
    {
      return _daliDevice.Name;
    }

    #endregion Methods - Private

    #region Methods - Public static

    #endregion Methods - Public static

    #region Methods - Private static

    #endregion Methods - Private static
  }
}
