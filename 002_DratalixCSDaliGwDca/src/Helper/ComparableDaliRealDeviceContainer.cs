/*
 * Wraps a device container so that containers can be sorted by short address or display name. The
 * one-argument CompareTo used by default sorting always orders by short address. The two-argument
 * form switches between the two CompareBy methods. Name ordering builds both names from the
 * constructor's projected-name flag, and breaks a tie between equal names by short address.
 * CreateDisplayName is public static so that display code and sorting share one naming rule.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Helper
{
  public class ComparableDaliRealDeviceContainer : IComparable
  {
    #region Definitions
    
    /// <summary>
    /// Picks the key for the two-argument CompareTo; an unlisted value leaves the result at 0.
    /// </summary>
    public enum EnumCompareBy
    {
      ShortAddress = 0,
      Name,
    };

    #endregion Definitions










    #region Members - Private

    private IDaliRealDeviceContainer m_daliRealDeviceContainer = null;
    /// <summary>
    /// True selects AssignedName, false selects Name; the flag of the instance doing the comparing
    /// applies to both containers.
    /// </summary>
    private bool m_fUseProjectedName = true;

    #endregion Members - Private

    #region Properties - Public static

    #endregion Properties - Public static

    #region Properties - Public

    /// <summary>
    /// Read on the argument side during comparisons, so replacing it changes how this wrapper sorts
    /// against others.
    /// </summary>
    public IDaliRealDeviceContainer DaliRealDeviceContainer
    {
      get { return this.m_daliRealDeviceContainer; }
      set { this.m_daliRealDeviceContainer = value; }
    }

    #endregion Properties - Public

    #region Initialization

    public ComparableDaliRealDeviceContainer( IDaliRealDeviceContainer _daliRealDeviceContainer,
                                              bool _fUseProjectedName )
    {
      this.m_daliRealDeviceContainer = _daliRealDeviceContainer;
      this.m_fUseProjectedName = _fUseProjectedName;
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
        // This instance is placed before a null argument.
        return -1;
      }
      ComparableDaliRealDeviceContainer compDaliRealDeviceContainer = _obj as ComparableDaliRealDeviceContainer;
      if ( compDaliRealDeviceContainer != null )
      {
        // Short address is the default key, so sorting without an explicit comparer orders
        // containers by address.
        int compareResult = CompareTo( compDaliRealDeviceContainer,
                                       EnumCompareBy.ShortAddress );
        return compareResult;
      }
      else
      {
        // A non-null argument of another type raises an exception instead of giving a result.
        throw new ArgumentException( "Object is not a ComparableDaliRealDeviceContainer", "_obj" );
      }
    }
    // Interface IComparable - End

    public int CompareTo( ComparableDaliRealDeviceContainer _compDaliRealDeviceContainer,
                          EnumCompareBy _eCompareBy )
    {
      int compareResult = 0;
      switch ( _eCompareBy )
      {
        case EnumCompareBy.ShortAddress:
          compareResult = CompareByShortAddressTo( _compDaliRealDeviceContainer );
          break;
        case EnumCompareBy.Name:
          compareResult = CompareByNameTo( _compDaliRealDeviceContainer );
          break;
      }
      return compareResult;
    }

    public int CompareByShortAddressTo( ComparableDaliRealDeviceContainer _compDaliRealDeviceContainer )
    {
      // Remains -1 when either wrapper's container or the argument is null.
      int compareResult = -1;
      if ( (this.m_daliRealDeviceContainer != null) && (_compDaliRealDeviceContainer != null) && (_compDaliRealDeviceContainer.DaliRealDeviceContainer != null) )
      {
        byte shortAddrCompSrc = this.m_daliRealDeviceContainer.ShortAddress;
        byte shortAddrCompDst = _compDaliRealDeviceContainer.DaliRealDeviceContainer.ShortAddress;
        // Address 0 is handled apart so that it sorts after every nonzero address: 9 against 0
        // gives -1, 0 against 9 gives 1, and 2 against 9 gives -1 through byte.CompareTo.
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

    public int CompareByNameTo( ComparableDaliRealDeviceContainer _compDaliRealDeviceContainer )
    {
      int compareResult = -1;
      if ( (this.m_daliRealDeviceContainer != null) && (_compDaliRealDeviceContainer != null) && (_compDaliRealDeviceContainer.DaliRealDeviceContainer != null) )
      {
        // Both sides use this instance's m_fUseProjectedName, ignoring the flag stored in the
        // argument.
        string nameCompSrc = GetNameFromDaliRealDeviceContainer( this.m_daliRealDeviceContainer,
                                                                 m_fUseProjectedName );
        string nameCompDst = GetNameFromDaliRealDeviceContainer( _compDaliRealDeviceContainer.DaliRealDeviceContainer,
                                                                 m_fUseProjectedName );
        if ( !String.IsNullOrEmpty( nameCompSrc ) )
        {
          // String.CompareTo is culture-sensitive. Two containers with the same name fall through
          // to the short-address order, so duplicates still come out in a fixed order.
          compareResult = nameCompSrc.CompareTo( nameCompDst );
          if ( compareResult == 0 )
          {
            compareResult = this.CompareByShortAddressTo( _compDaliRealDeviceContainer );
          }
        }
        else if ( String.IsNullOrEmpty( nameCompDst ) )
        {
          compareResult = this.CompareByShortAddressTo( _compDaliRealDeviceContainer );
        }
      }
      return compareResult;
    }

    #endregion Methods - Public

    #region Methods - Private

    /// <summary>
    /// Keeps sorting on the same name rule as the public CreateDisplayName.
    /// </summary>
    private string GetNameFromDaliRealDeviceContainer( IDaliRealDeviceContainer _daliRealDeviceContainer,
                                                       bool _fUseProjectedName )
    {
      return CreateDisplayName( _daliRealDeviceContainer, _fUseProjectedName );
    }

    #endregion Methods - Private

    #region Methods - Public static

    public static string CreateDisplayName( IDaliRealDeviceContainer _daliRealDeviceContainer,
                                            bool _fUseProjectedName )
    {
      // Name is read before the flag is checked, so a null container throws NullReferenceException
      // on either path.
      string displayName = _daliRealDeviceContainer.Name;
      if ( _fUseProjectedName )
      {
        displayName = _daliRealDeviceContainer.AssignedName;
      }
      return displayName;
    }

    #endregion Methods - Public static

    #region Methods - Private static

    #endregion Methods - Private static
  }
}
