// Stand-in for the host editor (not the host itself): opens one setting screen of the driver for
// a settings file (key=value lines) and a group, and writes the settings and the tag files back
// on OK, as the host does. The tag files are kept beside the settings file.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;

namespace KEY_KETH.Example
{
	public class Host
	{
		public const uint DriverID = 1;

		private string _path;
		private string _group;
		private List<string> _usingKeys = new List<string>();
		private AddressInformation[] _using;

		public BradeVel.Drivers.KEY_KETH.DriverProperty Property { get; private set; }
		public SettingsAPIs Settings { get; private set; }
		public DriverTagData TagData { get; private set; }
		public DriverControl Control { get; private set; }

		/// <summary>Loads the settings and tag files, creates the screen of the group and loads it; Control is null for a group without one.</summary>
		public static Host Open(string settingsPath, string group)
		{
			Host host = new Host { _path = settingsPath, _group = group };
			host.Property = new BradeVel.Drivers.KEY_KETH.DriverProperty();
			host.Settings = SettingsAPIs.Load(settingsPath);
			host.Property.SetDriverAPIs(DriverID, host.Settings);
			host.TagData = host.Property.NewDriverTagDataHelper();
			host.TagData.DriverAPIs = host.Settings;
			host.TagData.Folder = Path.GetDirectoryName(Path.GetFullPath(settingsPath));
			host.TagData.Load();
			host.Property.TagManager.SetTagData(host.Property.GetPlcCode(DriverID), host.TagData);

			host.Control = host.Property.NewGUI(DriverID, group) as DriverControl;
			if (host.Control == null)
			{
				return host;
			}
			if (group.EndsWith("device"))
			{
				host.Control.ControlInitialize(group, Convert.ToUInt16(host.Settings["dev,model"]), (string)host.Settings["dev,address"]);
			}
			if (host.Control.NeedObtainAddressName())
			{
				host.NotifyUsingAddresses();
			}
			host.Control.DoDataExchange(false);
			return host;
		}

		/// <summary>Hands the screen the addresses the settings use (keys usingaddress...).</summary>
		private void NotifyUsingAddresses()
		{
			List<AddressInformation> list = new List<AddressInformation>();
			ushort model;
			ushort.TryParse((string)Settings["[node],model"], out model);
			foreach (string key in Settings.Snapshot().Keys)
			{
				if (!key.StartsWith("usingaddress", StringComparison.OrdinalIgnoreCase)) continue;
				_usingKeys.Add(key);
				list.Add(new AddressInformation { Model = model, Name = (string)Settings[key] });
			}
			_using = list.ToArray();
			Control.NotifyUsingAddressName((string)Property.GetPropertyName(DriverID), _using);
		}

		/// <summary>What OK does: saves the screen, and only when that succeeds writes the settings and tag files.</summary>
		public bool Accept()
		{
			if (Control.DoDataExchange(true) != 0)
			{
				return false;
			}
			for (int i = 0; i < _usingKeys.Count; i++)
			{
				Settings[_usingKeys[i]] = _using[i].Name;
			}
			Settings.Save(_path);
			TagData.Save();
			return true;
		}

		public string Summary()
		{
			return (string)Property.GetPropertySummary(DriverID, _group == "guiportlan" ? "[lan,summary]" : "[node,summary]");
		}

		[STAThread]
		public static int Main(string[] args)
		{
			if (args.Length != 2)
			{
				Console.Error.WriteLine("usage: KEY_KETH.Example.exe <settings file> <group>");
				return 2;
			}
			Host host = Open(args[0], args[1]);
			Console.WriteLine(host.Property.GetPropertyName(DriverID));
			Console.WriteLine(host.Property.GetPropertyMakerName(DriverID));
			if (host.Control == null)
			{
				Console.Error.WriteLine("no screen for the group " + args[1]);
				return 1;
			}

			using (Form dialog = new Form { Text = args[1], StartPosition = FormStartPosition.CenterScreen })
			{
				Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
				Button ok = new Button { Text = "OK", Location = new Point(8, 6) };
				Button cancel = new Button { Text = "Cancel", Location = new Point(90, 6), DialogResult = DialogResult.Cancel };
				ok.Click += delegate { if (host.Accept()) dialog.DialogResult = DialogResult.OK; };
				buttons.Controls.Add(ok);
				buttons.Controls.Add(cancel);
				host.Control.Dock = DockStyle.Fill;
				dialog.ClientSize = new Size(host.Control.Width, host.Control.Height + buttons.Height);
				dialog.Controls.Add(host.Control);
				dialog.Controls.Add(buttons);
				dialog.CancelButton = cancel;
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					Console.WriteLine(host.Summary());
				}
			}
			return 0;
		}
	}
}
