/*
 * Wraps a real sensor instance so that instances can be sorted by instance number or display name.
 * The one-argument CompareTo used by default sorting always orders by instance number. The
 * two-argument form switches between the two CompareBy methods. Display name and instance-number
 * text both come from HelperSensorsViews, so the names that are sorted are the names that are
 * shown. Equal names are ordered by instance number.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Helper
{
  public class ComparableDaliRealSensorInstance : IComparable
  {
    #region Definitions
    
    /// <summary>
    /// Key for the two-argument CompareTo; any other value returns 0.
    /// </summary>
    public enum EnumCompareBy
    {
      InstanceNumber = 0,
      Name,
    };

    #endregion Definitions










    #region Members - Private

    private IDaliRealSensorInstance m_daliRealSensorInstance = null;

    #endregion Members - Private

    #region Properties - Public static

    #endregion Properties - Public static

    #region Properties - Public

    /// <summary>
    /// The argument side of every comparison is read through this property.
    /// </summary>
    public IDaliRealSensorInstance DaliRealSensorInstance
    {
      get { return this.m_daliRealSensorInstance; }
      set { this.m_daliRealSensorInstance = value; }
    }

    #endregion Properties - Public

    #region Initialization

    public ComparableDaliRealSensorInstance( IDaliRealSensorInstance _daliRealSensorInstance )
    {
      this.m_daliRealSensorInstance = _daliRealSensorInstance;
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
      ComparableDaliRealSensorInstance compDaliRealSensorInstance = _obj as ComparableDaliRealSensorInstance;
      if ( compDaliRealSensorInstance != null )
      {
        // The default key is instance number, so a sort without a comparer orders instances by it.
        int compareResult = CompareTo( compDaliRealSensorInstance,
                                       EnumCompareBy.InstanceNumber );
        return compareResult;
      }
      else
      {
        // An argument of another type raises an exception rather than giving a result.
        throw new ArgumentException( "Object is not a ComparableDaliRealSensorInstance", "_obj" );
      }
    }
    // Interface IComparable - End

    public int CompareTo( ComparableDaliRealSensorInstance _compDaliRealSensorInstance,
                          EnumCompareBy _eCompareBy )
    {
      int compareResult = 0;
      switch ( _eCompareBy )
      {
        case EnumCompareBy.InstanceNumber:
          compareResult = CompareByInstanceNumberTo( _compDaliRealSensorInstance );
          break;
        case EnumCompareBy.Name:
          compareResult = CompareByNameTo( _compDaliRealSensorInstance );
          break;
      }
      return compareResult;
    }

    public int CompareByInstanceNumberTo( ComparableDaliRealSensorInstance _compDaliRealSensorInstance )
    {
      // Remains -1 when either wrapper's instance or the argument is null.
      int compareResult = -1;
      if ( (this.m_daliRealSensorInstance != null) && (_compDaliRealSensorInstance != null) && (_compDaliRealSensorInstance.DaliRealSensorInstance != null) )
      {
        uint instNumCompSrc = this.m_daliRealSensorInstance.InstanceNumber;
        uint instNumCompDst = _compDaliRealSensorInstance.DaliRealSensorInstance.InstanceNumber;
        // uint.MaxValue is excluded from uint.CompareTo so that it sorts after all real numbers: 2
        // against uint.MaxValue gives -1, uint.MaxValue against 2 gives 1, and 2 against 6 gives
        // -1.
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

    public int CompareByNameTo( ComparableDaliRealSensorInstance _compDaliRealSensorInstance )
    {
      int compareResult = -1;
      if ( (this.m_daliRealSensorInstance != null) && (_compDaliRealSensorInstance != null) && (_compDaliRealSensorInstance.DaliRealSensorInstance != null) )
      {
        // Both names come from HelperSensorsViews.DaliRealSensorInstanceName, so sorting follows
        // whatever that helper displays.
        string nameCompSrc = GetNameFromDaliRealSensorInstance( this.m_daliRealSensorInstance );
        string nameCompDst = GetNameFromDaliRealSensorInstance( _compDaliRealSensorInstance.DaliRealSensorInstance );
        if ( !String.IsNullOrEmpty( nameCompSrc ) )
        {
          // String.CompareTo compares by the current culture; instances with identical names fall
          // back to instance-number order.
          compareResult = nameCompSrc.CompareTo( nameCompDst );
          if ( compareResult == 0 )
          {
            compareResult = this.CompareByInstanceNumberTo( _compDaliRealSensorInstance );
          }
        }
        else if ( String.IsNullOrEmpty( nameCompDst ) )
        {
          compareResult = this.CompareByInstanceNumberTo( _compDaliRealSensorInstance );
        }
      }
      return compareResult;
    }

    #endregion Methods - Public

    #region Methods - Private

    private string GetNameFromDaliRealSensorInstance( IDaliRealSensorInstance _daliRealSensorInstance )
    {
      return CreateDisplayName( _daliRealSensorInstance );
    }

    #endregion Methods - Private

    #region Methods - Public static

    /// <summary>
    /// Gives the instance number as display text through HelperSensorsViews; sorting compares the
    /// raw uint, not this text.
    /// </summary>
    public static string CreateDisplayInstanceNumber( IDaliRealSensorInstance _daliRealSensorInstance )
    {
      return HelperSensorsViews.DaliRealSensorInstanceNumber( _daliRealSensorInstance );
    }
    
    /// <summary>
    /// Public entry to the same name rule that the private getter uses for sorting.
    /// </summary>
    public static string CreateDisplayName( IDaliRealSensorInstance _daliRealSensorInstance )
    {
      return HelperSensorsViews.DaliRealSensorInstanceName( _daliRealSensorInstance );
    }

    #endregion Methods - Public static

    #region Methods - Private static

    #endregion Methods - Private static
  }
}
