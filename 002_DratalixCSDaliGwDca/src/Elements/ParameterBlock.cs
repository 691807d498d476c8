using System.Collections.Generic;
using System.Xml;
using Dratalix.CS.DaliGwDca.DbObjs;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca.Elements
{
    /// <summary>
    /// The parameter values of the device (ParameterBlockId empty) or of one of its module
    /// instances (ParameterBlockId = the module instance id). The device's block holds the blocks
    /// of the module instances.
    /// </summary>
    public class ParameterBlock
    {
        public const string sXML_ELEMENT_PARAMETER_BLOCK = "ParameterBlock";
        public const string sXML_ATTRIBUTE_ID = "Id";

        #region Properties
        private readonly string m_sParameterBlockId;
        private readonly List<ParameterEntry> m_liParameterEntrys = new List<ParameterEntry>();
        private readonly List<ParameterBlock> m_liParameterBlocks = new List<ParameterBlock>();
        private ParameterEntrysCache m_parameterEntrysCache;

        public string ParameterBlockId
        {
            get { return m_sParameterBlockId; }
        }

        public IEnumerable<ParameterBlock> ParameterBlocks
        {
            get { return m_liParameterBlocks; }
        }

        /// <summary>
        /// Null until InitParameterEntrysCache has run.
        /// </summary>
        public ParameterEntrysCache ParameterEntrysCache
        {
            get { return m_parameterEntrysCache; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Reads a ParameterBlock element with its Parameter and ParameterBlock children.
        /// </summary>
        public ParameterBlock(XmlElement _element)
        {
            m_sParameterBlockId = _element.GetAttribute(sXML_ATTRIBUTE_ID);

            foreach (XmlNode node in _element.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                    continue;

                if (element.Name == ParameterEntry.sXML_ELEMENT_PARAMETER)
                    m_liParameterEntrys.Add(ParameterEntry.CreateFromXml(element));
                else if (element.Name == sXML_ELEMENT_PARAMETER_BLOCK)
                    m_liParameterBlocks.Add(new ParameterBlock(element));
            }
        }

        /// <summary>
        /// The current values of the given parameters; a null id for the device's own block.
        /// </summary>
        public ParameterBlock(string _sParameterBlockId, IEnumerable<IParameterInstanceRef> _parameterInstanceRefs)
        {
            m_sParameterBlockId = _sParameterBlockId ?? string.Empty;

            foreach (IParameterInstanceRef pir in _parameterInstanceRefs)
            {
                ParameterEntry entry = ParameterEntry.CreateFromDatabase(pir);
                if (entry != null)
                    m_liParameterEntrys.Add(entry);
            }
        }
        #endregion

        #region Methods
        public void AddParameterBlock(ParameterBlock _parameterBlock)
        {
            m_liParameterBlocks.Add(_parameterBlock);
        }

        /// <summary>
        /// Builds the lookup of this block and of all blocks it holds.
        /// </summary>
        public void InitParameterEntrysCache()
        {
            m_parameterEntrysCache = new ParameterEntrysCache(m_liParameterEntrys);

            foreach (ParameterBlock pb in m_liParameterBlocks)
                pb.InitParameterEntrysCache();
        }

        public void WriteXml(XmlWriter _writer)
        {
            _writer.WriteStartElement(sXML_ELEMENT_PARAMETER_BLOCK);
            _writer.WriteAttributeString(sXML_ATTRIBUTE_ID, ParameterBlockId);

            foreach (ParameterEntry entry in m_liParameterEntrys)
                entry.WriteXml(_writer);

            foreach (ParameterBlock pb in m_liParameterBlocks)
                pb.WriteXml(_writer);

            _writer.WriteEndElement();
        }
        #endregion
    }
}
