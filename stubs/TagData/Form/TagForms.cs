// Stand-in for the host editor's driver base library (not the host itself): the tag file, tag
// edit, filter, import and progress forms, in plain WinForms controls.
using System;
using System.Drawing;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData.Control;

namespace BradeVel.BaseClasses.EditDriver.TagData.Form
{
	/// <summary>A dialog with an OK and Cancel panel at its foot.</summary>
	public class OKCancelForm : System.Windows.Forms.Form
	{
		protected Panel _pnlOKCancel = new Panel { Dock = DockStyle.Bottom, Height = 36 };

		public OKCancelForm()
		{
			Button ok = new Button { Text = "OK", Location = new Point(8, 6) };
			Button cancel = new Button { Text = "Cancel", Location = new Point(90, 6), DialogResult = DialogResult.Cancel };
			ok.Click += delegate { if (Accept()) DialogResult = DialogResult.OK; };
			_pnlOKCancel.Controls.Add(ok);
			_pnlOKCancel.Controls.Add(cancel);
			Controls.Add(_pnlOKCancel);
			CancelButton = cancel;
			StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>What OK runs; false keeps the form open.</summary>
		public virtual bool Accept() { return true; }

		protected void ShowBody(System.Windows.Forms.Control body)
		{
			ClientSize = new Size(Math.Max(body.Width, 200), body.Height + _pnlOKCancel.Height + 24);
			body.Dock = DockStyle.Fill;
			Controls.Add(body);
			body.BringToFront();
		}
	}

	public class TagMainInfoForm : OKCancelForm
	{
		private readonly TextBox _NameTxt = new TextBox { Name = "_NameTxt", Dock = DockStyle.Top };
		private TagFile _TagFile;
		private DriverTagData _TagData;

		public TagMainInfoForm()
		{
			Controls.Add(_NameTxt);
		}

		protected virtual TagMainInfoControl NewTagMainInfoControl() { return new TagMainInfoControl(); }

		public TagMainInfoControl MainInfoControl { get; private set; }
		public string TagFileName { get { return _NameTxt.Text; } set { _NameTxt.Text = value; } }

		public void Initialize(IDriverProperty DrvProp, DriverTagData TagData, TagFile File)
		{
			_TagData = TagData;
			_TagFile = File;
			if (File.DriverAPIs == null) File.DriverAPIs = TagData.DriverAPIs;
			_NameTxt.Text = File.Name;
			MainInfoControl = NewTagMainInfoControl();
			ShowBody(MainInfoControl);
			_NameTxt.SendToBack();
			MainInfoControl.Initialize(File);
			Text = File.Name;
		}

		public override bool Accept()
		{
			string name = _NameTxt.Text;
			bool used = false;
			foreach (TagFile other in _TagData.TagFiles.Values) used |= other != _TagFile && string.Equals(other.Name, name, StringComparison.OrdinalIgnoreCase);
			if (!_TagFile.IsValidName(name) || used)
			{
				MessageBox.Show(this, "The name of the tag data is not valid: " + name, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			_TagFile.Name = name;
			return true;
		}
	}

	public class EditTagForm : OKCancelForm
	{
		protected virtual EditTagControl NewEditTagControl() { return new EditTagControl(); }

		public EditTagControl EditControl { get; private set; }

		public virtual void Initialize(TagFile tagFile, TagInfo tagInfo, IDriverAPIs DrvAPIs, bool EditMode)
		{
			EditControl = NewEditTagControl();
			ShowBody(EditControl);
			EditControl.Initialize(tagFile, tagInfo, DrvAPIs, EditMode);
		}

		public override bool Accept()
		{
			uint id = EditControl.Apply();
			if (id != (uint)EditStringIDs.EditID.NONE) MessageBox.Show(this, EditStringIDs.GetString(id), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return id == (uint)EditStringIDs.EditID.NONE;
		}
	}

	public class FilterOptionForm : OKCancelForm
	{
		private FilterOptionControl _Control;

		protected virtual FilterOptionControl NewFilterOptionControl() { return new FilterOptionControl(); }

		public FilterOptionControl FilterControl { get { return _Control; } }
		public string FilterText { get { return _Control.FilterText; } }

		public void Initialize(string filter)
		{
			_Control = NewFilterOptionControl();
			ShowBody(_Control);
			_Control.FilterText = filter;
			Text = "Filter";
		}
	}

	public class TagImportForm : OKCancelForm
	{
		private TagImportControl _Control;
		private TagFile _TagFile;

		protected virtual TagImportControl NewTagImportControl() { return new TagImportControl(); }

		public TagImportControl ImportControl { get { return _Control; } }
		public ImportLog ImportLog { get; private set; }

		public void Initialize(TagFile file)
		{
			_TagFile = file;
			_Control = NewTagImportControl();
			ShowBody(_Control);
		}

		public override bool Accept()
		{
			ImportLog = _Control.Import(_TagFile, _Control.FileName);
			if (ImportLog == null) MessageBox.Show(this, "The file cannot be imported: " + _Control.FileName, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			return ImportLog != null;
		}
	}

	public class TagDataProgressForm : System.Windows.Forms.Form
	{
		public TagDataProgressForm()
		{
			Text = "Progress";
			Size = new Size(240, 80);
			ShowInTaskbar = false;
		}

		/// <summary>The plain form shows no count.</summary>
		public void SetCounterOwner(ICounterOwner owner) { }
	}
}
