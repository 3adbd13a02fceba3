/*
 * Drives the LAN port and node settings screens through the example host. Each test writes a
 * settings file, opens a screen group on it, sets controls directly, accepts, and then checks the
 * saved keys and the one-line summary. Reopening the same path shows that the saved values come
 * back into the controls.
 */
using System.IO;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using KEY_KETH.Example;
using Xunit;

namespace KEY_KETH.Tests
{
	public class NodeScreenTests
	{
		[Fact]
		public void PortScreenShowsSavesAndSummarisesTheLanSettings()
		{
			// The settings lines are section,key=value pairs: portauto=1 should show as a checked
			// auto-allocate box, and the other lines fill the numeric fields.
			Host host = Screens.Open("guiportlan", "[lan],portauto=1", "[lan],myport=5000", "[lan],timeout=3", "[lan],retry=2", "[lan],txwait=10");
			Assert.True(((CheckBox)host.Control.ControlGet("chAutoAlloc")).Checked);
			NumericUpDown port = (NumericUpDown)host.Control.ControlGet("udMyPort");
			Assert.Equal(5000, port.Value);
			// The port field's lower bound is 1024, so a lower local port cannot be entered.
			Assert.Equal(1024, port.Minimum);
			port.Value = 6000;
			((NumericUpDown)host.Control.ControlGet("udRetry")).Value = 5;
			// Accept writes the control values back as strings, and the summary is built from
			// those saved values, not the opening ones.
			Assert.True(host.Accept());
			Assert.Equal("6000", host.Settings["[lan],myport"]);
			Assert.Equal("5", host.Settings["[lan],retry"]);
			Assert.Equal("Auto=ON,Local port=6000,Timeout=3s,Retry=5,Send wait=10ms", host.Summary());
		}

		[Fact]
		public void NodeScreenSavesTheChannelSettingsAndShowsThemAgain()
		{
			// Settings is used instead of Screens.Open so that the same path can be reopened later
			// in this test.
			string path = Screens.Settings("SelectedPlatform=0", "[node],model=0000", "[node],ipaddress=127.0.0.1", "[node],portno=8501", "[node],rmwmode=0");
			Host host = Host.Open(path, "guimachinelan");
			Screens.Field<ComboBox>(host.Control, "cbSeries").SelectedIndex = 3;
			Screens.Field<RadioButton>(host.Control, "rdRMWON").Checked = true;
			Screens.Field<IPControl>(host.Control, "ipControl").Text = "10.0.0.5";
			Screens.Field<NumericUpDown>(host.Control, "udDestPortNo").Value = 8502;
			Assert.True(host.Accept());

			string empty = ",--,--------,----";
			Assert.Equal("0067", host.Settings["[node],model"]);
			Assert.Equal("1", host.Settings["[node],rmwmode"]);
			Assert.Equal("0", host.Settings["[node],ListReg"]);
			Assert.Equal("001", host.Settings["[node],CustomCnt"]);
			Assert.Equal("0000,0A000005,2136" + string.Concat(System.Linq.Enumerable.Repeat(empty, 15)), host.Settings["[node],C0"]);
			Assert.Equal("--,--------,----" + string.Concat(System.Linq.Enumerable.Repeat(empty, 15)), host.Settings["[node],C3"]);

			Host again = Host.Open(path, "guimachinelan");
			Assert.Equal(3, Screens.Field<ComboBox>(again.Control, "cbSeries").SelectedIndex);
			Assert.True(Screens.Field<RadioButton>(again.Control, "rdRMWON").Checked);
			Assert.Equal("10.0.0.5", Screens.Field<IPControl>(again.Control, "ipControl").Text);
			Assert.Equal(8502, Screens.Field<NumericUpDown>(again.Control, "udDestPortNo").Value);
			Assert.Equal("Series=KV-X300/500,IP address=10.0.0.5,Port No.=8502,RMW mode=ON", again.Summary());
		}

		[Fact]
		public void DefaultPutsBackTheStartValuesOnlyWhenConfirmed()
		{
			Host host = Screens.Open("guimachinelan", "SelectedPlatform=0", "[node],model=0001", "[node],ipaddress=127.0.0.1", "[node],portno=8501", "[node],rmwmode=0");
			NumericUpDown port = Screens.Field<NumericUpDown>(host.Control, "udDestPortNo");
			port.Value = 9000;
			// The port is changed and exchanged before Default is pressed, so the test can see
			// whether Default puts 8501 back.
			host.Control.DoDataExchange(true);
			Button button = Screens.Field<Button>(host.Control, "bnDefault");

			// The confirmation is cancelled here, and exactly one dialog is expected; the port
			// keeps 9000.
			var shown = Screens.Dialogs(button.PerformClick, form => form.DialogResult = DialogResult.Cancel);
			Assert.Single(shown);
			Assert.Equal(9000, port.Value);

			// Answering OK puts back the port from the opening settings and also writes it to the
			// stored setting.
			Screens.Ok(button.PerformClick);
			Assert.Equal(8501, port.Value);
			Assert.Equal("8501", host.Settings["[node],portno"]);
		}
	}
}
