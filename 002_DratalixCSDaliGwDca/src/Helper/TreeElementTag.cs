/*
 * Tags a tree entry with a kind and an optional device, and sorts kinds: groups and scenes count
 * as virtual, and only tetDaliRealDevice counts as real. Both fields are set once by a constructor
 * and have only getters, so a tag never changes after it is built.
 */
namespace Dratalix.CS.DaliGwDca.Helper
{
    public class TreeElementTag
    {
        EnumTreeElementType m_eTreeElementType;
        public EnumTreeElementType TreeElementType 
        { 
            get { return m_eTreeElementType; } 
        }

        IDaliBaseDevice m_daliBaseDevice;
        public IDaliBaseDevice Device 
        { 
            get { return m_daliBaseDevice; } 
        }
        
        /// <summary>
        /// Chains to the full constructor, so a default tag is tetUnknown with no device, which is
        /// neither virtual nor real.
        /// </summary>
        public TreeElementTag() : this(EnumTreeElementType.tetUnknown, null)
        {
        }

        public TreeElementTag(EnumTreeElementType _eTreeElementType) 
            : this(_eTreeElementType, null)
        {
        }

        /// <summary>
        /// The device may be null, and nothing checks that the kind fits the device.
        /// </summary>
        public TreeElementTag(EnumTreeElementType _eTreeElementType, IDaliBaseDevice _daliBaseDevice)
        {
            m_eTreeElementType = _eTreeElementType;
            m_daliBaseDevice = _daliBaseDevice;
        }

        /// <summary>
        /// Any kind not listed falls through the switch and yields false, including tetUnknown and
        /// tetDaliRealDevice.
        /// </summary>
        public static bool IsVirtualDaliDeviceType(EnumTreeElementType _teType)
        {
            bool bIsVirtualDaliDeviceType = false;
            switch(_teType)
            {
                case EnumTreeElementType.tetDaliGroup:
                case EnumTreeElementType.tetDaliScene:
                    bIsVirtualDaliDeviceType = true;
                break;
            }
            return bIsVirtualDaliDeviceType;
        }

        /// <summary>
        /// Only one kind returns true here, and it is not in the virtual list, so no kind is both
        /// real and virtual.
        /// </summary>
        public static bool IsRealDaliDeviceType(EnumTreeElementType _teType)
        {
            bool bIsRealDaliDeviceType = false;
            switch(_teType)
            {
                case EnumTreeElementType.tetDaliRealDevice:
                    bIsRealDaliDeviceType = true;
                break;
            }
            return bIsRealDaliDeviceType;
        }
    }
}
