/*
 * Exercises the tag-data side of the node screen. Tests create tag lists through the New button,
 * fill in tags through the edit dialog, and check what is listed, saved, reopened and refused. New
 * and EditTag answer each modal dialog from inside Screens.Dialogs, so every test that adds tags
 * calls EditTag inside the callback that New gives the tag list form. Later tests cover the series
 * rules, removal of unused tag files, the tag list's checks, filtering, the device address screen
 * and the capacity file beside the driver.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using BradeVel.Drivers.KEY_KETH;
using BradeVel.Drivers.KEY_KETH.TagData.Control.VirtualMode;
using KEY_KETH.Example;
using Xunit;

namespace KEY_KETH.Tests
{
	public class TagFileTests
	{
		/// <summary>
		/// Base settings for a node with tag import turned on, shared by most tests here; some
		/// tests append more lines after it.
		/// </summary>
		internal static readonly string[] Node = { "SelectedPlatform=0", "supporttagimport=1", "[node],model=0001", "[node],ipaddress=127.0.0.1", "[node],portno=8501", "[node],rmwmode=0" };

		internal static KEY_KETH_SelectTagControl Select(Host host)
		{
			// Reads the tag-data selection control out of the node screen's field of that name.
			return Screens.Field<KEY_KETH_SelectTagControl>(host.Control, "KEY_KETH_SelectTagControl");
		}

		/// <summary>Clicks New on the node screen and answers the tag list with what the action does there, then OK.</summary>
		internal static void New(Host host, System.Action<TagMainInfoForm> onList)
		{
			// Tag use is switched on each time before New is clicked.
			Select(host).UseTag = true;
			// The one dialog expected is the tag list form. onList runs while it is open and OK
			// then closes it, so all tag edits must happen inside onList.
			Screens.Dialogs(() => Screens.Field<Button>(Select(host), "_NewButton").PerformClick(), form =>
			{
				onList((TagMainInfoForm)form);
				form.DialogResult = DialogResult.OK;
			});
		}

		/// <summary>Adds or edits a tag through the list's edit form; returns the messages its OK showed.</summary>
		internal static List<string> EditTag(TagMainInfoControl list, TagInfo tag, string name, string type, string device, string address, string comment)
		{
			List<string> shown = new List<string>();
			// Passing null adds a tag, and passing an existing TagInfo edits it, as the "Add
			// variable" and "Edit variable" titles in the tests show.
			Screens.Dialogs(() => list.EditTag(tag), form =>
			{
				EditTagControl edit = ((EditTagForm)form).EditControl;
				Screens.Field<TextBox>(edit, "_TagNameTxt").Text = name;
				Screens.Field<ComboBox>(edit, "_DataTypeList").Text = type;
				Screens.Field<ComboBox>(edit, "_DevNameList").Text = device;
				Screens.Field<TextBox>(edit, "_AddressTxt").Text = address;
				Screens.Field<TextBox>(edit, "_CommentTxt").Text = comment;
				bool accepted = false;
				// Accept can itself show message boxes; they are answered with OK and collected.
				// The edit form then closes with OK only when Accept returned true, otherwise with
				// Cancel, so a refused tag is not added.
				shown.AddRange(Screens.Ok(() => accepted = ((EditTagForm)form).Accept()));
				form.DialogResult = accepted ? DialogResult.OK : DialogResult.Cancel;
			});
			return shown;
		}

		[Theory]
		[InlineData("0")]
		[InlineData("32")]
		public void NewTagDataIsListedSavedWithTheNodeAndSelectedAgain(string platform)
		{
			// Runs for platforms 0 and 32. The extra ListReg, IPAddress and PortNo keys are
			// spelled in a different letter case from the ones in Node.
			string path = Screens.Settings(Node.Concat(new[] { "SelectedPlatform=" + platform, "[node],ListReg=0", "[node],IPAddress=127.0.0.1", "[node],PortNo=8501" }).ToArray());
			Host host = Host.Open(path, "guimachinelan");
			Screens.Field<RadioButton>(host.Control, "rdRMWON").Checked = true;
			// The first New adds one tag and the second adds an empty list. They are named
			// VariableData01 and VariableData02 and are kept under the keys 0xC1 and 0x1C1.
			New(host, list => EditTag(list.MainInfoControl, null, "Speed", "INT", "DM", "100", "motor speed"));
			New(host, list => { });
			Assert.Equal(new[] { "VariableData01", "VariableData02" }, Screens.Field<ComboBox>(Select(host), "_SelectedTagDataList").Items.Cast<string>());
			Assert.Equal(new[] { 0xC1, 0x1C1 }, host.TagData.TagFiles.Keys.Cast<int>());
			Screens.Field<ComboBox>(Select(host), "_SelectedTagDataList").SelectedItem = "VariableData01";
			// Only the chosen list is saved: the model becomes 0193 and one tag file, named after
			// that model, is left in the folder.
			Assert.True(host.Accept());
			Assert.Equal("0193", host.Settings["[node],model"]);
			Assert.Equal(new[] { "00193.tag" }, Directory.GetFiles(Path.GetDirectoryName(path), "*.tag").Select(Path.GetFileName));

			// Reopening reads the file back: tag use is on, the chosen list is selected, and the
			// series index is 1. The tag keeps its name, type and comment, and its address reads
			// DM100, built from the device and the address.
			Host again = Host.Open(path, "guimachinelan");
			Assert.True(Select(again).UseTagData);
			Assert.Equal("VariableData01", Select(again).SelectTagName);
			Assert.Equal(1, Screens.Field<ComboBox>(again.Control, "cbSeries").SelectedIndex);
			TagFile file = Select(again).SelectedFile;
			TagInfo speed = (TagInfo)file.AllTags[0];
			Assert.Equal(new object[] { "Speed", "INT", "motor speed", "DM100" }, new object[] { speed.Name, speed.TypeName, speed.Comment, file.GetAddressText(speed) });
			Assert.Contains("Tag data=VariableData01", again.Summary());
		}

		[Theory]
		[InlineData("0", "label1")]
		[InlineData("32", "label2")]
		public void OnlySeriesOneAndThreeUseTagData(string platform, string label)
		{
			Host host = Screens.Open("guimachinelan", "SelectedPlatform=" + platform, "supporttagimport=1", "[node],model=0001", "[node],ListReg=0", "[node],IPAddress=127.0.0.1", "[node],PortNo=8501");
			// The screen is put on a shown form so that Visible reports the real state of the
			// labels.
			using (Form form = new Form())
			{
				form.Controls.Add(host.Control);
				form.Show();
				ComboBox series = Screens.Field<ComboBox>(host.Control, "cbSeries");
				Select(host).UseTag = true;
				// Series index 2 disables the selection and clears UseTag. Indices 1 and 3 enable
				// it, and the platform label (label1 or label2) is visible only for series 1.
				series.SelectedIndex = 2;
				Assert.False(Select(host).Enabled);
				Assert.False(Select(host).UseTag);
				series.SelectedIndex = 1;
				Assert.True(Select(host).Enabled);
				Assert.True(Screens.Field<Label>(host.Control, label).Visible);
				series.SelectedIndex = 3;
				Assert.True(Select(host).Enabled);
				Assert.False(Screens.Field<Label>(host.Control, label).Visible);
			}
		}

		[Fact]
		public void TagDataOfAnotherSeriesIsRefused()
		{
			Host host = Screens.Open("guimachinelan", Node);
			New(host, list => { });
			// The list is made under the opening series. After switching to index 3, UseTagData
			// stays on, but Accept refuses with a single message box.
			Screens.Field<ComboBox>(host.Control, "cbSeries").SelectedIndex = 3;
			Select(host).UseTag = true;
			Assert.True(Select(host).UseTagData);
			List<string> shown = Screens.Ok(() => Assert.False(host.Accept()));
			Assert.Equal(new[] { "Tag data: The tag data was made for another series. Choose tag data of the selected series." }, shown);
		}

		[Fact]
		public void UnusedTagDataIsRemovedAndTheAddressesInUseTakeTheChosenModel()
		{
			// The usingaddress lines hold tag addresses with round brackets; after Accept they are
			// stored with square brackets.
			string path = Screens.Settings(Node.Concat(new[] { "usingaddress1=Speed(3)", "usingaddress2=Motor(1).Speed" }).ToArray());
			Host host = Host.Open(path, "guimachinelan");
			New(host, list => { });
			New(host, list => { });
			// Two lists are made but only the second is chosen. After Accept only its key 0x181 is
			// left, and every address in use carries that model.
			Screens.Field<ComboBox>(Select(host), "_SelectedTagDataList").SelectedItem = "VariableData02";
			Assert.True(host.Accept());
			Assert.Equal(new[] { 0x181 }, host.TagData.TagFiles.Keys.Cast<int>());
			Assert.Equal("Speed[3]", host.Settings["usingaddress1"]);
			Assert.Equal("Motor[1].Speed", host.Settings["usingaddress2"]);
			Assert.All(Select(host).UsingTagInfo.GetAddressList(), address => Assert.Equal(0x181, address.Model));
		}

		[Fact]
		public void TagListKeepsDeviceItemsChecksTagsAndRenumbersOnDelete()
		{
			Host host = Screens.Open("guimachinelan", Node);
			New(host, form =>
			{
				TagMainInfoControl list = form.MainInfoControl;
				// Tags on the R, DM and EM devices are accepted without messages. A blank or
				// non-numeric address, a name starting with a digit, and a repeated name are each
				// refused with one message.
				Assert.Empty(EditTag(list, null, "Run", "BOOL", "R", "100", ""));
				Assert.Empty(EditTag(list, null, "Count", "DINT", "DM", "10", "c"));
				Assert.Empty(EditTag(list, null, "Level", "INT", "EM", "5", ""));
				Assert.Equal(new[] { "Add variable: Set the device and the address of the tag." }, EditTag(list, null, "Empty", "INT", "DM", "", ""));
				Assert.Equal(new[] { "Add variable: Set the device and the address of the tag." }, EditTag(list, null, "Wrong", "INT", "DM", "x1", ""));
				Assert.Equal(new[] { "Add variable: The tag name is not valid." }, EditTag(list, null, "1st", "INT", "DM", "1", ""));
				Assert.True(BradeVel.Drivers.KEY_KETH.TagData.KEY_KETH_TAG_Def.IsValidIECNames("Run", 255, BradeVel.Drivers.KEY_KETH.TagData.KEY_KETH_TAG_Def.TagNameTypes.NAME_TAG, false));
				// IsValidIECNames accepts Run, so this refusal comes from Run already being in the
				// list, not from the name itself.
				Assert.Equal(new[] { "Add variable: The tag cannot be added (3)." }, EditTag(list, null, "Run", "INT", "DM", "1", ""));

				TagFile file = list.TagFile;
				TagInfo count = (TagInfo)file.GetTagInfo("COUNT");
				// The stored address record for Count is 8 bytes, and the 10 in it matches the
				// address DM10.
				Assert.Equal(new byte[] { 0, 3, 0, 0, 10, 0, 0, 0 }, (byte[])file.GetAddressInfo(count));
				// Editing an existing tag opens "Edit variable" with its device and address filled
				// in; Cancel leaves the tag unchanged.
				Screens.Dialogs(() => list.EditTag(count), edit =>
				{
					EditTagControl control = ((EditTagForm)edit).EditControl;
					Assert.Equal("DM", Screens.Field<ComboBox>(control, "_DevNameList").Text);
					Assert.Equal("10", Screens.Field<TextBox>(control, "_AddressTxt").Text);
					Assert.Equal("Edit variable", edit.Text);
					edit.DialogResult = DialogResult.Cancel;
				});

				// Deleting Run leaves two address records and renumbers the rest: Count's Info1
				// becomes 0, and Level still reads EM5.
				list.DeleteTags(new System.Collections.ArrayList { file.GetTagInfo("RUN") });
				Assert.Equal(2, file.AddressInfo.Count);
				Assert.Equal(0u, count.Info1);
				Assert.Equal("EM5", file.GetAddressText((TagInfo)file.GetTagInfo("LEVEL")));

				// Each name with a slash, a dot, a question mark, or a leading or trailing space
				// is refused with exactly one message. A name with an inner space is accepted and
				// becomes the selected tag name.
				foreach (string name in new[] { "a/b", "a.b", " a", "a ", "a?b" })
				{
					form.TagFileName = name;
					Assert.Single(Screens.Ok(() => Assert.False(form.Accept())));
				}
				form.TagFileName = "Line 1";
				Assert.True(form.Accept());
			});
			Assert.Equal("Line 1", Select(host).SelectTagName);
		}

		[Fact]
		public void FilterNarrowsTheListByName()
		{
			Host host = Screens.Open("guimachinelan", Node);
			New(host, form =>
			{
				TagMainInfoControl list = form.MainInfoControl;
				EditTag(list, null, "MotorSpeed", "INT", "DM", "1", "");
				EditTag(list, null, "Level", "INT", "DM", "2", "");
				// ChooseFilter is called by reflection. The filter form shows the scope box
				// disabled, and filtering on "motor" keeps only MotorSpeed, so the match ignores
				// letter case.
				Screens.Dialogs(() => Screens.Call(list, "ChooseFilter"), filter =>
				{
					FilterOptionControl control = ((FilterOptionForm)filter).FilterControl;
					Assert.False(Screens.Field<CheckBox>(control, "_UseFilterScope").Enabled);
					control.FilterText = "motor";
					filter.DialogResult = DialogResult.OK;
				});
				ListView view = Screens.Field<ListView>(list, "_TagList");
				Assert.Equal(new[] { "MotorSpeed" }, view.Items.Cast<ListViewItem>().Select(item => item.Text));
			});
		}

		[Fact]
		public void TagAddressScreenListsTheTagsOfTheModelsTagFile()
		{
			string path = Screens.Settings(Node);
			Host host = Host.Open(path, "guimachinelan");
			New(host, form =>
			{
				EditTag(form.MainInfoControl, null, "Speed", "INT", "DM", "100", "");
				EditTag(form.MainInfoControl, null, "Level", "INT", "DM", "101", "");
			});
			Assert.True(host.Accept());
			// The appended dev lines give the device screen a model and a current address of
			// Level.
			File.AppendAllLines(path, new[] { "dev,model=129", "dev,address=Level" });

			Host device = Host.Open(path, "guiworddevice");
			ListBox tags = Screens.Field<ListBox>(device.Control, "_TagList");
			Assert.IsType<KEY_KETH_TagAddressControl>(device.Control);
			// The saved tags are listed in the order they were added, with Level selected from the
			// settings. Choosing Speed and accepting stores it, which a fresh open confirms.
			Assert.Equal(new[] { "Speed", "Level" }, tags.Items.Cast<string>());
			Assert.Equal("Level", tags.SelectedItem);
			tags.SelectedItem = "Speed";
			Assert.True(device.Accept());
			Assert.Equal("Speed", Host.Open(path, "guiworddevice").Settings["dev,address"]);
		}

		[Theory]
		[InlineData("0", "<TAGSettings><TAGCapacitySettings><Available>1</Available><TagCapacityMaximum>8388608</TagCapacityMaximum></TAGCapacitySettings></TAGSettings>", "1", 8388608u)]
		[InlineData("0", "<TAGSettings><TAGCapacitySettings><Available>1</Available><TagCapacityMaximum>12582913</TagCapacityMaximum></TAGCapacitySettings></TAGSettings>", "1", 4194304u)]
		[InlineData("65536", "<TAGSettings><TAGCapacitySettings><Available>1</Available><TagCapacityMaximum>25165824</TagCapacityMaximum></TAGCapacitySettings></TAGSettings>", "1", 25165824u)]
		[InlineData("0", "<TAGSettings><TAGCapacitySettings><Available>2</Available><TagCapacityMaximum>8388608</TagCapacityMaximum></TAGCapacitySettings></TAGSettings>", "0", 8388608u)]
		[InlineData("0", "<!DOCTYPE TAGSettings []><TAGSettings><TAGCapacitySettings><Available>1</Available><TagCapacityMaximum>8388608</TagCapacityMaximum></TAGCapacitySettings></TAGSettings>", "0", 4194304u)]
		[InlineData("0", "<TAGSettings><TAGCapacitySettings><Available>1", "0", 4194304u)]
		[InlineData("0", "<TAGSettings />", "0", 4194304u)]
		public void CapacityComesFromTheXmlFileBesideTheDriver(string platform, string xml, string available, uint maximum)
		{
			// KEY_KETH.xml is written next to the driver assembly before the node is opened, and
			// it is deleted afterwards even when an assert fails.
			string file = Path.Combine(Path.GetDirectoryName(typeof(BradeVel.Drivers.KEY_KETH.DriverProperty).Assembly.Location), "KEY_KETH.xml");
			File.WriteAllText(file, xml);
			try
			{
				Host host = Screens.Open("guimachinelan", Node.Concat(new[] { "SelectedPlatform=" + platform }).ToArray());
				// When the file is read as available, the limit is the expected maximum, otherwise
				// 0x00400000 (4194304). 8388608 is kept, while 12582913 gives 4194304 although
				// Available stays 1. Platform 65536 keeps 25165824. Available 2 saves 0 but keeps
				// 8388608 as the saved maximum. A DOCTYPE, a cut-off file or a missing element
				// gives 0 and 4194304.
				Assert.Equal(available == "1" ? maximum : 0x00400000u, host.Property.TagManager.MaxTagDataSize);
				Assert.True(host.Accept());
				// Accept writes both values to the node settings, under the key spelled
				// tagcnfigavailable.
				Assert.Equal(available, host.Settings["[node],tagcnfigavailable"]);
				Assert.Equal(maximum.ToString(), host.Settings["[node],tagcapacitymaximum"]);
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
