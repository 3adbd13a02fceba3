/*
 * Drives the device-address screen that Screens.Open builds from a group name and key=value
 * settings, and reads its device combo and address box by control name. The tests check how a
 * stored address splits into a device prefix and a number, and which devices the combo offers for
 * each model and group. They also check what Accept writes back to host.Settings, and that a
 * refused Accept shows one message and leaves the stored value as it was.
 */
using System.Linq;
using System.Windows.Forms;
using KEY_KETH.Example;
using Xunit;

namespace KEY_KETH.Tests
{
	public class DeviceScreenTests
	{
		/// <summary>
		/// Both helpers find the controls by name, so renaming either control breaks every test
		/// here.
		/// </summary>
		private static ComboBox Device(Host host) { return (ComboBox)host.Control.ControlGet("ComboDeviceType"); }
		private static TextBox Address(Host host) { return (TextBox)host.Control.ControlGet("EditAddress"); }

		[Fact]
		public void StoredAddressShowsAsPrefixAndNumberAndOkWritesItBack()
		{
			// With model 1 and R100 stored, the screen is expected to show the prefix R in the
			// combo and 100 in the box.
			Host host = Screens.Open("guibitdevice", "dev,model=1", "dev,address=R100");
			Assert.Equal("R", Device(host).Text);
			Assert.Equal("100", Address(host).Text);
			Device(host).Text = "DM";
			Address(host).Text = "20.3";
			Assert.True(host.Accept());
			// Accept joins the prefix and the text unchanged, so DM with 20.3 is stored as DM20.3.
			Assert.Equal("DM20.3", host.Settings["dev,address"]);

			Device(host).Text = "R";
			// 12x is not a valid number for R, so Accept must fail. The message quotes the joined
			// text R12x, and the DM20.3 saved before stays.
			Address(host).Text = "12x";
			var shown = Screens.Ok(() => Assert.False(host.Accept()));
			Assert.Equal(new[] { ": The address R12x cannot be set." }, shown);
			Assert.Equal("DM20.3", host.Settings["dev,address"]);
		}

		/// <summary>
		/// Each row gives the combo items in order for one group and model. The model 0 bit list
		/// starts with the dots entry and has no R or B.
		/// </summary>
		[Theory]
		[InlineData("guibitdevice", 1, "R B MR LR CR VB T C CTC DM EM FM ZF TM CM W VM")]
		[InlineData("guiworddevice", 2, "R B MR LR CR VB TS CS TC CC DM TM CM W VM Z CTH CTC")]
		[InlineData("guibitdevice", 0, "... MR LR CR T C CTC DM EM FM TM CM Z")]
		[InlineData("guiworddevice", 0x43, "R B MR LR CR TS CS TC CC DM EM FM ZF TM CM W Z")]
		[InlineData("guidsystemdevice", 1, "DM")]
		public void DeviceListFollowsModelAndGroup(string group, int model, string devices)
		{
			Host host = Screens.Open(group, "dev,model=" + model, "dev,address=DM0");
			Assert.Equal(devices, string.Join(" ", Device(host).Items.Cast<string>()));
		}

		[Fact]
		public void ANumberWithoutPrefixShowsUnderDotsOnTheFirstSeries()
		{
			// Model 0 offers no R, so R100 shows under the dots entry with 100, and Accept stores
			// only the bare number.
			Host host = Screens.Open("guibitdevice", "dev,model=0", "dev,address=R100");
			Assert.Equal("...", Device(host).Text);
			Assert.Equal("100", Address(host).Text);
			Assert.True(host.Accept());
			Assert.Equal("100", host.Settings["dev,address"]);
		}

		/// <summary>
		/// An unknown prefix, a prefix with no number, or a device missing from the group's list is
		/// replaced by a default device with 0. Here the default is R for the bit screen and DM for
		/// the word screen. The replacement is already in settings when the screen opens, before
		/// any Accept.
		/// </summary>
		[Theory]
		[InlineData("guibitdevice", "1", "XX5", "R", "0")]
		[InlineData("guibitdevice", "1", "DM", "R", "0")]
		[InlineData("guiworddevice", "1", "T5", "DM", "0")]
		public void AnAddressThatDoesNotFitIsReplacedByTheDefault(string group, string model, string address, string device, string number)
		{
			Host host = Screens.Open(group, "dev,model=" + model, "dev,address=" + address);
			Assert.Equal(device, Device(host).Text);
			Assert.Equal(number, Address(host).Text);
			Assert.Equal(device + number, host.Settings["dev,address"]);
		}
	}
}
