/*
 * Sets up the local LAN port screen for TCP only, working with controls that the base class owns
 * and finds by name. DoDataExchange moves auto-assign, local port, timeout, retry count and send
 * wait between those controls and "[lan]" keys, one helper per setting, in a fixed order.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

using BradeVel.BaseClasses.EditDriver;

namespace BradeVel.Drivers.KEY_KETH
{
	/// <summary>
	/// PortLANControl の概要の説明です。
	/// </summary>
	public class PortLANControl : BradeVel.BaseClasses.EditDriver.PortLANControl
	{
		private System.ComponentModel.IContainer components;

		public PortLANControl() : base()
		{
			// TCP Only
			TcpMode = BradeVel.BaseClasses.EditDriver.PortLANControl.enMode.TcpOnly;

			/// この呼び出しはデザイナで必要です。
			InitializeComponent();

			// 最低値、最大値の設定を行う
			NumericUpDown udMyPort = (NumericUpDown)ControlGet("udMyPort");
			// Keeps the local port in the same 1024–65535 range as the destination port on the
			// machine screen.
			udMyPort.Minimum = 1024;
			udMyPort.Maximum = 65535;
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PortLANControl));
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "PortLANControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
		}
		#endregion

		#region データ交換
		public override uint DoDataExchange(bool bSave)
		{
			// 自動
			CheckPortAuto(bSave);

			// ポート番号
			SetPortNo(bSave);

			// タイムアウト
			SetTimeoutValue(bSave);

			// リトライ回数
			SetRetryValue(bSave);

			// 送信待ち時間
			SetTxWaitValue(bSave);

			return 0;
		}

		private void CheckPortAuto(bool bSave)
		{
			// ControlGet returns base-class controls by name; the cast requires that the named
			// control has that type.
			CheckBox cbchPortAuto = (CheckBox)ControlGet("chAutoAlloc");
			string apiKey = string.Format("[lan],{0}", "portauto");
			DDX_Check(bSave, cbchPortAuto, apiKey);
		}

		private void SetPortNo(bool bSave)
		{
			NumericUpDown cbPortNo = (NumericUpDown)ControlGet("udMyPort");
			string apiKey = string.Format("[lan],{0}", "myport");
			DDX_Text(bSave, cbPortNo, apiKey);
		}

		private void SetTimeoutValue(bool bSave)
		{
			NumericUpDown cbTimeout = (NumericUpDown)ControlGet("udTimeout");
			string apiKey = string.Format("[lan],{0}", "timeout");
			DDX_Text(bSave, cbTimeout, apiKey);
		}

		private void SetRetryValue(bool bSave)
		{
			NumericUpDown cbRetry = (NumericUpDown)ControlGet("udRetry");
			string apiKey = string.Format("[lan],{0}", "retry");
			DDX_Text(bSave, cbRetry, apiKey);
		}

		private void SetTxWaitValue(bool bSave)
		{
			NumericUpDown cbTxWait = (NumericUpDown)ControlGet("udTxWait");
			string apiKey = string.Format("[lan],{0}", "txwait");
			DDX_Text(bSave, cbTxWait, apiKey);
		}
		#endregion
	}
}
