/*
 * Defines integer return codes and a tag-data class that passes the series-information object to
 * every tag file it creates.
 */
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BradeVel.Drivers.KEY_KETH.TagData
{
	/// <summary>
	/// RETURN_CODE の概要の説明です。
	/// </summary>
	public class RETURN_CODE
	{
		public const int SUCCESS				= 0;
		public const int CANCEL					= 1;
		public const int ERROR					= -1;
		public const int DLL_NOT_FOUND			= -2;
		public RETURN_CODE()
		{
		}
	}

	/// <summary>
	/// タグデータクラス
	/// </summary>
	public class KEY_KETH_DriverTagData : BradeVel.BaseClasses.EditDriver.TagData.DriverTagData
	{
		private ISeriesInformation m_iKEY_KETHSeries;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="MyPlcCode">プラグイン識別コード</param>
		/// <param name="UseUnicode">Unicodeを使用しているか</param>
		/// <param name="dp">ドライバプロパティ</param>
		/// <param name="iKEY_KETHSeries">機種シリーズ判定クラス</param>
		public KEY_KETH_DriverTagData(uint MyPlcCode, bool UseUnicode, DriverProperty dp, ISeriesInformation iKEY_KETHSeries)
			: base(MyPlcCode, UseUnicode, dp)
		{
			m_iKEY_KETHSeries = iKEY_KETHSeries;
		}

		#region タグファイル機能

		/// <summary>
		/// 新規タグファイルクラスを返します
		/// </summary>
		public override BradeVel.BaseClasses.EditDriver.TagData.TagFile NewTagFileHelper()
		{
			// Each new tag file gets the Unicode flag and the series object given to the
			// constructor.
			return new KEY_KETH_TagFile(this._UseUnicode, m_iKEY_KETHSeries);
		}
		#endregion
	}
}
