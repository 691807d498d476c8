/*
 * Wraps a group so that groups can be sorted by instance number (the group number) or name. The
 * one-argument CompareTo used by default sorting orders by instance number; the two-argument form
 * selects between the two CompareBy methods. A name tie is broken by instance number.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Helper
{
  public class ComparableDaliGroup : IComparable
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

    private IDaliGroup m_daliGroup = null;

    #endregion Members - Private

    #region Properties - Public static

    #endregion Properties - Public static

    #region Properties - Public

    /// <summary>
    /// Comparisons read the argument's group through this property.
    /// </summary>
    public IDaliGroup DaliGroup
    {
      get { return this.m_daliGroup; }
      set { this.m_daliGroup = value; }
    }

    #endregion Properties - Public

    #region Initialization

    public ComparableDaliGroup( IDaliGroup _daliGroup )
    {
      this.m_daliGroup = _daliGroup;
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
      ComparableDaliGroup compDaliGroup = _obj as ComparableDaliGroup;
      if ( compDaliGroup != null )
      {
        // Instance number is the default key for Array.Sort or List.Sort without a comparer.
        int compareResult = CompareTo( compDaliGroup,
                                       EnumCompareBy.InstanceNumber );
        return compareResult;
      }
      else
      {
        // An argument of another type raises an exception instead of returning a result.
        throw new ArgumentException( "Object is not a ComparableDaliGroup", "_obj" );
      }
    }
    // Interface IComparable - End

    public int CompareTo( ComparableDaliGroup _compDaliGroup,
                          EnumCompareBy _eCompareBy )
    {
      int compareResult = 0;
      switch ( _eCompareBy )
      {
        case EnumCompareBy.InstanceNumber:
          compareResult = CompareByInstanceNumberTo( _compDaliGroup );
          break;
        case EnumCompareBy.Name:
          compareResult = CompareByNameTo( _compDaliGroup );
          break;
      }
      return compareResult;
    }

    public int CompareByInstanceNumberTo( ComparableDaliGroup _compDaliGroup )
    {
      // Stays -1 when either wrapper's group or the argument is null.
      int compareResult = -1;
      if ( (this.m_daliGroup != null) && (_compDaliGroup != null) && (_compDaliGroup.DaliGroup != null) )
      {
        uint instNumCompSrc = this.m_daliGroup.InstanceNumber;
        uint instNumCompDst = _compDaliGroup.DaliGroup.InstanceNumber;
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

    public int CompareByNameTo( ComparableDaliGroup _compDaliGroup )
    {
      int compareResult = -1;
      if ( (this.m_daliGroup != null) && (_compDaliGroup != null) && (_compDaliGroup.DaliGroup != null) )
      {
        string nameCompSrc = GetNameFromDaliGroup( this.m_daliGroup );
        string nameCompDst = GetNameFromDaliGroup( _compDaliGroup.DaliGroup );
        if ( !String.IsNullOrEmpty( nameCompSrc ) )
        {
          // String.CompareTo is culture-sensitive. Two groups with the same name are ordered by
          // instance number, so the result depends only on the two groups.
          compareResult = nameCompSrc.CompareTo( nameCompDst );
          if ( compareResult == 0 )
          {
            compareResult = this.CompareByInstanceNumberTo( _compDaliGroup );
          }
        }
        else if ( String.IsNullOrEmpty( nameCompDst ) )
        {
          compareResult = this.CompareByInstanceNumberTo( _compDaliGroup );
        }
      }
      return compareResult;
    }

    #endregion Methods - Public

    #region Methods - Private

    #endregion Methods - Private

    #region Methods - Public static

    /// <summary>
    /// Public so callers can show the same name that sorting uses; a null group throws
    /// NullReferenceException.
    /// </summary>
    public static string GetNameFromDaliGroup( IDaliGroup _daliGroup )
    {
      return _daliGroup.Name;
    }

    #endregion Methods - Public static

    #region Methods - Private static

    #endregion Methods - Private static
  }
}
