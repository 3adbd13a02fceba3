/*
 * Reads optional tag-capacity settings from a KEY_KETH.xml file next to the driver assembly. The
 * constructor sets defaults (capacity config off, 0x00400000 maximum) and then overrides each
 * value only if the file exists, deserializes, and the value is in range. CapConfigAvailable and
 * MaxTagCapacity expose the results. Nested classes give the XML shape.
 */
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;

namespace BradeVel.Drivers.KEY_KETH
{
	/// <summary>
	/// KEY_KETH XML file
	/// </summary>
	public class XMLFile
	{
		#region Settings default values
		private const uint AVAILABLE_CAPCONFIG_DEFAULT	= 0x00;
		private const uint TAG_CAPMAX_DEFAULT			= 0x00400000;
		private const uint COM_CAPMAX_DEFAULT			= 0x00400000;
		#endregion

		private const uint TAG_CAPACITY_MIN				= 0x00400000;
		private const uint TAG_CAPACITY_MAX				= 0x01800000;

		private const uint ENABLE_USEPN_DEFAULT			= 0x00;

		private const string XML_FILE_NAME = "KEY_KETH.xml";

		private uint m_AvailableCapacityConfig		= 0;
		private uint m_TagCapacityMaximum			= 0;
		private uint m_CommonCapacityMaximum		= 0;
		private uint m_EnableUseProgramName;

		/// <summary>
		/// Constructor
		/// </summary>
		public XMLFile()
		{
			// Initialize values to default
			m_AvailableCapacityConfig	= AVAILABLE_CAPCONFIG_DEFAULT;
			// The default maximum, 0x00400000 (4194304), is the same as TAG_CAPACITY_MIN.
			m_TagCapacityMaximum		= TAG_CAPMAX_DEFAULT;

			// Get values from XML
			GetTAGSettings();
		}
		private void GetTAGSettings()
		{
			Assembly myAssembly = System.Reflection.Assembly.GetAssembly(this.GetType());
			string xmlPath = string.Format("{0}{1}", Path.GetDirectoryName(myAssembly.Location), Path.DirectorySeparatorChar);
			xmlPath += XML_FILE_NAME;
			// ファイルがあるかチェックする
			if( false == File.Exists(xmlPath) ) return;
			
			// XMLファイルデシリテーション
			XmlSerializer serializer	= new XmlSerializer(typeof(CTAGSettings));
			XmlReaderSettings readerSettings = new XmlReaderSettings();
			// DTDs are refused and no external resolver is used; a file containing a DTD fails to
			// deserialize and leaves the defaults.
			readerSettings.DtdProcessing = DtdProcessing.Prohibit;
			readerSettings.XmlResolver = null;
			FileStream InputStream;
			InputStream = new FileStream(xmlPath, FileMode.Open, FileAccess.Read);
			CTAGSettings settings;
			try
			{
				using (XmlReader reader = XmlReader.Create(InputStream, readerSettings))
				{
					settings = (CTAGSettings)serializer.Deserialize(reader);
				}
			}
			catch
			{
				// Any read or deserialization error closes the stream and keeps the defaults.
				InputStream.Close();
				return;
			}

			InputStream.Close();

			// 容量拡張の存在を確認
			if (settings.TAGCapacitySettings.AvailableCapacityConfig >= 0 &&
				settings.TAGCapacitySettings.AvailableCapacityConfig <= 1)
			{
				m_AvailableCapacityConfig = settings.TAGCapacitySettings.AvailableCapacityConfig;
			}

			// Upper bound is 0x01800000 (25165824) when IsSTET6000Series is true, otherwise
			// 0x00C00000 (12582912); out-of-range values keep the default.
			uint max = 0;
			if (DriverProperty.IsSTET6000Series)
			{
				max = TAG_CAPACITY_MAX;
			}
			else
			{
				max = 0x00C00000;
			}

			// 最大容量を取得
			if (settings.TAGCapacitySettings.TagCapacityMaximum >= TAG_CAPACITY_MIN &&
				settings.TAGCapacitySettings.TagCapacityMaximum <= max)
			{
				m_TagCapacityMaximum = settings.TAGCapacitySettings.TagCapacityMaximum;
			}
		}

		/// <summary>
		/// Returns availability of capacity setting
		/// Config information from XML file
		/// </summary>
		public uint CapConfigAvailable
		{
			get { return this.m_AvailableCapacityConfig; }
		}
		#region Max capacity
		/// <summary>
		/// Tag data area
		/// </summary>
		public uint MaxTagCapacity
		{
			get
			{
				return this.m_TagCapacityMaximum;
			}
		}
		#endregion

		#region XMLシリアライザ対応クラス
		/// <summary>
		/// Root class
		/// </summary>
		[XmlRoot("TAGSettings")]
		public class CTAGSettings
		{
			[XmlElement("TAGCapacitySettings")]
			public CTAGCapacitySettings		TAGCapacitySettings = new CTAGCapacitySettings();
		}
		public class CTAGCapacitySettings
		{
			[XmlElement("Available")]
			public uint					AvailableCapacityConfig;
			[XmlElement("TagCapacityMaximum")]
			public uint					TagCapacityMaximum;
		}
		public class CUseProgramNameSettings
		{
		}
		#endregion
	}
}
