/*
 * Wraps a sensor channel so that channels can be sorted by instance number or name. The
 * one-argument CompareTo used by default sorting always orders by instance number. The
 * two-argument form selects between the two CompareBy methods. Names come from the channel's Name
 * property through the public static getter, and a name tie is broken by instance number rather
 * than short address.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Helper
{
  public class ComparableDaliSensorChannel : IComparable
  {
    #region Definitions
    
    /// <summary>
    /// Key for the two-argument CompareTo; an unlisted value leaves the result at 0.
    /// </summary>
    public enum EnumCompareBy
    {
      InstanceNumber = 0,
      Name,
    };

    #endregion Definitions










    #region Members - Private

    private IDaliSensorChannel m_daliSensorChannel = null;

    #endregion Members - Private

    #region Properties - Public static

    #endregion Properties - Public static

    #region Properties - Public

    /// <summary>
    /// Comparisons read the argument's channel through this property.
    /// </summary>
    public IDaliSensorChannel DaliSensorChannel
    {
      get { return this.m_daliSensorChannel; }
      set { this.m_daliSensorChannel = value; }
    }

    #endregion Properties - Public

    #region Initialization

    public ComparableDaliSensorChannel( IDaliSensorChannel _daliSensorChannel )
    {
      this.m_daliSensorChannel = _daliSensorChannel;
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
        // This instance sorts before a null argument.
        return -1;
      }
      ComparableDaliSensorChannel compDaliSensorChannel = _obj as ComparableDaliSensorChannel;
      if ( compDaliSensorChannel != null )
      {
        // Instance number is the default key for Array.Sort or List.Sort without a comparer.
        int compareResult = CompareTo( compDaliSensorChannel,
                                       EnumCompareBy.InstanceNumber );
        return compareResult;
      }
      else
      {
        // An argument of another type raises an exception instead of returning a result.
        throw new ArgumentException( "Object is not a ComparableDaliSensorChannel", "_obj" );
      }
    }
    // Interface IComparable - End

    public int CompareTo( ComparableDaliSensorChannel _compDaliSensorChannel,
                          EnumCompareBy _eCompareBy )
    {
      int compareResult = 0;
      switch ( _eCompareBy )
      {
        case EnumCompareBy.InstanceNumber:
          compareResult = CompareByInstanceNumberTo( _compDaliSensorChannel );
          break;
        case EnumCompareBy.Name:
          compareResult = CompareByNameTo( _compDaliSensorChannel );
          break;
      }
      return compareResult;
    }

    public int CompareByInstanceNumberTo( ComparableDaliSensorChannel _compDaliSensorChannel )
    {
      // Stays -1 when either wrapper's channel or the argument is null.
      int compareResult = -1;
      if ( (this.m_daliSensorChannel != null) && (_compDaliSensorChannel != null) && (_compDaliSensorChannel.DaliSensorChannel != null) )
      {
        uint instNumCompSrc = this.m_daliSensorChannel.InstanceNumber;
        uint instNumCompDst = _compDaliSensorChannel.DaliSensorChannel.InstanceNumber;
        // uint.MaxValue skips the numeric comparison and sorts last: 4 against uint.MaxValue gives
        // -1, uint.MaxValue against 4 gives 1, and 4 against 9 gives -1.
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

    public int CompareByNameTo( ComparableDaliSensorChannel _compDaliSensorChannel )
    {
      int compareResult = -1;
      if ( (this.m_daliSensorChannel != null) && (_compDaliSensorChannel != null) && (_compDaliSensorChannel.DaliSensorChannel != null) )
      {
        string nameCompSrc = GetNameFromDaliSensorChannel( this.m_daliSensorChannel );
        string nameCompDst = GetNameFromDaliSensorChannel( _compDaliSensorChannel.DaliSensorChannel );
        if ( !String.IsNullOrEmpty( nameCompSrc ) )
        {
          // String.CompareTo is culture-sensitive. Two channels with the same name are ordered by
          // instance number, so the result depends only on the two channels.
          compareResult = nameCompSrc.CompareTo( nameCompDst );
          if ( compareResult == 0 )
          {
            compareResult = this.CompareByInstanceNumberTo( _compDaliSensorChannel );
          }
        }
        else if ( String.IsNullOrEmpty( nameCompDst ) )
        {
          compareResult = this.CompareByInstanceNumberTo( _compDaliSensorChannel );
        }
      }
      return compareResult;
    }

    #endregion Methods - Public

    #region Methods - Private

    #endregion Methods - Private

    #region Methods - Public static

    /// <summary>
    /// Public so callers can show the same name that sorting uses; a null channel throws
    /// NullReferenceException.
    /// </summary>
    public static string GetNameFromDaliSensorChannel( IDaliSensorChannel _daliSensorChannel )
    {
      return _daliSensorChannel.Name;
    }

    #endregion Methods - Public static

    #region Methods - Private static

    #endregion Methods - Private static
  }
}
