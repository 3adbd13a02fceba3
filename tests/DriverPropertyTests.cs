/*
 * Checks the driver's property object, reached through host.Property: the names it reports for
 * index 1, and which screen NewGUI builds for a group. The machine screen type depends on the
 * SelectedPlatform and supporttagimport settings. The port and device groups get their own
 * screens, and guiserial gets null.
 */
using BradeVel.BaseClasses.EditDriver;
using BradeVel.Drivers.KEY_KETH;
using BradeVel.Drivers.KEY_KETH.TagData.Control.VirtualMode;
using KEY_KETH.Example;
using Xunit;

namespace KEY_KETH.Tests
{
	public class DriverPropertyTests
	{
		[Fact]
		public void NamesComeFromTheDriversResources()
		{
			Host host = Screens.Open("guiportlan", "[lan],myport=1024");
			// The expected names are those the driver's resources give for index 1.
			Assert.Equal("KV Series Ethernet", host.Property.GetPropertyName(1));
			Assert.Equal("KEY", host.Property.GetPropertyMakerName(1));
		}

		/// <summary>
		/// Platform 0 gives the plain machine screens, and platforms 32 and 33 give the HGP ones.
		/// Tag import 1 picks the _TAG variant, so the four rows cover each mix.
		/// </summary>
		[Theory]
		[InlineData("0", "0", typeof(MachineLANControl))]
		[InlineData("0", "1", typeof(MachineLANControl_TAG))]
		[InlineData("32", "0", typeof(MachineLANControlHGP))]
		[InlineData("33", "1", typeof(MachineLANControlHGP_TAG))]
		public void NewGuiPicksTheMachineScreenByPlatformAndTagImport(string platform, string tagImport, System.Type screen)
		{
			// The node keys are given in both casings, so the screen opens with a complete node
			// whichever spelling it reads.
			Host host = Screens.Open("guimachinelan", "SelectedPlatform=" + platform, "supporttagimport=" + tagImport, "[node],model=0001", "[node],ipaddress=127.0.0.1", "[node],portno=8501", "[node],PortNo=08501", "[node],IPAddress=127.0.0.1", "[node],ListReg=0", "[node],CustomCnt=01", "[node],rmwmode=0");
			Assert.IsType(screen, host.Control);
			// The screen must also report the group it was opened for.
			Assert.Equal("guimachinelan", host.Control.Group);
		}

		[Fact]
		public void NewGuiGivesPortScreenDeviceScreenOrNothing()
		{
			Host host = Screens.Open("guiportlan", "dev,model=1", "dev,address=R100");
			Assert.IsType<BradeVel.Drivers.KEY_KETH.PortLANControl>(host.Control);
			// The bit and structure device groups share the DeviceControl type, while guiserial
			// yields no screen.
			Assert.IsType<BradeVel.Drivers.KEY_KETH.DeviceControl>(host.Property.NewGUI(1, "guibitdevice"));
			Assert.IsType<BradeVel.Drivers.KEY_KETH.DeviceControl>(host.Property.NewGUI(1, "guistructuredevice"));
			Assert.Null(host.Property.NewGUI(1, "guiserial"));
		}
	}
}
