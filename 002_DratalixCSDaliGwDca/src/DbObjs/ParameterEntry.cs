using System;
using System.Xml;
using Dratalix.Knx.Ets.Sdk.Product;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca.DbObjs
{
    /// <summary>
    /// The value of one ETS parameter in an export file: the parameter reference id, the type name
    /// and the value as written in the file. DatabaseValue is the value in the form the ETS
    /// database holds it.
    /// </summary>
    public abstract class ParameterEntry
    {
        // XML names of a parameter entry
        public const string sXML_ELEMENT_PARAMETER = "Parameter";
        public const string sXML_ATTRIBUTE_ID = "Id";
        public const string sXML_ATTRIBUTE_TYPE = "Type";
        public const string sXML_ATTRIBUTE_VALUE = "Value";

        #region Properties
        private readonly string m_sParameterId;

        public string ParameterId
        {
            get { return m_sParameterId; }
        }

        public abstract string TypeName { get; }

        public abstract object DatabaseValue { get; }

        /// <summary>
        /// The value as it is written to the export file, culture independent.
        /// </summary>
        public abstract string XmlValue { get; }
        #endregion

        #region Constructors
        protected ParameterEntry(string _sParameterId)
        {
            m_sParameterId = _sParameterId;
        }
        #endregion

        #region Methods
        public void WriteXml(XmlWriter _writer)
        {
            _writer.WriteStartElement(sXML_ELEMENT_PARAMETER);
            _writer.WriteAttributeString(sXML_ATTRIBUTE_ID, ParameterId);
            _writer.WriteAttributeString(sXML_ATTRIBUTE_TYPE, TypeName);
            _writer.WriteAttributeString(sXML_ATTRIBUTE_VALUE, XmlValue);
            _writer.WriteEndElement();
        }

        /// <summary>
        /// Creates the entry of a Parameter element. A type name that is not known or a value that
        /// cannot be converted throws FormatException.
        /// </summary>
        public static ParameterEntry CreateFromXml(XmlElement _element)
        {
            string sId = _element.GetAttribute(sXML_ATTRIBUTE_ID);
            string sType = _element.GetAttribute(sXML_ATTRIBUTE_TYPE);
            string sValue = _element.GetAttribute(sXML_ATTRIBUTE_VALUE);

            try
            {
                switch (sType)
                {
                    case ParameterEntryNumber.sTYPE_NAME:       return new ParameterEntryNumber(sId, ParameterEntryNumber.Parse(sValue));
                    case ParameterEntryRestriction.sTYPE_NAME:  return new ParameterEntryRestriction(sId, ParameterEntryNumber.Parse(sValue));
                    case ParameterEntryColor.sTYPE_NAME:        return new ParameterEntryColor(sId, ParameterEntryColor.Parse(sValue));
                    case ParameterEntryText.sTYPE_NAME:         return new ParameterEntryText(sId, sValue);
                    case ParameterEntryRaw.sTYPE_NAME:          return new ParameterEntryRaw(sId, ParameterEntryRaw.Parse(sValue));
                    case ParameterEntryDate.sTYPE_NAME:         return new ParameterEntryDate(sId, ParameterEntryDate.Parse(sValue));
                    case ParameterEntryFloat.sTYPE_NAME:        return new ParameterEntryFloat(sId, ParameterEntryFloat.Parse(sValue));
                    case ParameterEntryIPAddress.sTYPE_NAME:    return new ParameterEntryIPAddress(sId, ParameterEntryIPAddress.Parse(sValue));
                    case ParameterEntryTime.sTYPE_NAME:         return new ParameterEntryTime(sId, ParameterEntryTime.Parse(sValue));
                }
            }
            catch (Exception ex)
            {
                throw new FormatException(string.Format(DataModelConstants.sFORMAT_CREATING_PARAMETERENTRY, "ParameterEntry", sId, sType, sValue), ex);
            }

            throw new FormatException(string.Format(DataModelConstants.sFORMAT_CREATING_PARAMETERENTRY, "ParameterEntry", sId, sType, sValue));
        }

        /// <summary>
        /// Creates the entry that holds the current value of a project parameter. Picture and None
        /// parameters hold no value and give null.
        /// </summary>
        public static ParameterEntry CreateFromDatabase(IParameterInstanceRef _pir)
        {
            string sId = _pir.ParameterRef.Id;
            IParameterType type = _pir.ParameterRef.Parameter.ParameterType;
            object value = _pir.Value;

            if (type is IParameterTypeNumber)
                return new ParameterEntryNumber(sId, Convert.ToInt64(value));
            if (type is IParameterTypeRestriction)
                return new ParameterEntryRestriction(sId, Convert.ToInt64(value));
            if (type is IParameterTypeColor)
                return new ParameterEntryColor(sId, ((System.Drawing.Color)value).ToArgb());
            if (type is IParameterTypeText)
                return new ParameterEntryText(sId, value as string ?? string.Empty);
            if (type is IParameterTypeRaw)
                return new ParameterEntryRaw(sId, (byte[])((byte[])value).Clone());
            if (type is IParameterTypeDate)
                return new ParameterEntryDate(sId, Convert.ToDateTime(value));
            if (type is IParameterTypeFloat)
                return new ParameterEntryFloat(sId, Convert.ToDouble(value));
            if (type is IParameterTypeIPAddress)
                return new ParameterEntryIPAddress(sId, ParameterEntryIPAddress.Parse(value.ToString()));
            if (type is IParameterTypeTime)
                return new ParameterEntryTime(sId, value is TimeSpan ? (TimeSpan)value : ParameterEntryTime.Parse(value.ToString()));

            return null;
        }
        #endregion
    }

    /// <summary>
    /// A parameter entry holding a value of type T.
    /// </summary>
    public abstract class ParameterEntry<T> : ParameterEntry
    {
        private readonly T m_value;

        public T Value
        {
            get { return m_value; }
        }

        protected ParameterEntry(string _sParameterId, T _value)
            : base(_sParameterId)
        {
            m_value = _value;
        }
    }
}
