/*
 * Wraps a real sensor so that sensors can be sorted by instance number, short address or display
 * name. The one-argument CompareTo used by default sorting always orders by instance number. The
 * two-argument CompareTo dispatches to one of three CompareBy methods. Name ordering chooses
 * between Name and AssignedName using the constructor's flag, and orders equal names by short
 * address. The static CreateDisplayName gives display code the same rule.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Helper
{
  public class ComparableDaliRealSensor : IComparable
  {
    #region Definitions
    
    /// <summary>
    /// Selects the key for the two-argument CompareTo; an unlisted value leaves the result 0, so
    /// the pair counts as equal.
    /// </summary>
    public enum EnumCompareBy
    {
      InstanceNumber = 0,
      ShortAddress,
      Name,
    };

    #endregion Definitions










    #region Members - Private

    private IDaliRealSensor m_daliRealSensor = null;
    /// <summary>
    /// True means names come from AssignedName; the comparing instance's flag governs both sensors
    /// in CompareByNameTo.
    /// </summary>
    private bool m_fUseProjectedName = true;

    #endregion Members - Private

    #region Properties - Public static

    #endregion Properties - Public static

    #region Properties - Public

    /// <summary>
    /// Comparisons read the argument's sensor through this property, so swapping it changes how the
    /// wrapper sorts.
    /// </summary>
    public IDaliRealSensor DaliRealSensor
    {
      get { return this.m_daliRealSensor; }
      set { this.m_daliRealSensor = value; }
    }

    #endregion Properties - Public

    #region Initialization

    public ComparableDaliRealSensor( IDaliRealSensor _daliRealSensor,
                                     bool _fUseProjectedName )
    {
      this.m_daliRealSensor = _daliRealSensor;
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
        // A null argument is placed after this instance.
        return -1;
      }
      ComparableDaliRealSensor compDaliRealSensor = _obj as ComparableDaliRealSensor;
      if ( compDaliRealSensor != null )
      {
        // Instance number is the default key, so List.Sort with no comparer orders sensors by it.
        int compareResult = CompareTo( compDaliRealSensor,
                                       EnumCompareBy.InstanceNumber );
        return compareResult;
      }
      else
      {
        // An argument of another type gives an exception rather than an ordering.
        throw new ArgumentException( "Object is not a ComparableDaliRealSensor", "_obj" );
      }
    }
    // Interface IComparable - End

    public int CompareTo( ComparableDaliRealSensor _compDaliRealSensor,
                          EnumCompareBy _eCompareBy )
    {
      int compareResult = 0;
      switch ( _eCompareBy )
      {
        case EnumCompareBy.InstanceNumber:
          compareResult = CompareByInstanceNumberTo( _compDaliRealSensor );
          break;
        case EnumCompareBy.ShortAddress:
          compareResult = CompareByShortAddressTo( _compDaliRealSensor );
          break;
        case EnumCompareBy.Name:
          compareResult = CompareByNameTo( _compDaliRealSensor );
          break;
      }
      return compareResult;
    }

    public int CompareByInstanceNumberTo( ComparableDaliRealSensor _compDaliRealSensor )
    {
      // Stays -1 when either wrapper has no sensor or the argument is null.
      int compareResult = -1;
      if ( (this.m_daliRealSensor != null) && (_compDaliRealSensor != null) && (_compDaliRealSensor.DaliRealSensor != null) )
      {
        uint instNumCompSrc = this.m_daliRealSensor.InstanceNumber;
        uint instNumCompDst = _compDaliRealSensor.DaliRealSensor.InstanceNumber;
        // uint.MaxValue avoids the numeric comparison so that such sensors go last: 8 against
        // uint.MaxValue gives -1, uint.MaxValue against 8 gives 1, and 8 against 10 gives -1.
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

    public int CompareByShortAddressTo( ComparableDaliRealSensor _compDaliRealSensor )
    {
      int compareResult = -1;
      if ( (this.m_daliRealSensor != null) && (_compDaliRealSensor != null) && (_compDaliRealSensor.DaliRealSensor != null) )
      {
        byte shortAddrCompSrc = this.m_daliRealSensor.ShortAddress;
        byte shortAddrCompDst = _compDaliRealSensor.DaliRealSensor.ShortAddress;
        // Short address 0 sorts after every nonzero address: 15 against 0 gives -1, 0 against 15
        // gives 1, and 6 against 15 gives -1 through byte.CompareTo.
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

    public int CompareByNameTo( ComparableDaliRealSensor _compDaliRealSensor )
    {
      int compareResult = -1;
      if ( (this.m_daliRealSensor != null) && (_compDaliRealSensor != null) && (_compDaliRealSensor.DaliRealSensor != null) )
      {
        // Both names use this instance's m_fUseProjectedName; the argument's flag is not
        // consulted.
        string nameCompSrc = GetNameFromDaliRealSensor( this.m_daliRealSensor,
                                                        m_fUseProjectedName );
        string nameCompDst = GetNameFromDaliRealSensor( _compDaliRealSensor.DaliRealSensor,
                                                        m_fUseProjectedName );
        if ( !String.IsNullOrEmpty( nameCompSrc ) )
        {
          // String.CompareTo is culture-sensitive. Two sensors with the same name are ordered by
          // short address, so duplicate names still sort in a fixed order.
          compareResult = nameCompSrc.CompareTo( nameCompDst );
          if ( compareResult == 0 )
          {
            compareResult = this.CompareByShortAddressTo( _compDaliRealSensor );
          }
        }
        else if ( String.IsNullOrEmpty( nameCompDst ) )
        {
          compareResult = this.CompareByShortAddressTo( _compDaliRealSensor );
        }
      }
      return compareResult;
    }

    #endregion Methods - Public

    #region Methods - Private

    /// <summary>
    /// Keeps sorting on the same naming rule as the public CreateDisplayName.
    /// </summary>
    private string GetNameFromDaliRealSensor( IDaliRealSensor _daliRealSensor,
                                              bool _fUseProjectedName )
    {
      return CreateDisplayName( _daliRealSensor, _fUseProjectedName );
    }

    #endregion Methods - Private

    #region Methods - Public static

    public static string CreateDisplayName( IDaliRealSensor _daliRealSensor,
                                            bool _fUseProjectedName )
    {
      // Name is read unconditionally, so a null sensor throws NullReferenceException; AssignedName
      // overrides it only when the flag is true.
      string displayName = _daliRealSensor.Name;
      if ( _fUseProjectedName )
      {
        displayName = _daliRealSensor.AssignedName;
      }
      return displayName;
    }

    #endregion Methods - Public static

    #region Methods - Private static

    #endregion Methods - Private static
  }
}
