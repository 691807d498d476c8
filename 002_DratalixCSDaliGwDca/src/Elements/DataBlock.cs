/*
 * Holds the application program identity and the parameter tree of one device, built either from a
 * DataBlock XML element or from a live device. WriteXml writes it back as the same element. Both
 * constructors set the readonly fields once. The XML path keeps the initialiser defaults for
 * attributes that are absent, while the device path takes every value from the device's
 * application program. WriteXml writes all four attributes, then lets the ParameterBlock write
 * itself inside the element, giving the layout the XML constructor reads.
 */
using System.Globalization;
using System.Xml;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca.Elements
{
    /// <summary>
    /// The application program the export was written by, and its parameter values. Attributes
    /// missing from the file take the defaults of DataModelConstants.
    /// </summary>
    public class DataBlock
    {
        public const string sXML_ELEMENT_DATA_BLOCK = "DataBlock";
        public const string sXML_ATTRIBUTE_MANUFACTURER_ID = "ManufacturerId";
        public const string sXML_ATTRIBUTE_APPLICATION_NO = "ApplicationNo";
        public const string sXML_ATTRIBUTE_APPLICATION_VERSION = "ApplicationVersion";
        public const string sXML_ATTRIBUTE_APPLICATION_FINGERPRINT = "ApplicationFingerprint";

        #region Properties
        /// <summary>
        /// Field initialisers give the fallback values. The XML constructor overwrites one only
        /// when its attribute exists.
        /// </summary>
        private readonly ushort m_wManufacturerId = DataModelConstants.nDEFAULT_MANUFACTURER_ID;
        private readonly ushort m_wApplicationNo = DataModelConstants.nDEFAULT_APPLICATION_NO;
        private readonly byte m_bApplicationVersion = DataModelConstants.bDEFAULT_APPLICATION_VERSION;
        private readonly string m_sApplicationFingerprint = DataModelConstants.sDEFAULT_APPLICATION_FINGERPRINT;
        private readonly ParameterBlock m_parameterBlock;

        public ushort ManufacturerId
        {
            get { return m_wManufacturerId; }
        }

        public ushort ApplicationNo
        {
            get { return m_wApplicationNo; }
        }

        public byte ApplicationVersion
        {
            get { return m_bApplicationVersion; }
        }

        public string ApplicationFingerprint
        {
            get { return m_sApplicationFingerprint; }
        }

        /// <summary>
        /// The device's own parameters, holding the blocks of its module instances.
        /// </summary>
        public ParameterBlock ParameterBlock
        {
            get { return m_parameterBlock; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Reads a DataBlock element; it must hold one ParameterBlock element.
        /// </summary>
        public DataBlock(XmlElement _element)
        {
            // A present attribute must hold a decimal in range: "70000" throws OverflowException
            // and a non-number throws FormatException, with no fallback to the default.
            if (_element.HasAttribute(sXML_ATTRIBUTE_MANUFACTURER_ID))
                m_wManufacturerId = ushort.Parse(_element.GetAttribute(sXML_ATTRIBUTE_MANUFACTURER_ID), CultureInfo.InvariantCulture);
            if (_element.HasAttribute(sXML_ATTRIBUTE_APPLICATION_NO))
                m_wApplicationNo = ushort.Parse(_element.GetAttribute(sXML_ATTRIBUTE_APPLICATION_NO), CultureInfo.InvariantCulture);
            // The byte range is 0..255, so "256" throws OverflowException.
            if (_element.HasAttribute(sXML_ATTRIBUTE_APPLICATION_VERSION))
                m_bApplicationVersion = byte.Parse(_element.GetAttribute(sXML_ATTRIBUTE_APPLICATION_VERSION), CultureInfo.InvariantCulture);
            if (_element.HasAttribute(sXML_ATTRIBUTE_APPLICATION_FINGERPRINT))
                m_sApplicationFingerprint = _element.GetAttribute(sXML_ATTRIBUTE_APPLICATION_FINGERPRINT);

            // The indexer returns only the first direct child of that name. Further ParameterBlock
            // children are ignored, and deeper ones are not found.
            XmlElement elementParameterBlock = _element[ParameterBlock.sXML_ELEMENT_PARAMETER_BLOCK];
            if (elementParameterBlock == null)
                throw new XmlException(string.Format("Element '{0}' not found in '{1}'", ParameterBlock.sXML_ELEMENT_PARAMETER_BLOCK, sXML_ELEMENT_DATA_BLOCK));

            m_parameterBlock = new ParameterBlock(elementParameterBlock);
        }

        /// <summary>
        /// The application program and the current parameter values of a device, with one block
        /// per module instance.
        /// </summary>
        public DataBlock(IDevice _device)
        {
            IApplicationProgram ap = _device.Hardware2Program.ApplicationProgram;

            m_wManufacturerId = ap.Manufacturer.KnxManufacturerId;
            m_wApplicationNo = ap.ApplicationNumber;
            m_bApplicationVersion = ap.ApplicationVersion;
            m_sApplicationFingerprint = ap.Fingerprint;

            // The null id becomes the device's own block with an empty id. Each module instance is
            // then added as a nested block carrying its own id, the same shape the XML reading
            // path rebuilds.
            m_parameterBlock = new ParameterBlock(null, _device.ParameterInstanceRefs);
            foreach (IModuleInstance mi in _device.ModuleInstances)
                m_parameterBlock.AddParameterBlock(new ParameterBlock(mi.Id, mi.ParameterInstanceRefs));
        }
        #endregion

        #region Methods
        public void WriteXml(XmlWriter _writer)
        {
            _writer.WriteStartElement(sXML_ELEMENT_DATA_BLOCK);
            _writer.WriteAttributeString(sXML_ATTRIBUTE_MANUFACTURER_ID, ManufacturerId.ToString(CultureInfo.InvariantCulture));
            _writer.WriteAttributeString(sXML_ATTRIBUTE_APPLICATION_NO, ApplicationNo.ToString(CultureInfo.InvariantCulture));
            _writer.WriteAttributeString(sXML_ATTRIBUTE_APPLICATION_VERSION, ApplicationVersion.ToString(CultureInfo.InvariantCulture));
            // A null fingerprint is written as an empty attribute, so reading the file back gives
            // an empty string rather than null.
            _writer.WriteAttributeString(sXML_ATTRIBUTE_APPLICATION_FINGERPRINT, ApplicationFingerprint ?? string.Empty);
            // This is written before WriteEndElement, so the parameter tree is nested inside the
            // DataBlock element.
            m_parameterBlock.WriteXml(_writer);
            _writer.WriteEndElement();
        }
        #endregion
    }
}
