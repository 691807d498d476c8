using System;
using System.Globalization;
using System.Text;
using System.Xml;
using Dratalix.CS.DaliGwDca.Elements;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca.Entities
{
    /// <summary>
    /// The content of a parameter export file:
    /// &lt;ParameterExport DataVersion="1" xsi:noNamespaceSchemaLocation="ParameterExport.xsd"&gt;
    ///   &lt;DataBlock ManufacturerId=".." ApplicationNo=".." ApplicationVersion=".." ApplicationFingerprint=".."&gt;
    ///     &lt;ParameterBlock Id=""&gt; Parameter elements (Id, Type, Value) of the device, then one
    ///       ParameterBlock per module instance (Id = module instance id) &lt;/ParameterBlock&gt;
    ///   &lt;/DataBlock&gt;
    /// &lt;/ParameterExport&gt;
    /// Numbers are written in decimal, independent of the culture.
    /// </summary>
    public class DataContainer
    {
        public const string sXML_ELEMENT_PARAMETER_EXPORT = "ParameterExport";
        public const string sXML_ATTRIBUTE_DATA_VERSION = "DataVersion";
        private const string sXML_NAMESPACE_SCHEMA_INSTANCE = "http://www.w3.org/2001/XMLSchema-instance";

        #region Properties
        private readonly uint m_nDataVersion;
        private readonly DataBlock m_dataBlock;

        public uint DataVersion
        {
            get { return m_nDataVersion; }
        }

        public DataBlock DataBlock
        {
            get { return m_dataBlock; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Loads an export file. A file that is not an export file throws XmlException, a value
        /// that cannot be read throws FormatException.
        /// </summary>
        public DataContainer(string _sFileNameWithPath)
        {
            XmlDocument document = new XmlDocument();
            // No external DTDs or entities are fetched while the file is read.
            document.XmlResolver = null;
            document.Load(_sFileNameWithPath);

            XmlElement root = document.DocumentElement;
            if (root == null || root.Name != sXML_ELEMENT_PARAMETER_EXPORT)
                throw new XmlException(string.Format("'{0}' is not a parameter export file", _sFileNameWithPath));

            m_nDataVersion = uint.Parse(root.GetAttribute(sXML_ATTRIBUTE_DATA_VERSION), CultureInfo.InvariantCulture);

            XmlElement elementDataBlock = root[DataBlock.sXML_ELEMENT_DATA_BLOCK];
            if (elementDataBlock == null)
                throw new XmlException(string.Format("Element '{0}' not found in '{1}'", DataBlock.sXML_ELEMENT_DATA_BLOCK, _sFileNameWithPath));

            m_dataBlock = new DataBlock(elementDataBlock);
        }

        /// <summary>
        /// The current parameter values of a device, to be saved under the given data version.
        /// </summary>
        public DataContainer(IDevice _device, uint _nDataVersion)
        {
            m_nDataVersion = _nDataVersion;
            m_dataBlock = new DataBlock(_device);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Writes the export file, replacing a file of the same name.
        /// </summary>
        public void SaveToFile(string _sFileNameWithPath)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = new UTF8Encoding(false);

            using (XmlWriter writer = XmlWriter.Create(_sFileNameWithPath, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement(sXML_ELEMENT_PARAMETER_EXPORT);
                writer.WriteAttributeString("xsi", "noNamespaceSchemaLocation", sXML_NAMESPACE_SCHEMA_INSTANCE, DataModelConstants.sFILENAME_SCHEMA_PARAMETER_EXPORT);
                writer.WriteAttributeString(sXML_ATTRIBUTE_DATA_VERSION, m_nDataVersion.ToString(CultureInfo.InvariantCulture));
                m_dataBlock.WriteXml(writer);
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }

        /// <summary>
        /// Reads only the data version from the root element of an export file.
        /// DataModelConstants.nDATA_VERSION_INVALID (uint.MaxValue) when the file cannot be read,
        /// is not an export file or holds no valid version.
        /// </summary>
        public static uint GetDataVersionFromFile(string _sFileNameWithPath)
        {
            uint nDataVersion = DataModelConstants.nDATA_VERSION_INVALID;

            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.XmlResolver = null;
                settings.DtdProcessing = DtdProcessing.Ignore;

                using (XmlReader reader = XmlReader.Create(_sFileNameWithPath, settings))
                {
                    if (reader.MoveToContent() == XmlNodeType.Element && reader.Name == sXML_ELEMENT_PARAMETER_EXPORT)
                    {
                        uint nValue;
                        if (uint.TryParse(reader.GetAttribute(sXML_ATTRIBUTE_DATA_VERSION), NumberStyles.None, CultureInfo.InvariantCulture, out nValue))
                            nDataVersion = nValue;
                    }
                }
            }
            catch (Exception)
            {
                nDataVersion = DataModelConstants.nDATA_VERSION_INVALID;
            }

            return nDataVersion;
        }
        #endregion
    }
}
