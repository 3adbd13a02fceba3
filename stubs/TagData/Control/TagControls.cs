// Stand-in for the host editor's driver base library (not the host itself): the tag list, tag
// edit, filter and import controls, in plain WinForms controls.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData.Form;

namespace BradeVel.BaseClasses.EditDriver.TagData.Control
{
	public class TagMainInfoControl : UserControl
	{
		protected TagFile _TagFile;
		protected ListView _TagList = new ListView { Name = "_TagList", View = View.Details, FullRowSelect = true, HideSelection = false, Dock = DockStyle.Fill };
		private string _Filter = "";

		public TagMainInfoControl()
		{
			foreach (string title in new[] { "Name", "Data type", "Address", "Comment" }) _TagList.Columns.Add(title, 110);
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32 };
			AddButton(buttons, "Add", delegate { EditTag(null); });
			AddButton(buttons, "Edit", delegate { if (SelectedTags.Count > 0) EditTag((TagInfo)SelectedTags[0]); });
			AddButton(buttons, "Delete", delegate { DeleteTags(SelectedTags); });
			AddButton(buttons, "Filter", delegate { ChooseFilter(); });
			AddButton(buttons, "Import", delegate { ImportTags(); });
			AddButton(buttons, "Export", delegate { ExportTags(); });
			Controls.Add(_TagList);
			Controls.Add(buttons);
			Size = new Size(480, 300);
		}

		private static void AddButton(FlowLayoutPanel panel, string text, EventHandler click)
		{
			Button button = new Button { Text = text, Name = "_" + text + "Button", Width = 72 };
			button.Click += click;
			panel.Controls.Add(button);
		}

		protected virtual EditTagForm NewEditTagForm() { return new EditTagForm(); }
		protected virtual TagImportForm NewTagImportForm() { return new TagImportForm(); }
		protected virtual FilterOptionForm NewFilterOptionForm() { return new FilterOptionForm(); }

		public TagFile TagFile { get { return _TagFile; } }
		public string Filter { get { return _Filter; } set { _Filter = value ?? ""; UpdateList(); } }

		public ArrayList SelectedTags
		{
			get
			{
				ArrayList tags = new ArrayList();
				foreach (ListViewItem item in _TagList.SelectedItems) tags.Add(item.Tag);
				return tags;
			}
		}

		public void Initialize(TagFile file)
		{
			_TagFile = file;
			UpdateList();
		}

		/// <summary>Shows the tags whose names hold the filter text.</summary>
		public void UpdateList()
		{
			_TagList.Items.Clear();
			if (_TagFile == null) return;
			foreach (TagInfo tag in _TagFile.AllTags)
			{
				if (tag.Name.IndexOf(_Filter, StringComparison.OrdinalIgnoreCase) < 0) continue;
				ListViewItem item = new ListViewItem(new[] { tag.Name, tag.TypeName, _TagFile.GetAddressText(tag) ?? "", tag.Comment });
				item.Tag = tag;
				_TagList.Items.Add(item);
			}
		}

		public EditTagForm EditTag(TagInfo tag)
		{
			using (EditTagForm form = NewEditTagForm())
			{
				form.Initialize(_TagFile, tag, _TagFile.DriverAPIs, tag != null);
				if (form.ShowDialog(FindForm()) == DialogResult.OK) UpdateList();
				return form;
			}
		}

		public void DeleteTags(ArrayList tags)
		{
			foreach (TagInfo tag in tags) _TagFile.RemoveTag(tag);
			UpdateList();
		}

		private void ChooseFilter()
		{
			using (FilterOptionForm form = NewFilterOptionForm())
			{
				form.Initialize(_Filter);
				if (form.ShowDialog(FindForm()) == DialogResult.OK) Filter = form.FilterText;
			}
		}

		private void ImportTags()
		{
			using (TagImportForm form = NewTagImportForm())
			{
				form.Initialize(_TagFile);
				if (form.ShowDialog(FindForm()) != DialogResult.OK) return;
				UpdateList();
				MessageBox.Show(FindForm(), form.ImportLog.ToString(), "Import");
			}
		}

		private void ExportTags()
		{
			using (SaveFileDialog dialog = new SaveFileDialog { Filter = "XML (*.xml)|*.xml", DefaultExt = "xml" })
			{
				if (dialog.ShowDialog(FindForm()) == DialogResult.OK) _TagFile.Export(dialog.FileName);
			}
		}
	}

	public class EditTagControl : UserControl
	{
		protected Label _TagNameTitle = new Label { Name = "_TagNameTitle", Text = "Name", Location = new Point(8, 11), AutoSize = true };
		protected TextBox _TagNameTxt = new TextBox { Name = "_TagNameTxt", Location = new Point(100, 8), Width = 160 };
		protected Label _DataTypeTitle = new Label { Name = "_DataTypeTitle", Text = "Data type", Location = new Point(8, 39), AutoSize = true };
		protected ComboBox _DataTypeList = new ComboBox { Name = "_DataTypeList", Location = new Point(100, 36), Width = 160 };
		protected Label _ScopeNameTitle = new Label { Name = "_ScopeNameTitle", Text = "Scope", Location = new Point(8, 67), AutoSize = true };
		protected ComboBox _ScopeList = new ComboBox { Name = "_ScopeList", Location = new Point(100, 64), Width = 160 };
		protected TagFile _TagFile;
		protected TagInfo _OldTagInfo;
		protected bool _EditMode;
		protected IDriverAPIs _DrvAPIs;

		public EditTagControl()
		{
			Controls.AddRange(new System.Windows.Forms.Control[] { _TagNameTitle, _TagNameTxt, _DataTypeTitle, _DataTypeList, _ScopeNameTitle, _ScopeList });
		}

		public virtual void Initialize(TagFile tagFile, TagInfo tagInfo, IDriverAPIs DrvAPIs, bool EditMode)
		{
			_TagFile = tagFile;
			_OldTagInfo = tagInfo;
			_DrvAPIs = DrvAPIs;
			_EditMode = EditMode;
			_DataTypeList.Items.Clear();
			TagDataType helper = tagFile.NewTagDataTypeHelper();
			for (uint id = 1; id <= 20; id++)
			{
				string name = TagDataType.GetBaseDataTypeName((TagDataType.TypeID)id);
				if (helper.IsSupportedBaseType(name)) _DataTypeList.Items.Add(name);
			}
			foreach (TagDataType type in tagFile.DataTypes) _DataTypeList.Items.Add(type.Name);
			_TagNameTxt.Text = tagInfo == null ? "" : tagInfo.Name;
			SetDefaultDataTypeInfo();
			UpdateAdditionalInfo();
		}

		protected virtual uint IsValidateAdditionalItem(TagInfo tagInfo, object addressInfo) { return 0; }
		protected virtual bool SetAdditionalInfo(TagInfo Info) { return true; }
		public virtual object GetAddressInfo(TagInfo Info) { return null; }
		protected virtual void UpdateAdditionalInfo() { }
		protected virtual void SetDefaultDataTypeInfo() { }

		protected virtual uint AddTag(TagInfo tagInfo, object addressInfo)
		{
			if (!_EditMode || _OldTagInfo == null || _OldTagInfo.HashKey == tagInfo.HashKey)
			{
				return _TagFile.AddTagInfo(tagInfo, addressInfo, _EditMode);
			}
			object oldAddress = _TagFile.GetAddressInfo(_OldTagInfo);
			_TagFile.RemoveTag(_OldTagInfo);
			uint ret = _TagFile.AddTagInfo(tagInfo, addressInfo, false);
			if (ret != 0) _TagFile.AddTagInfo(_OldTagInfo, oldAddress, true);
			return ret;
		}

		/// <summary>What OK of the edit form runs: 0 when the tag was taken, else the reason.</summary>
		public uint Apply()
		{
			TagInfo info = _TagFile.NewTagInfoHelper();
			info.Name = _TagNameTxt.Text.Trim();
			info.TypeName = _DataTypeList.Text;
			info.Type = _TagFile.GetDataTypeNo(info.TypeName);
			uint id = IsValidateAdditionalItem(info, null);
			if (id != 0) return id;
			if (!SetAdditionalInfo(info)) return (uint)EditStringIDs.EditID.ADD_FAILED;
			return AddTag(info, GetAddressInfo(info));
		}
	}

	public class FilterOptionControl : UserControl
	{
		protected TextBox _FilterText = new TextBox { Name = "_FilterText", Location = new Point(8, 8), Width = 200 };
		protected CheckBox _UseFilterScope = new CheckBox { Name = "_UseFilterScope", Text = "Scope", Location = new Point(8, 36) };

		public FilterOptionControl()
		{
			Controls.Add(_FilterText);
			Controls.Add(_UseFilterScope);
			Size = new Size(220, 64);
		}

		public string FilterText { get { return _FilterText.Text; } set { _FilterText.Text = value; } }
	}

	public class TagImportControl : UserControl
	{
		protected TextBox _FileNameTxt = new TextBox { Name = "_FileNameTxt", Location = new Point(8, 8), Width = 260 };

		public TagImportControl()
		{
			Button browse = new Button { Text = "...", Location = new Point(272, 6), Width = 32 };
			browse.Click += delegate
			{
				using (OpenFileDialog dialog = new OpenFileDialog { Filter = string.Format("*.xml;*{0}|*.xml;*{0}", ImportFileExtension ?? ".xml") })
				{
					if (dialog.ShowDialog(FindForm()) == DialogResult.OK) _FileNameTxt.Text = dialog.FileName;
				}
			};
			Controls.Add(_FileNameTxt);
			Controls.Add(browse);
			Size = new Size(312, 40);
		}

		public string FileName { get { return _FileNameTxt.Text; } set { _FileNameTxt.Text = value; } }

		/// <summary>The driver's own kind of import file besides XML.</summary>
		protected virtual string ImportFileExtension { get { return null; } }

		/// <summary>Analyses a file of the driver's own kind; null when it cannot be read.</summary>
		protected virtual ImportLog AnalyzeImportFile(TagFile file, string path, TagDataProgressForm progress, out ArrayList DataTypeList, out ArrayList TagList, out ArrayList AddressInfoList)
		{
			DataTypeList = TagList = AddressInfoList = null;
			return null;
		}

		/// <summary>Imports a file into the tag file; null when it cannot be read.</summary>
		public ImportLog Import(TagFile file, string path)
		{
			if (string.Equals(Path.GetExtension(path), ".xml", StringComparison.OrdinalIgnoreCase)) return file.ImportXml(path);
			using (TagDataProgressForm progress = new TagDataProgressForm())
			{
				ArrayList dataTypes, tags, addresses;
				ImportLog log = AnalyzeImportFile(file, path, progress, out dataTypes, out tags, out addresses);
				if (log == null || log.FatalError != 0) return log;
				// ImportData counts what came in and what it refused; of the analysis only what it refused counts
				log[ImportLog.DataKind.Tag].SuccessCount = log[ImportLog.DataKind.DataType].SuccessCount = 0;
				return file.ImportData(log, dataTypes, addresses, tags, addresses);
			}
		}
	}
}
