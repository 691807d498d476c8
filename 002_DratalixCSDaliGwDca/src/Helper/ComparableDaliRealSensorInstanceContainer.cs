/*
 * Wraps a container of real sensor instances so that containers can be sorted by instance number
 * or display name. The one-argument CompareTo used by default sorting always orders by instance
 * number. The two-argument form chooses between the two CompareBy methods. Name ordering picks
 * Name or AssignedName from the constructor's flag. Unlike the device and sensor wrappers, it
 * breaks a tie between equal names by instance number. CreateDisplayName is public static so that
 * shown names and sort order agree.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Helper
{
  public class ComparableDaliRealSensorInstanceContainer : IComparable
  {
    #region Definitions
    
    /// <summary>
    /// Key for the two-argument CompareTo; any other value gives 0, meaning equal.
    /// </summary>
    public enum EnumCompareBy
    {
      InstanceNumber = 0,
      Name,
    };

    #endregion Definitions










    #region Members - Private

    private IDaliRealSensorInstanceContainer m_daliRealSensorInstanceContainer = null;
    /// <summary>
    /// True selects AssignedName, false selects Name, and the comparing instance's flag is applied
    /// to both containers.
    /// </summary>
    private bool m_fUseProjectedName = true;

    #endregion Members - Private

    #region Properties - Public static

    #endregion Properties - Public static

    #region Properties - Public

    /// <summary>
    /// Read on the argument side during comparisons; replacing it changes how this wrapper sorts
    /// against others.
    /// </summary>
    public IDaliRealSensorInstanceContainer DaliRealSensorInstanceContainer
    {
      get { return this.m_daliRealSensorInstanceContainer; }
      set { this.m_daliRealSensorInstanceContainer = value; }
    }

    #endregion Properties - Public

    #region Initialization

    public ComparableDaliRealSensorInstanceContainer( IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer,
                                                      bool _fUseProjectedName )
    {
      this.m_daliRealSensorInstanceContainer = _daliRealSensorInstanceContainer;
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
      ComparableDaliRealSensorInstanceContainer compDaliRealSensorInstanceContainer = _obj as ComparableDaliRealSensorInstanceContainer;
      if ( compDaliRealSensorInstanceContainer != null )
      {
        // Default key is instance number, used when containers are sorted without an explicit
        // comparer.
        int compareResult = CompareTo( compDaliRealSensorInstanceContainer,
                                       EnumCompareBy.InstanceNumber );
        return compareResult;
      }
      else
      {
        // A non-null argument of another type raises an exception instead of returning a result.
        throw new ArgumentException( "Object is not a ComparableDaliRealSensorInstanceContainer", "_obj" );
      }
    }
    // Interface IComparable - End

    public int CompareTo( ComparableDaliRealSensorInstanceContainer _compDaliRealSensorInstanceContainer,
                          EnumCompareBy _eCompareBy )
    {
      int compareResult = 0;
      switch ( _eCompareBy )
      {
        case EnumCompareBy.InstanceNumber:
          compareResult = CompareByInstanceNumberTo( _compDaliRealSensorInstanceContainer );
          break;
        case EnumCompareBy.Name:
          compareResult = CompareByNameTo( _compDaliRealSensorInstanceContainer );
          break;
      }
      return compareResult;
    }

    public int CompareByInstanceNumberTo( ComparableDaliRealSensorInstanceContainer _compDaliRealSensorInstanceContainer )
    {
      // Left at -1 when either wrapper's container or the argument is null.
      int compareResult = -1;
      if ( (this.m_daliRealSensorInstanceContainer != null) && (_compDaliRealSensorInstanceContainer != null) && (_compDaliRealSensorInstanceContainer.DaliRealSensorInstanceContainer != null) )
      {
        uint instNumCompSrc = this.m_daliRealSensorInstanceContainer.InstanceNumber;
        uint instNumCompDst = _compDaliRealSensorInstanceContainer.DaliRealSensorInstanceContainer.InstanceNumber;
        // uint.MaxValue is kept out of uint.CompareTo so that it sorts last: 1 against
        // uint.MaxValue gives -1, uint.MaxValue against 1 gives 1, and 1 against 5 gives -1.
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

    public int CompareByNameTo( ComparableDaliRealSensorInstanceContainer _compDaliRealSensorInstanceContainer )
    {
      int compareResult = -1;
      if ( (this.m_daliRealSensorInstanceContainer != null) && (_compDaliRealSensorInstanceContainer != null) && (_compDaliRealSensorInstanceContainer.DaliRealSensorInstanceContainer != null) )
      {
        // Both names are built with this instance's m_fUseProjectedName, so the argument's own
        // flag is ignored.
        string nameCompSrc = GetNameFromDaliRealSensorInstanceContainer( this.m_daliRealSensorInstanceContainer,
                                                                         m_fUseProjectedName );
        string nameCompDst = GetNameFromDaliRealSensorInstanceContainer( _compDaliRealSensorInstanceContainer.DaliRealSensorInstanceContainer,
                                                                         m_fUseProjectedName );
        if ( !String.IsNullOrEmpty( nameCompSrc ) )
        {
          // String.CompareTo uses the current culture. Equal names fall back to instance-number
          // order, so two containers with the same name still come out in a fixed sequence.
          compareResult = nameCompSrc.CompareTo( nameCompDst );
          if ( compareResult == 0 )
          {
            compareResult = this.CompareByInstanceNumberTo( _compDaliRealSensorInstanceContainer );
          }
        }
        else if ( String.IsNullOrEmpty( nameCompDst ) )
        {
          compareResult = this.CompareByInstanceNumberTo( _compDaliRealSensorInstanceContainer );
        }
      }
      return compareResult;
    }

    #endregion Methods - Public

    #region Methods - Private

    /// <summary>
    /// Sorting goes through the same rule as the public CreateDisplayName.
    /// </summary>
    private string GetNameFromDaliRealSensorInstanceContainer( IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer,
                                                               bool _fUseProjectedName )
    {
      return CreateDisplayName( _daliRealSensorInstanceContainer, _fUseProjectedName );
    }

    #endregion Methods - Private

    #region Methods - Public static

    public static string CreateDisplayName( IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer,
                                            bool _fUseProjectedName )
    {
      // Name is always read before the flag check, so a null container throws
      // NullReferenceException whichever name is wanted.
      string displayName = _daliRealSensorInstanceContainer.Name;
      if ( _fUseProjectedName )
      {
        displayName = _daliRealSensorInstanceContainer.AssignedName;
      }
      return displayName;
    }

    #endregion Methods - Public static

    #region Methods - Private static

    #endregion Methods - Private static
  }
}
