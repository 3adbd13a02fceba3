// Stand-in for the host editor's driver base library (not the host itself): the log of an
// import, the progress counter, and error codes and texts of the tag screens.
using System;
using System.Collections;
using System.Resources;
using System.Text;

namespace BradeVel.BaseClasses.EditDriver.TagData
{
	public class LogList : ArrayList
	{
		public enum LogKind { Info, Warning, Error }

		public int SuccessCount { get; set; }
		public int ErrorCount { get; set; }
	}

	public class ImportLog
	{
		public enum WorkKind { Analysis, Import }
		public enum DataKind { Tag, DataType }

		private readonly LogList[] _lists = { new LogList(), new LogList() };

		public ImportLog(WorkKind kind, string path)
		{
			Kind = kind;
			Path = path;
		}

		public WorkKind Kind { get; }
		public string Path { get; }
		public uint FatalError { get; set; }

		public LogList this[DataKind kind] { get { return _lists[(int)kind]; } }

		public void AddLog(DataKind kind, LogList.LogKind logKind, string name, string message)
		{
			this[kind].Add(string.Format("{0}\t{1}\t{2}", logKind, name, message));
		}

		public void AddLogWithResource(DataKind kind, LogList.LogKind logKind, string name, string resourceName)
		{
			AddLog(kind, logKind, name, new ResourceManager("BradeVel.BaseClasses.Strings", typeof(ImportLog).Assembly).GetString(resourceName));
		}

		public override string ToString()
		{
			StringBuilder text = new StringBuilder(Path).AppendLine();
			if (FatalError != 0) text.AppendLine("Fatal error " + FatalError);
			foreach (DataKind kind in new[] { DataKind.DataType, DataKind.Tag })
			{
				text.AppendFormat("{0}: {1} succeeded, {2} failed", kind, this[kind].SuccessCount, this[kind].ErrorCount).AppendLine();
				foreach (string line in this[kind]) text.AppendLine(line);
			}
			return text.ToString();
		}
	}

	public class Counter
	{
		public int Value { get; set; }
	}

	public interface ICounterOwner
	{
		Counter Counter { get; }
	}

	public class TagDef
	{
		public static uint GetErrorCodeFromErrorException(Exception exception)
		{
			return exception is System.IO.IOException ? 2u : 1u;
		}
	}

	public class EditStringIDs
	{
		public enum EditID : uint { NONE = 0, TAG_DETAIL_NOT_SET = 100, ADD_FAILED = 101 }

		public static string GetString(uint id)
		{
			switch (id)
			{
				case (uint)EditID.NONE: return "";
				case (uint)EditID.TAG_DETAIL_NOT_SET: return "Set the device and the address of the tag.";
				case (uint)TagFile.ERRORCODE.ERR_INVALID_NAME: return "The tag name is not valid.";
				case (uint)TagFile.ERRORCODE.ERR_UNKNOWN_TYPE: return "The data type is not supported.";
				default: return "The tag cannot be added (" + id + ").";
			}
		}
	}
}
