/*
 * Wraps a tree-view entry with a sort key so a list of entries can be ordered by that key. The
 * constructor passes all display settings to the base entry and keeps only the key here. CompareTo
 * defers to the keys' own comparison when both keys are set and have the same runtime type.
 * Otherwise a missing key orders first and keys of different types order by type name.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using Dratalix.CS.Controls;

namespace Dratalix.CS.DaliGwDca.Helper
{
    public class ComparableCustomTreeViewItemObject : CustomTreeViewItemObject, IComparableCustomTreeViewItemObject
    {
        #region Properties

        /// <summary>
        /// Sort key; may be null, and may be replaced after construction through ObjectToCompare.
        /// </summary>
        private IComparable m_objectToCompare;
        public IComparable ObjectToCompare
        {
            get
            {
                return this.m_objectToCompare;
            }
            set
            {
                this.m_objectToCompare = value;
            }
        }

        #endregion Properties

        #region Constructor

        public ComparableCustomTreeViewItemObject(string   _sOptionalNumber, ImageSource _imgNodeImage, bool _fNodeImageDoBlink,
                                                  string   _sNodeText, bool _fIsEditableNodeText,
                                                  string   _sOptionalNodeText, string _sOptionalText1, string _sOptionalText2, string _sOptionalText2ToolTip,
                                                  Viewbox  _vbOptionalViewbox, bool _fOptionalViewboxDoRotate, IComparable _objectToCompare,
                                                  object   _oTag)
            : base(_sOptionalNumber, _imgNodeImage, _fNodeImageDoBlink,
                   _sNodeText, _fIsEditableNodeText,
                   _sOptionalNodeText, _sOptionalText1, _sOptionalText2, _sOptionalText2ToolTip,
                   _vbOptionalViewbox, _fOptionalViewboxDoRotate,
                   _oTag)
        {
            this.m_objectToCompare = _objectToCompare;
        }

        #endregion Constructor

        #region IComparable members

        /// <summary>
        /// Example: keys 3 and 5 give 3.CompareTo(5), which is negative. Keys "a" and 5 order by type
        /// name; a null key orders before a set key, and two null keys are equal.
        /// </summary>
        public int CompareTo(object _obj)
        {
            // A null argument puts this entry first rather than throwing.
            if(_obj == null)
                return -1;

            IComparableCustomTreeViewItemObject selectedTreeViewItem = _obj as IComparableCustomTreeViewItemObject;
            if(selectedTreeViewItem != null)
            {
                // A missing key orders first; two missing keys compare equal.
                int compareResult = (this.m_objectToCompare == null ? 0 : 1) - (selectedTreeViewItem.ObjectToCompare == null ? 0 : 1);
                if( (   this.m_objectToCompare  != null)
                 && (selectedTreeViewItem.ObjectToCompare != null)
                  )
                {
                    Type type  = this.m_objectToCompare    .GetType();
                    Type type2 = selectedTreeViewItem.ObjectToCompare.GetType();

                    // different type
                    compareResult = string.CompareOrdinal(type.AssemblyQualifiedName, type2.AssemblyQualifiedName);
                    // Runtime types must match exactly, so a key of a derived type never equals
                    // its base type here.
                    if(type == type2)
                    {
                        compareResult = this.m_objectToCompare.CompareTo(selectedTreeViewItem.ObjectToCompare);
                    }
                }
                // Any other object type throws below instead of returning a result.
                return compareResult;
            }
            else throw new ArgumentException("Object is not a IComparableCustomTreeViewItemObject", "_obj");
        }

        #endregion IComparable members
    }
}
