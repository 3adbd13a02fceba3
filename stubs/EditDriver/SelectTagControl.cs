// Stand-in for the host editor's driver base library (not the host itself): the control of a
// node screen that chooses the tag data (tag file) the node uses.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Form;

namespace BradeVel.BaseClasses.EditDriver
{
	/// <summary>The tag files changed or added while a screen is open, by model.</summary>
	public class TagDataChageStatus
	{
		private readonly ArrayList _models = new ArrayList();

		public void AddNewAddedData(ushort model) { _models.Add(model); }
		public void AddChangedData(ushort model) { _models.Add(model); }
		public bool IsChanged(ushort model) { return _models.Contains(model); }
	}

	public class SelectTagControl : UserControl
	{
		protected GroupBox _TagDataGroupBox = new GroupBox { Name = "_TagDataGroupBox", Text = "Tag data", Location = new Point(0, 0), Size = new Size(300, 80) };
		protected CheckBox _UseTagData = new CheckBox { Name = "_UseTagData", Text = "Use tag data", Location = new Point(8, 18), AutoSize = true };
		protected ComboBox _SelectedTagDataList = new ComboBox { Name = "_SelectedTagDataList", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(8, 46), Width = 140, Enabled = false };
		protected Button _NewButton = new Button { Name = "_NewButton", Text = "New", Location = new Point(156, 44), Width = 64 };
		protected Button _EditButton = new Button { Name = "_EditButton", Text = "Edit", Location = new Point(226, 44), Width = 64, Enabled = false };
		protected EventHandler _NewClicked;
		protected DriverTagData _DrvTagData;
		protected IDriverProperty _DrvProp;
		protected uint _MaxTagCount;
		protected ushort _NewModel;
		protected UsingTagInfomation _UsingTagInfo;
		protected TagDataChageStatus TagDataChageStatus = new TagDataChageStatus();
		private TagMainInfoControl _View;

		public SelectTagControl()
		{
			_TagDataGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] { _UseTagData, _SelectedTagDataList, _NewButton, _EditButton });
			Controls.Add(_TagDataGroupBox);
			Size = new Size(300, 80);
			_NewButton.Click += delegate(object sender, EventArgs e) { NewClick(sender, e); };
			_EditButton.Click += delegate { EditSelected(); };
			_UseTagData.CheckedChanged += delegate(object sender, EventArgs e)
			{
				UpdateEnabled();
				if (UseTagDataCheckedChange != null) UseTagDataCheckedChange(sender, e);
			};
			_SelectedTagDataList.SelectedIndexChanged += delegate(object sender, EventArgs e)
			{
				ShowView();
				if (SelectedTagDataListSelectedIndexChange != null) SelectedTagDataListSelectedIndexChange(sender, e);
			};
		}

		public EventHandler NewClicked { get { return _NewClicked; } set { _NewClicked = value; } }
		public EventHandler EditClicked { get; set; }
		public EventHandler CanEditTagData { get; set; }
		public EventHandler SelectedTagDataListSelectedIndexChange { get; set; }
		public EventHandler UseTagDataCheckedChange { get; set; }
		public bool ViewMode { get; set; }
		public ushort InitModel { get; set; }
		public ushort NewModel { get { return _NewModel; } set { _NewModel = value; } }
		public DriverTagData DriverTagData { get { return _DrvTagData; } }

		/// <summary>True when tag data is used and a tag file is chosen.</summary>
		public bool UseTagData { get { return _UseTagData.Checked && SelectedFile != null; } }
		public string TagDataTitleName { get { return _TagDataGroupBox.Text; } }
		public string SelectTagName { get { return UseTagData ? SelectedFile.Name : ""; } }

		public TagFile SelectedFile
		{
			get
			{
				if (_DrvTagData == null) return null;
				foreach (TagFile file in _DrvTagData.TagFiles.Values)
				{
					if (file.Name == (string)_SelectedTagDataList.SelectedItem) return file;
				}
				return null;
			}
		}

		protected virtual TagMainInfoControl NewTagMainListContol() { return new TagMainInfoControl(); }
		protected virtual TagMainInfoForm NewTagMainInfoForm() { return new TagMainInfoForm(); }
		protected virtual void NewClick(object sender, EventArgs e) { }
		protected virtual string CreateNewTagDataName() { return ""; }

		public void Initialize(uint MyPlcCode, int MaxTagCount, IDriverProperty DrvProp)
		{
			_DrvProp = DrvProp;
			_MaxTagCount = (uint)MaxTagCount;
			_DrvTagData = DrvProp.TagManager.GetTagData(MyPlcCode);
			if (_DrvTagData == null)
			{
				_DrvTagData = DrvProp.NewDriverTagDataHelper();
				DrvProp.TagManager.SetTagData(MyPlcCode, _DrvTagData);
			}
			TagFile initial = (TagFile)_DrvTagData.TagFiles[(int)InitModel];
			FillList(initial);
			_UseTagData.Checked = initial != null;
			UpdateEnabled();
		}

		private void FillList(TagFile selected)
		{
			_SelectedTagDataList.Items.Clear();
			foreach (TagFile file in _DrvTagData.TagFiles.Values) _SelectedTagDataList.Items.Add(file.Name);
			if (selected != null) _SelectedTagDataList.SelectedItem = selected.Name;
			else if (_SelectedTagDataList.Items.Count > 0) _SelectedTagDataList.SelectedIndex = 0;
		}

		private void UpdateEnabled()
		{
			_SelectedTagDataList.Enabled = _UseTagData.Checked && _SelectedTagDataList.Items.Count > 0;
			_EditButton.Enabled = _SelectedTagDataList.Enabled;
			_NewButton.Enabled = _UseTagData.Checked && (_DrvTagData == null || _DrvTagData.TagFiles.Count < _MaxTagCount);
		}

		private void ShowView()
		{
			if (!ViewMode || SelectedFile == null) return;
			if (_View == null)
			{
				_View = NewTagMainListContol();
				_View.Location = new Point(0, _TagDataGroupBox.Bottom);
				Controls.Add(_View);
				Height = _View.Bottom;
			}
			_View.Initialize(SelectedFile);
		}

		public TagMainInfoForm EditSelected()
		{
			TagFile file = SelectedFile;
			if (file == null) return null;
			if (EditClicked != null) EditClicked(this, EventArgs.Empty);
			using (TagMainInfoForm form = NewTagMainInfoForm())
			{
				form.Initialize(_DrvProp, _DrvTagData, file);
				if (form.ShowDialog(FindForm()) == DialogResult.OK)
				{
					TagDataChageStatus.AddChangedData(file.Model);
					FillList(file);
				}
				return form;
			}
		}

		protected void ExpandWidth()
		{
			foreach (string name in _SelectedTagDataList.Items)
			{
				_SelectedTagDataList.DropDownWidth = Math.Max(_SelectedTagDataList.DropDownWidth, TextRenderer.MeasureText(name, _SelectedTagDataList.Font).Width + 24);
			}
		}

		public ushort GetSelectedTagModel()
		{
			TagFile file = SelectedFile;
			return file == null ? (ushort)0 : file.Model;
		}

		public bool ContainsModel(ushort model)
		{
			return _DrvTagData.TagFiles.ContainsKey((int)model);
		}

		/// <summary>Removes the tag files that the node does not use; true when any was removed.</summary>
		public bool RemoveUnuseTagData()
		{
			TagFile used = UseTagData ? SelectedFile : null;
			bool removed = false;
			foreach (TagFile file in new ArrayList(_DrvTagData.TagFiles.Values))
			{
				if (file == used) continue;
				_DrvTagData.TagFiles.Remove((int)file.Model);
				removed = true;
			}
			FillList(used);
			return removed;
		}

		/// <summary>The model of the chosen tag file when it changed while the screen was open, else 0.</summary>
		public int GetChangeStatus()
		{
			ushort model = GetSelectedTagModel();
			return TagDataChageStatus.IsChanged(model) ? model : 0;
		}

		public void SaveTagFile()
		{
			_DrvTagData.Save();
		}

		public void SetUsingTagInfo(UsingTagInfomation info)
		{
			_UsingTagInfo = info;
		}
	}
}
