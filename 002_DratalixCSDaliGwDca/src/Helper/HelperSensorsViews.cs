namespace Dratalix.CS.DaliGwDca.Helper
{
	using System;
	using System.ComponentModel;

	using Dratalix.CS.DaliGwDca.Properties;

	using Knx.Ets.Common.Types;

	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;


	/// <summary>
	/// Helper class for working with sensors and its channels on the UI.
	/// </summary>
	public static class HelperSensorsViews
	{
		/// <summary>
		/// Delivers the formatting of an sensor address.
		/// </summary>
		/// <remarks><value>({0}), (Instance {1})</value></remarks>
		private const string sFORMAT_DALI_REAL_SENSOR_INSTANCE_CONTAINER_ADDRESS = "{0}, {1}";

		/// <summary>
		/// Gets the DALI sensor address in the form "({0}), (Instance {1})".
		/// </summary>
		/// <param name="_daliRealSensorInstanceContainer">The DALI sensor instance.</param>
		/// <returns>Address of an DALI sensor with the format ({0}), (Instance {1}).</returns>
		/// <exception cref="ArgumentNullException"><paramref name="_daliRealSensorInstanceContainer"/> is null</exception>
		public static string DaliRealSensorInstanceContainerAddress(IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer)
		{
			// Each public method that takes an object checks it first, so a null argument raises
			// ArgumentNullException before any property is read.
			if (_daliRealSensorInstanceContainer == null)
			{
				throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorInstanceContainer"));
			}

			// An unassigned container shows "-". AssignedSensorInstance is only read once
			// IsAssigned is true.
			string sDaliRealSensorInstanceContainerAddress = "-";
			if (_daliRealSensorInstanceContainer.IsAssigned)
			{
				// The address text comes from the assigned instance, not the container, so both
				// use the same "short address, instance" format.
				sDaliRealSensorInstanceContainerAddress = DaliRealSensorInstanceNumberWithParentAddress(_daliRealSensorInstanceContainer.AssignedSensorInstance);
			}

			return sDaliRealSensorInstanceContainerAddress;
		}

		/// <summary>
		/// Gets name of the DALI sensor instance.
		/// </summary>
		/// <param name="_daliRealSensorInstance">The DALI sensor instance.</param>
		/// <returns>Name of an DALI sensor with the format 0 bis 255.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="_daliRealSensorInstance"/> is null</exception>
		public static string DaliRealSensorInstanceName(IDaliRealSensorInstance _daliRealSensorInstance)
		{
			if (_daliRealSensorInstance == null)
			{
				throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorInstance"));
			}

			// The name is the long type text plus the instance number. It is empty when the type
			// has no name.
			return GetDaliRealSensorInstanceNameFromInstanceNumberAndType(_daliRealSensorInstance.InstanceNumber, _daliRealSensorInstance.Type, _daliRealSensorInstance.SubInformation);
		}

		/// <summary>
		/// Gets the number of the DALI sensor instance.
		/// </summary>
		/// <param name="_daliRealSensorInstance">The DALI sensor instance.</param>
		/// <returns>Number of an DALI sensor instance.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="_daliRealSensorInstance"/> is null</exception>
		public static string DaliRealSensorInstanceNumber(IDaliRealSensorInstance _daliRealSensorInstance)
		{
			if (_daliRealSensorInstance == null)
			{
				throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorInstance"));
			}

			// This placeholder is returned unchanged whenever the instance number equals
			// uint.MaxValue.
			string sDaliRealSensorInstanceNumber = "----";
			// uint.MaxValue marks an instance that has no number yet. It is shown as "----" rather
			// than as the number 4294967295.
			if (_daliRealSensorInstance.InstanceNumber != uint.MaxValue)
			{
				// The resource prefix is joined directly to the number with no separator, so any
				// spacing must be part of the resource text.
				sDaliRealSensorInstanceNumber = Properties.Resources.sPrefixDaliRealSensorInstanceNumber + Convert.ToString(_daliRealSensorInstance.InstanceNumber);
			}

			return sDaliRealSensorInstanceNumber;
		}

		/// <summary>
		/// Gets the number of the DALI sensor instance with its parenst short address.
		/// </summary>
		/// <param name="_daliRealSensorInstance">The DALI sensor instance.</param>
		/// <returns>("ShortAddress"), "Instance "n""</returns>
		/// <exception cref="ArgumentNullException"><paramref name="_daliRealSensorInstance"/> is null</exception>
		public static string DaliRealSensorInstanceNumberWithParentAddress(IDaliRealSensorInstance _daliRealSensorInstance)
		{
			if (_daliRealSensorInstance == null)
			{
				throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorInstance"));
			}

			// DaliRealSensor is dereferenced without a check, so an instance with no parent sensor
			// throws here rather than giving a partial address.
			byte nShortAddress = _daliRealSensorInstance.DaliRealSensor.ShortAddress;
			string sDaliRealSensorInstanceNumber = DaliRealSensorInstanceNumber(_daliRealSensorInstance);

			// The result is the short address, a comma and a space, then the instance text.
			// Example: short address 12 and instance 3 give "12, " followed by the prefixed
			// number; a missing instance number gives "12, ----".
			return string.Format(sFORMAT_DALI_REAL_SENSOR_INSTANCE_CONTAINER_ADDRESS, nShortAddress, sDaliRealSensorInstanceNumber);
		}

		/// <summary>
		/// Gets the name of the type of the DALI sensor instance.
		/// </summary>
		/// <remarks>Output values: 0 .. 254</remarks>
		/// <param name="_daliRealSensorInstance">The DALI sensor instance.</param>
		/// <returns>Type name of an DALI sensor instance.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="_daliRealSensorInstance"/> is null</exception>
		public static string DaliRealSensorInstanceTypeAsString(IDaliRealSensorInstance _daliRealSensorInstance)
		{
			if (_daliRealSensorInstance == null)
			{
				throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorInstance"));
			}

			// Gives the short numeric type text. Use the tooltip method for the readable name.
			return DaliRealSensorInstanceTypeAndSubInfoAsString(_daliRealSensorInstance.Type, _daliRealSensorInstance.SubInformation);
		}

		/// <summary>
		/// Gets the tool tip of the  type of the DALI sensor instance.
		/// </summary>
		/// <param name="_daliRealSensorInstance">The DALI sensor instance.</param>
		/// <returns>ToolTip string.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="_daliRealSensorInstance"/> is null</exception>
		public static string DaliRealSensorInstanceTypeToolTip(IDaliRealSensorInstance _daliRealSensorInstance)
		{			
			if (_daliRealSensorInstance == null)
			{
				throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorInstance"));
			}

			// The tooltip carries the readable long type name, while the type column shows only
			// the number.
			return DaliRealSensorInstanceTypeAndSubInfoToolTip(_daliRealSensorInstance.Type, _daliRealSensorInstance.SubInformation);
		}

		/// <summary>
		/// Gets the name of the DALI sensor - gets its number.
		/// </summary>
		/// <param name="_daliRealSensor">The DALI sensor.</param>
		/// <returns>Name of an DALI sensor with the format 0 bis 255.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="_daliRealSensor"/> is null</exception>
		public static string DaliRealSensorName(IDaliRealSensor _daliRealSensor)
		{
			if (_daliRealSensor == null)
			{
				throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensor"));
			}

			// The sensor name always uses the base resource plus the number, even for
			// uint.MaxValue, unlike the instance helpers.
			return GetDaliRealSensorNameFromInstanceNumber(_daliRealSensor.InstanceNumber);
		}

		/// <summary>
		/// Gets the name of the DALI channel type, which is used by the DALI sensor channel.
		/// </summary>
		/// <remarks>Output values: Switch, Lights, Blinds, .... ...</remarks>
		/// <param name="_daliSensorChannel">The DALI sensor channel.</param>
		/// <returns>Type of an DALI sensor channel.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="_daliSensorChannel"/> is null</exception>
		public static string DaliSensorChannelTypeAsString(IDaliSensorChannel _daliSensorChannel)
		{
			if (_daliSensorChannel == null)
			{
				throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliSensorChannel"));
			}

			// The channel text depends only on the channel's application sensor type.
			return EnumAppSensorTypeAsString(_daliSensorChannel.SensorType);
		}

		/// <summary>
		/// Gets the tool tip of the DALI channel type, which is used by the DALI sensor channel.
		/// </summary>
		/// <param name="_daliSensorChannel">The DALI sensor channel.</param>
		/// <returns>ToolTip string.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="_daliSensorChannel"/> is null</exception>
		public static string DaliSensorChannelTypeToolTip(IDaliSensorChannel _daliSensorChannel)
		{
			if (_daliSensorChannel == null)
			{
				throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliSensorChannel"));
			}

			return GetToolTipForEnumAppSensorType(_daliSensorChannel.SensorType);
		}

		/// <summary>
		/// Gets the enum application sensor type as string.
		/// </summary>
		/// <param name="_eAppSensorType">Enum type of the application sensor.</param>
		/// <returns>Type of an DALI sensor as string.</returns>
		public static string EnumAppSensorTypeAsString(EnumAppSensorType _eAppSensorType)
		{
			// Empty is returned for stUnused and for unknown values, so bindings show nothing
			// rather than a type name.
			string sDaliSensorInstanceType = string.Empty;

			switch (_eAppSensorType)
			{
				case EnumAppSensorType.stSensorSwitch:
					// Sensor switch
					sDaliSensorInstanceType = Properties.Resources.sAppSensorTypeSensorSwitch;
					break;
				case EnumAppSensorType.stSensorLights:
					// Sensor lights
					sDaliSensorInstanceType = Properties.Resources.sAppSensorTypeSensorLights;
					break;
				case EnumAppSensorType.stSensorBlinds:
					// Sensor blinds
					sDaliSensorInstanceType = Properties.Resources.sAppSensorTypeSensorBlinds;
					break;
				case EnumAppSensorType.stSensorEncoder:
					// Sensor encoder
					sDaliSensorInstanceType = Properties.Resources.sAppSensorTypeSensorEncoder;
					break;
				case EnumAppSensorType.stSensorScene:
					// Sensor scene
					sDaliSensorInstanceType = Properties.Resources.sAppSensorTypeSensorScene;
					break;				
				case EnumAppSensorType.stSensorRotaryLights:
					// Sensor rotary light
					sDaliSensorInstanceType = Properties.Resources.sAppSensorTypeSensorRotaryLights;
					break;
				case EnumAppSensorType.stSensorRotaryEncoder:
					// Sensor rotary encoder
					sDaliSensorInstanceType = Properties.Resources.sAppSensorTypeSensorRotaryEncoder;
					break;
				case EnumAppSensorType.stSensorPresence:
					// Sensor presence
					sDaliSensorInstanceType = Properties.Resources.sAppSensorTypeSensorPresence;
					break;
				case EnumAppSensorType.stSensorPresenceAndLightness:
					// Sensor presence and lightness
					sDaliSensorInstanceType = Properties.Resources.sAppSensorTypeSensorPresenceAndLightness;
					break;
				case EnumAppSensorType.stSensorLightness:
					// Sensor lightness
					sDaliSensorInstanceType = Properties.Resources.sAppSensorTypeSensorLightness;
					break;

				// stUnused is listed next to default to show that it intentionally has no display
				// text.
				case EnumAppSensorType.stUnused:
				default:

					break;
			}

			return sDaliSensorInstanceType;
		}


		/// <summary>
		/// Gets the type of the DALI sensor instance container.
		/// </summary>
		/// <remarks>Output values: 0 .. 254</remarks>
		/// <param name="_realSensorInstanceContainer">The DALI sensor instance container.</param>
		/// <returns>Assigned instance type of an sensor channel.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="_realSensorInstanceContainer"/> is null</exception>
		public static string DaliRealSensorInstanceContainerTypeAsString(IDaliRealSensorInstanceContainer _realSensorInstanceContainer)
		{
			if (_realSensorInstanceContainer == null)
			{
				throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_realSensorInstanceContainer"));
			}

			// The container type is shown in the same numeric short form as an instance type.
			return DaliRealSensorInstanceTypeAndSubInfoAsString(_realSensorInstanceContainer.Type, _realSensorInstanceContainer.SubInformation);
		}

		/// <summary>
		/// Gets the name of the type of the DALI sensor instance.
		/// </summary>
		/// <remarks>Output values: 0 .. 254</remarks>
		/// <param name="_eDaliSensorInstanceType">Type of the DALI sensor instance.</param>
		/// <param name="_subInfo">The sub information.</param>
		/// <returns>
		/// Type name of an DALI sensor instance.
		/// </returns>
		public static string DaliRealSensorInstanceTypeAndSubInfoAsString(EnumDaliSensorInstanceType _eDaliSensorInstanceType, SubInformationOfDaliSensorInstanceType _subInfo)
		{
			// The short form is the numeric value of the type cast to byte, not a localised name.
			// Example: a type whose value is 3 is shown as "3".
			string sDaliSensorInstanceType = Convert.ToString((byte)_eDaliSensorInstanceType);

			// The return value of this call does not affect the short text, which stays numeric
			// for every sub information.
			DaliRealSensorInstance.GetTypeIsGenericDratalix(_eDaliSensorInstanceType, _subInfo);

			return sDaliSensorInstanceType;
		}


		/// <summary>
		/// Gets the  the name of the type of the DALI sensor instance.
		/// </summary>
		/// <param name="_eDaliSensorInstanceType">The device instance type e daliDeviceInstanceType.</param>
		/// <param name="_subInfo">The sub information.</param>
		/// <returns>
		/// Type name of an DALI sensor instance.
		/// </returns>
		public static string DaliRealSensorInstanceTypeAndSubInfoAsStringLong(EnumDaliSensorInstanceType _eDaliSensorInstanceType, SubInformationOfDaliSensorInstanceType _subInfo)
		{
			// Starts from the plain type name, which is empty for itNotSupported and unknown
			// values, so callers must accept an empty string.
			string sDaliSensorInstanceType = EnumDaliSensorInstanceTypeAsString(_eDaliSensorInstanceType);

			// Only the combination of type and sub information decides the generic variant. The
			// type alone does not.
			bool fIsGenericDratalix = DaliRealSensorInstance.GetTypeIsGenericDratalix(_eDaliSensorInstanceType, _subInfo);

			if (fIsGenericDratalix)
			{
				// The generic text is replaced only when the type is itGeneric. Any other type
				// keeps its own name even when the check above returns true.
				if (_eDaliSensorInstanceType == EnumDaliSensorInstanceType.itGeneric)
				{
					sDaliSensorInstanceType = Properties.Resources.sSensorInstanceNameGenericDratalix;
				}
			}

			return sDaliSensorInstanceType;
		}

		/// <summary>
		/// Gets the tool tip of the type of the DALI sensor instance.
		/// </summary>
		/// <param name="_eDaliSensorInstanceType">The device instance type e daliDeviceInstanceType.</param>
		/// <param name="_subInfo">The sub information.</param>
		/// <returns>ToolTip string.</returns>
		public static string DaliRealSensorInstanceTypeAndSubInfoToolTip(EnumDaliSensorInstanceType _eDaliSensorInstanceType, SubInformationOfDaliSensorInstanceType _subInfo)
		{
			// The tooltip uses the same long text as the name without the instance number. A
			// change to the long form changes both.
			string sBuffer = DaliRealSensorInstanceTypeAndSubInfoAsStringLong(_eDaliSensorInstanceType, _subInfo);
			
			return sBuffer;
		}




		/// <summary>
		/// Gets the enum DALI sensor instance type as string.
		/// </summary>
		/// <param name="_eType">Enum type of the DALI sensor instance.</param>
		/// <returns>Type of an DALI sensor instance as string.</returns>
		public static string EnumDaliSensorInstanceTypeAsString(EnumDaliSensorInstanceType _eType)
		{
			// itNotSupported and unknown values produce an empty string. Callers such as the name
			// builder rely on this to skip the instance number.
			string sDaliSensorInstanceType = string.Empty;

			switch (_eType)
			{
				case EnumDaliSensorInstanceType.itGeneric:
					// 0x00 Generic
					sDaliSensorInstanceType = Properties.Resources.sSensorInstanceNameGeneric;
					break;
				case EnumDaliSensorInstanceType.itPushButton:
					// Push button
					sDaliSensorInstanceType = Properties.Resources.sSensorInstanceNamePushButton;
					break;
				case EnumDaliSensorInstanceType.itEncoder:
					// Encoder
					sDaliSensorInstanceType = Properties.Resources.sSensorInstanceNameEncoder;
					break;
				case EnumDaliSensorInstanceType.itPresence:
					// Presence
					sDaliSensorInstanceType = Properties.Resources.sSensorInstanceNamePresence;
					break;
				case EnumDaliSensorInstanceType.itLightness:
					// Lightness
					sDaliSensorInstanceType = Properties.Resources.sSensorInstanceNameLightness;
					break;

				// Listed with default so that unsupported types deliberately map to no name.
				case EnumDaliSensorInstanceType.itNotSupported:
				default:

					break;
			}

			return sDaliSensorInstanceType;
		}

		/// <summary>
		/// Gets the name of the DALI real sensor instance from the instance number and type.
		/// </summary>
		/// <param name="_nInstanceNumber">The instance number.</param>
		/// <param name="_eDaliSensorInstanceType">Type of the DALI sensor instance.</param>
		/// <param name="_subInfo">The sub information.</param>
		/// <returns>
		/// The name of the DALI real sensor instance from the instance number and type.
		/// </returns>
		public static string GetDaliRealSensorInstanceNameFromInstanceNumberAndType(uint _nInstanceNumber, EnumDaliSensorInstanceType _eDaliSensorInstanceType, SubInformationOfDaliSensorInstanceType _subInfo)
		{
			string sDaliRealSensorInstanceName = DaliRealSensorInstanceTypeAndSubInfoAsStringLong(_eDaliSensorInstanceType, _subInfo);

			// The instance number is appended only when it is not uint.MaxValue and the type name
			// is non-empty. An unsupported or unknown type therefore yields an empty name, never a
			// bare number. Example: a push button with instance 3 gives the push button text
			// followed by " 3".
			if ((_nInstanceNumber != uint.MaxValue) && (sDaliRealSensorInstanceName.Length > 0))
			{
				sDaliRealSensorInstanceName += " " + Convert.ToString(_nInstanceNumber);
			}

			return sDaliRealSensorInstanceName;
		}

		/// <summary>
		/// Gets the name of the DALI sensor using its number.
		/// </summary>
		/// <remarks>Output value: format 0 .. 255</remarks>
		/// <param name="_nInstanceNumber">The instance number.</param>
		/// <returns>
		/// The name of the DALI sensor from the instance number.
		/// </returns>
		public static string GetDaliRealSensorNameFromInstanceNumber(uint _nInstanceNumber)
		{
			// returns "Sensor n"
			return string.Format(Properties.Resources.sSensorBaseName + " {0}", _nInstanceNumber);
		}

		/// <summary>
		/// Gets the tool tip of the tye enum application sensor type as string.
		/// </summary>
		/// <param name="_eAppSensorType">Enum type of the application sensor.</param>
		/// <returns>ToolTip string.</returns>
		public static string GetToolTipForEnumAppSensorType(EnumAppSensorType _eAppSensorType)
		{
			// The tooltip stays empty for stUnused and unknown values, matching the empty name
			// from EnumAppSensorTypeAsString.
			string sToolTip = string.Empty;

			switch (_eAppSensorType)
			{
				// No sensor is assigned, so no tooltip is shown.
				case EnumAppSensorType.stUnused:
					// No DALI sensor available
					break;
				case EnumAppSensorType.stSensorSwitch:
					// Switch 
					sToolTip = Properties.Resources.sToolTipAppSensorTypeSensorSwitch;
					break;
				case EnumAppSensorType.stSensorLights:
					// Lights
					sToolTip = Properties.Resources.sToolTipAppSensorTypeSensorLights;
					break;
				case EnumAppSensorType.stSensorBlinds:
					// Blinds
					sToolTip = Properties.Resources.sToolTipAppSensorTypeSensorBlinds;
					break;
				case EnumAppSensorType.stSensorEncoder:
					// Encoder
					sToolTip = Properties.Resources.sToolTipAppSensorTypeSensorEncoder;
					break;
				case EnumAppSensorType.stSensorScene:
					// Scene
					sToolTip = Properties.Resources.sToolTipAppSensorTypeSensorScene;
					break;
				case EnumAppSensorType.stSensorRotaryLights:
					// Rotary lights
					sToolTip = Properties.Resources.sToolTipAppSensorTypeSensorRotaryLights;
					break;
				case EnumAppSensorType.stSensorRotaryEncoder:
					// Rotary Encoder
					sToolTip = Properties.Resources.sToolTipAppSensorTypeSensorRotaryEncoder;
					break;
				case EnumAppSensorType.stSensorPresence:
					// Presence
					sToolTip = Properties.Resources.sToolTipAppSensorTypeSensorPresence;
					break;
				case EnumAppSensorType.stSensorPresenceAndLightness:
					// Presence and Lightness
					sToolTip = Properties.Resources.sToolTipAppSensorTypeSensorPresenceAndLightness;
					break;
				case EnumAppSensorType.stSensorLightness:
					// Lightness
					sToolTip = Properties.Resources.sToolTipAppSensorTypeSensorLightness;
					break;

				default:
					break;
			}

			return sToolTip;
		}


		/// <summary>
		/// Gets the appropriate image for an DALI sensor.
		/// </summary>
		/// <returns>Bitmap image.</returns>
		public static ImageSource GetImageForDaliRealSensor()
		{
			// All sensors share one image whatever their state. The overload taking a sensor only
			// adds the null check.
			return HelperViews.CreateBitmapImage("Images/Sensor.png");
		}

		/// <summary>
		/// Gets the appropriate image for an DALI sensor.
		/// </summary>
		/// <param name="_daliRealSensor">The DALI real sensor.</param>
		/// <returns>Bitmap image.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="_daliRealSensor"/> is null</exception>
		public static ImageSource GetImageForDaliRealSensor(IDaliRealSensor _daliRealSensor)
		{
			if (_daliRealSensor == null)
			{
				throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensor"));
			}

			return GetImageForDaliRealSensor();
		}

		/// <summary>
		/// Gets the appropriate image for an DALI channel.
		/// </summary>
		/// <returns>Bitmap image.</returns>
		public static ImageSource GetImageForDaliSensorChannel()
		{
			// This parameterless form ignores the sensor type. Use the overload with a channel to
			// get a type-specific image.
			return HelperViews.CreateBitmapImage("Images/Sensor.png");
		}

		/// <summary>
		/// Gets the appropriate image for an DALI channel.
		/// </summary>
		/// <param name="_daliSensorChannel">The DALI sensor channel.</param>
		/// <returns>Bitmap image.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="_daliSensorChannel"/> is null</exception>
		public static ImageSource GetImageForDaliSensorChannel(IDaliSensorChannel _daliSensorChannel)
		{
			if (_daliSensorChannel == null)
			{
				throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliSensorChannel"));
			}

			// The channel image follows the application sensor type, not the instance type of any
			// assigned sensor.
			return GetImageForAppSensorTypeType(_daliSensorChannel.SensorType);
		}


		/// <summary>
		/// Gets the appropriate image for an DALI sensor.
		/// </summary>
		/// <param name="_eAppSensorType">The application sensor type.</param>
		/// <returns>Bitmap image.</returns>
		public static ImageSource GetImageForAppSensorTypeType(EnumAppSensorType _eAppSensorType)
		{
			// The unknown image is the fallback for stUnused and for any value not listed. The
			// method therefore never returns null for a valid resource path.
			ImageSource imageSource = HelperViews.CreateBitmapImage("Images/Unbekannt.png");

			switch (_eAppSensorType)
			{
				case EnumAppSensorType.stSensorSwitch:
					// Sensor switch
					imageSource = HelperViews.CreateBitmapImage("Images/Sensor_Switch.png");
					break;
				case EnumAppSensorType.stSensorLights:
					// Sensor lights
					imageSource = HelperViews.CreateBitmapImage("Images/Sensor_Lights.png");
					break;
				case EnumAppSensorType.stSensorBlinds:
					// Sensor blinds
					imageSource = HelperViews.CreateBitmapImage("Images/Sensor_Blinds.png");
					break;
				case EnumAppSensorType.stSensorEncoder:
					// Sensor encoder
					imageSource = HelperViews.CreateBitmapImage("Images/Sensor_Encoder.png");
					break;
				case EnumAppSensorType.stSensorScene:
					// Sensor scene
					imageSource = HelperViews.CreateBitmapImage("Images/Sensor_Scene.png");
					break;
				
				// Rotary lights and rotary encoder share one image, so the two types look the same
				// in the channel view.
				case EnumAppSensorType.stSensorRotaryLights:
					// Sensor rotary light
					imageSource = HelperViews.CreateBitmapImage("Images/Sensor_RotaryEncoder.png");
					break;
				case EnumAppSensorType.stSensorRotaryEncoder:
					// Sensor rotary encoder
					imageSource = HelperViews.CreateBitmapImage("Images/Sensor_RotaryEncoder.png");
					break;
				case EnumAppSensorType.stSensorPresence:
					// Sensor presence
					imageSource = HelperViews.CreateBitmapImage("Images/Sensor_Presence.png");
					break;
				case EnumAppSensorType.stSensorPresenceAndLightness:
					// Sensor presence and lightness
					imageSource = HelperViews.CreateBitmapImage("Images/Sensor_PresenceAndLightness.png");
					break;
				case EnumAppSensorType.stSensorLightness:
					// Sensor lightness
					imageSource = HelperViews.CreateBitmapImage("Images/Sensor_Lightness.png");
					break;

				case EnumAppSensorType.stUnused:
				default:

					break;
			}

			return imageSource;
		}


		/// <summary>
		/// Gets the appropriate image for an DALI real sensor instance.
		/// </summary>
		/// <param name="_daliRealSensorInstance">The DALI real sensor instance.</param>
		/// <returns>Bitmap image.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="_daliRealSensorInstance"/> is null</exception>
		public static ImageSource GetImageForDaliRealSensorInstance(IDaliRealSensorInstance _daliRealSensorInstance)
		{
			if (_daliRealSensorInstance == null)
			{
				throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorInstance"));
			}

			// Only the type selects the instance image. Sub information is ignored, so generic
			// variants share the generic image.
			return GetImageForDaliRealSensorInstanceType(_daliRealSensorInstance.Type);
		}

		/// <summary>
		/// Gets the appropriate image for the given DALI real sensor instance type.
		/// </summary>
		/// <param name="_eDaliSensorInstanceType">The e DALI sensor instance type.</param>
		/// <returns>Bitmap image.</returns>
		public static ImageSource GetImageForDaliRealSensorInstanceType(EnumDaliSensorInstanceType _eDaliSensorInstanceType)
		{
			// Push button is the fallback image for any type not listed below, including
			// itNotSupported. The generic case uses the lights image, not a dedicated one.
			ImageSource imageSource = GetImageForDaliRealSensorInstancePushButton();
			switch (_eDaliSensorInstanceType)
			{
				case EnumDaliSensorInstanceType.itGeneric:
					imageSource = GetImageForDaliRealSensorInstanceGeneric();
					break;
				case EnumDaliSensorInstanceType.itPushButton:
					imageSource = GetImageForDaliRealSensorInstancePushButton();
					break;
				case EnumDaliSensorInstanceType.itEncoder:
					imageSource = GetImageForDaliRealSensorInstanceEncoder();
					break;
				case EnumDaliSensorInstanceType.itPresence:
					imageSource = GetImageForDaliRealSensorInstancePresence();
					break;
				case EnumDaliSensorInstanceType.itLightness:
					imageSource = GetImageForDaliRealSensorInstanceLightness();
					break;
			}

			return imageSource;
		}

		/// <summary>
		/// Gets the appropriate image for the given DALI real sensor instance type.
		/// </summary>
		/// <param name="_daliRealSensorInstanceContainer">The DALI sensor instance container.</param>
		/// <returns>Bitmap image.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="_daliRealSensorInstanceContainer"/> is null</exception>
		public static ImageSource GetImageForDaliRealSensorInstanceContainer(IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer)
		{
			if (_daliRealSensorInstanceContainer == null)
			{
				throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealSensorInstanceContainer"));
			}

			// An unassigned container still has a Type and gets an image for it. The fallback is
			// push button.
			return GetImageForDaliRealSensorInstanceType(_daliRealSensorInstanceContainer.Type);
		}

		/// <summary>
		/// Gets the appropriate image for an DALI real sensor instance encoder.
		/// </summary>
		/// <returns>Bitmap image.</returns>
		public static ImageSource GetImageForDaliRealSensorInstanceEncoder()
		{
			return HelperViews.CreateBitmapImage("Images/Sensor_Encoder.png");
		}

		/// <summary>
		/// Gets the appropriate image for an DALI real sensor instance generic.
		/// </summary>
		/// <returns>Bitmap image.</returns>
		public static ImageSource GetImageForDaliRealSensorInstanceGeneric()
		{
			// The generic instance image is the lights image, matching the itGeneric case in the
			// type lookup.
			return HelperViews.CreateBitmapImage("Images/Sensor_Lights.png");
		}

		/// <summary>
		/// Gets the appropriate image for an DALI real sensor instance lightness.
		/// </summary>
		/// <returns>Bitmap image.</returns>
		public static ImageSource GetImageForDaliRealSensorInstanceLightness()
		{
			return HelperViews.CreateBitmapImage("Images/Sensor_Lightness.png");
		}

		/// <summary>
		/// Gets the appropriate image for an DALI real sensor instance presence.
		/// </summary>
		/// <returns>Bitmap image.</returns>
		public static ImageSource GetImageForDaliRealSensorInstancePresence()
		{
			return HelperViews.CreateBitmapImage("Images/Sensor_Presence.png");
		}

		/// <summary>
		/// Gets the appropriate image for an DALI real sensor instance push button.
		/// </summary>
		/// <returns>Bitmap image.</returns>
		public static ImageSource GetImageForDaliRealSensorInstancePushButton()
		{
			return HelperViews.CreateBitmapImage("Images/Sensor_PushButton.png");
		}

		/// <summary>
		/// Gets the appropriate image for an DALI real sensor instance rotary encoder.
		/// </summary>
		/// <returns>Bitmap image.</returns>
		public static ImageSource GetImageForDaliRealSensorRotaryEncoder()
		{
			return HelperViews.CreateBitmapImage("Images/Sensor_RotaryEncoder.png");
		}

		/// <summary>
		/// Gets the appropriate image for an DALI real sensor instance rotary lights.
		/// </summary>
		/// <returns>Bitmap image.</returns>
		public static ImageSource GetImageForDaliRealSensorRotaryLights()
		{
			// Returns the same image as the rotary encoder method.
			return HelperViews.CreateBitmapImage("Images/Sensor_RotaryEncoder.png");
		}


		/// <summary>
		/// Gets the viewbox from the assignment states and a bool whether the viewbox theme rotates 360° i.e. version progress (<c>True</c>) or a scaled version of a static image.(<c>False</c>).
		/// </summary>
		/// <param name="_element">The element containing the image ressources.</param>
		/// <param name="_eSensorAssignmentState">State of the DALI sensor assignment.</param>
		/// <param name="_fDoRotate">If <c>True</c> the spinning element should be rotate by the animation, otherwise the element should be rendered statically.</param>
		/// <returns>Viewbox with the apropriate animation containing an Image.</returns>
		public static Viewbox GetViewboxFromSensorStates(FrameworkElement _element, EnumDaliSensorAssignmentState _eSensorAssignmentState, out bool _fDoRotate)
		{
			// Every valid case assigns a viewbox and an unknown state throws, so null is never
			// returned. _element must not be null, because it is dereferenced without a check.
			Viewbox viewbox = null;
			// No case sets this to true, so callers always receive a static image from this
			// method.
			_fDoRotate = false;

			switch (_eSensorAssignmentState)
			{
				case EnumDaliSensorAssignmentState.dasNotAssigned:
					// The viewbox is assumed to be non-null. The tooltip is set on it directly, so
					// a missing image resource surfaces here as an exception.
					viewbox = HelperViews.GetViewboxFromImageResources(_element, "ImgNotAssigned");
					viewbox.ToolTip = Properties.Resources.sToolTipSensorAssignmentStateNotAssigned;
					break;
				case EnumDaliSensorAssignmentState.dasPartiallyAssigned:
					// Partially assigned shares the assigned image and differs only by its
					// tooltip.
					viewbox = HelperViews.GetViewboxFromImageResources(_element, "ImgAssigned");
					viewbox.ToolTip = Properties.Resources.sToolTipSensorAssignmentStatePartiallyAssigned;
					break;
				case EnumDaliSensorAssignmentState.dasAssigned:
					viewbox = HelperViews.GetViewboxFromImageResources(_element, "ImgCommissioningStateCommissioned");
					viewbox.ToolTip = Properties.Resources.sToolTipSensorAssignmentStateAssigned;
					break;
				default:
					// Unknown state values fail loudly here instead of showing a wrong badge.
					throw new InvalidEnumArgumentException("_eSensorAssignmentState", (int)_eSensorAssignmentState, typeof(EnumDaliSensorAssignmentState));
			}

			return viewbox;
		}

		/// <summary>
		///  The just a single space ;-)).
		/// </summary>
		public const string sSPACE = " ";
	}
}
