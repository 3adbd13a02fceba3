/*
 * Exercises the platform 32 machine screen, whose grid of destinations (ID, IP address, port) is
 * stored in the [node] settings. Rows are saved as hex triples in C0 and C1, sixteen slots to a
 * key, with empty slots written as dashes. CustomCnt, ListReg and the first row's address and port
 * are saved beside them. Reopening the same settings file must rebuild the grid. Further tests
 * cover refused saves, out-of-range cells, the copy, paste, add and delete keys and menu, and CSV
 * export and import, both with and without tag import.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using KEY_KETH.Example;
using Xunit;

namespace KEY_KETH.Tests
{
	public class HandyNodeTests
	{
		/// <summary>
		/// One empty slot in a saved list key: a two-digit ID, an eight-digit address and a
		/// four-digit port, all dashes.
		/// </summary>
		private const string Empty = ",--,--------,----";

		/// <summary>
		/// Opens the node with the list register on, the given rows joined into C0, and CustomCnt
		/// set to 0 plus the row count. Two rows give 02; ten or more rows would give three digits.
		/// </summary>
		private static Host OpenList(string tagImport, params string[] rows)
		{
			string c0 = string.Join(",", rows);
			return Screens.Open("guimachinelan", "SelectedPlatform=32", "supporttagimport=" + tagImport, "[node],model=0001", "[node],rmwmode=0", "[node],ListReg=1",
				"[node],CustomCnt=0" + rows.Length, "[node],C0=" + c0, "[node],IPAddress=127.0.0.1", "[node],PortNo=8501");
		}

		/// <summary>
		/// Both helpers reach the private grid by field name. The grid's DataSource is the
		/// DataTable holding the rows, so an edit through either one shows in the other.
		/// </summary>
		private static DataGrid Grid(Host host) { return Screens.Field<DataGrid>(host.Control, "dataGridDesSet"); }
		private static DataTable Table(Host host) { return (DataTable)Grid(host).DataSource; }

		private static string[] Row(Host host, int row)
		{
			return Table(host).Rows[row].ItemArray.Select(v => v.ToString()).ToArray();
		}

		[Theory]
		[InlineData("0")]
		[InlineData("1")]
		public void OneDestinationWithoutTheListRegister(string tagImport)
		{
			// Screens.Settings returns a file path and Host.Open reads it, so a test can reopen
			// the same saved state later.
			string path = Screens.Settings("SelectedPlatform=32", "supporttagimport=" + tagImport, "[node],model=0001", "[node],rmwmode=0", "[node],ListReg=0", "[node],CustomCnt=01", "[node],IPAddress=127.0.0.1", "[node],PortNo=8501");
			Host host = Host.Open(path, "guimachinelan");
			DataGrid grid = Grid(host);
			Assert.Equal(1, Table(host).Rows.Count);
			// A non-empty rectangle shows that row 0, column 0 is laid out. With the list register
			// off, column 0 is the address and column 1 the port.
			Assert.NotEqual(System.Drawing.Rectangle.Empty, grid.GetCellBounds(0, 0));
			grid[0, 0] = "10.0.0.5";
			grid[0, 1] = "8502";
			Assert.True(host.Accept());
			// Each octet is saved padded to three digits, and the port to five digits.
			Assert.Equal("010.000.000.005", host.Settings["[node],IPAddress"]);
			Assert.Equal("08502", host.Settings["[node],PortNo"]);
			Assert.Equal("00,0A000005,2136" + string.Concat(Enumerable.Repeat(Empty, 15)), host.Settings["[node],C0"]);
			Assert.Equal("--,--------,----" + string.Concat(Enumerable.Repeat(Empty, 15)), host.Settings["[node],C1"]);
			// Tag data= appears only when tag import is on. With the list off, the summary gives
			// the address and port.
			Assert.Equal("Series=KV-3000/5000," + (tagImport == "1" ? "Tag data=," : "") + "IP Address=010.000.000.005,Port No.=8502,RMW mode=OFF", host.Summary());
		}

		[Theory]
		[InlineData("0")]
		[InlineData("1")]
		public void ListRegisterRowsAreSavedInHexAndReadBack(string tagImport)
		{
			string path = Screens.Settings("SelectedPlatform=32", "supporttagimport=" + tagImport, "[node],model=0001", "[node],rmwmode=0", "[node],ListReg=0", "[node],CustomCnt=01", "[node],IPAddress=127.0.0.1", "[node],PortNo=8501");
			Host host = Host.Open(path, "guimachinelan");
			// With the box ticked, the grid has three columns, ID, address and port, which the
			// loop fills.
			Screens.Field<CheckBox>(host.Control, "cbListReg").Checked = true;
			DataGrid grid = Grid(host);
			Table(host).Clear();
			for (int i = 0; i < 17; i++)
			{
				// Each row is added to the table before the indexer writes to it, so the indexer
				// always points at an existing row.
				Table(host).Rows.Add(Table(host).NewRow());
				grid[i, 0] = (i + 1).ToString();
				grid[i, 1] = "10.0.0." + (i + 1);
				grid[i, 2] = (8501 + i).ToString();
			}
			Assert.True(host.Accept());
			Assert.Equal("17", host.Settings["[node],CustomCnt"]);
			Assert.Equal("1", host.Settings["[node],ListReg"]);
			// Even with the list on, the first row's address is still written to IPAddress.
			Assert.Equal("010.000.000.001", host.Settings["[node],IPAddress"]);
			Assert.StartsWith("01,0A000001,2135,02,0A000002,2136,", (string)host.Settings["[node],C0"]);
			// Seventeen rows overflow C0's sixteen slots, so C1 starts with row 17: ID 11 (hex
			// 17), address 0A000011, and port 2145 (8517), then fifteen empty slots. CustomCnt is
			// written in decimal as 17.
			Assert.Equal("11,0A000011,2145" + string.Concat(Enumerable.Repeat(Empty, 15)), host.Settings["[node],C1"]);

			// Reopening the file must tick the box again and rebuild all 17 rows, with IDs shown
			// in decimal and addresses padded.
			Host again = Host.Open(path, "guimachinelan");
			Assert.True(Screens.Field<CheckBox>(again.Control, "cbListReg").Checked);
			Assert.Equal(17, Table(again).Rows.Count);
			Assert.Equal(new[] { "17", "010.000.000.017", "8517" }, Row(again, 16));
			// With the list on, the summary names each ID in place of the address and port.
			Assert.Equal("Series=KV-3000/5000," + (tagImport == "1" ? "Tag data=," : "") + "List register=ON," + string.Join(",", Enumerable.Range(1, 17).Select(i => "ID=" + i)) + ",RMW mode=OFF", again.Summary());
		}

		[Fact]
		public void SaveIsRefusedWithoutRowsWithTooManyRowsAndWithARepeatedID()
		{
			Host host = OpenList("0", "01,7F000001,2135", "02,7F000002,2136");
			// Setting row 2's ID to 1 repeats ID 1, which Accept refuses with a warning.
			Table(host).Rows[1][0] = "1";
			var shown = Screens.Ok(() => Assert.False(host.Accept()));
			Assert.Equal(new[] { "Warning: The ID 1 is set more than once." }, shown);

			// The loop adds 64 rows to the first 2, making 66, two over the limit of 64, so the
			// message asks for 2 to be deleted.
			for (int i = 2; i < 66; i++)
			{
				DataRow row = Table(host).NewRow();
				row[0] = (i + 1).ToString();
				Table(host).Rows.Add(row);
			}
			shown = Screens.Ok(() => Assert.False(host.Accept()));
			Assert.Equal(new[] { "Error: Up to 64 destinations can be set.\nDelete 2 destination(s)." }, shown);

			// An empty table is the third refusal.
			Table(host).Clear();
			shown = Screens.Ok(() => Assert.False(host.Accept()));
			Assert.Equal(new[] { "Error: Set at least one destination." }, shown);
		}

		[Fact]
		public void ACellOutOfRangeIsPutBackWithTheRangeShown()
		{
			Host host = OpenList("0", "01,7F000001,2135");
			// Port 80 is below 1024, so the cell goes back to 8501, which is the stored 2135, and
			// the message gives the allowed range.
			var shown = Screens.Ok(() => Grid(host)[0, 2] = "80");
			Assert.Single(shown);
			Assert.Contains("1024 - 65535", shown[0]);
			Assert.Equal("8501", Row(host, 0)[2]);
			// 256 is outside an octet's range, so the address is refused with the full address
			// range shown.
			shown = Screens.Ok(() => Grid(host)[0, 1] = "10.0.0.256");
			Assert.Contains("000.000.000.000 - 255.255.255.255", shown[0]);
			// ID 255 is accepted, and the address still shows the stored 7F000001 as
			// 127.000.000.001.
			Grid(host)[0, 0] = "255";
			Assert.Equal(new[] { "255", "127.000.000.001", "8501" }, Row(host, 0));
		}

		[Theory]
		[InlineData("0")]
		[InlineData("1")]
		public void KeysAddCopyAndPasteRowsAndTheMenuDeletesThem(string tagImport)
		{
			Host host = OpenList(tagImport, "01,7F000001,2135", "02,7F000002,2136");
			// The control is placed on a shown, active form with the grid focused. Each
			// Application.DoEvents lets the show and focus take effect before ProcessCmdKey is
			// called through Screens.Call.
			using (Form form = new Form())
			{
				form.Controls.Add(host.Control);
				form.Show();
				form.Activate();
				Application.DoEvents();
				DataGrid grid = Grid(host);
				grid.Focus();
				Application.DoEvents();
				Message message = new Message();
				grid.Select(1);
				// Ctrl+C copies the selected row 1 (ID 2). Ctrl+V with row 0 selected inserts the
				// copy above it, so the IDs then read 2, 1, 2.
				Assert.True((bool)Screens.Call(host.Control, "ProcessCmdKey", message, Keys.C | Keys.Control));
				grid.UnSelect(1);
				grid.Select(0);
				Assert.True((bool)Screens.Call(host.Control, "ProcessCmdKey", message, Keys.V | Keys.Control));
				Assert.Equal(new[] { "2", "127.000.000.002", "8502" }, Row(host, 0));
				Assert.Equal(new[] { "1", "127.000.000.001", "8501" }, Row(host, 1));
				Assert.Equal(new[] { "2", "127.000.000.002", "8502" }, Row(host, 2));

				grid.CurrentRowIndex = 2;
				// Return on the last row adds a row with the next ID, 3, the address ending in .3,
				// and port 8501.
				Screens.Call(host.Control, "ProcessCmdKey", message, Keys.Return);
				Assert.Equal(new[] { "3", "127.000.000.003", "8501" }, Row(host, 3));

				grid.Select(0);
				// With row 0 selected, the menu's Delete removes the pasted row, leaving IDs 1, 2,
				// 3, which are saved with a count of 03.
				Screens.Field<MenuItem>(host.Control, "Delete").PerformClick();
				Assert.Equal(new[] { "1", "2", "3" }, Enumerable.Range(0, 3).Select(i => Row(host, i)[0]).ToArray());
				Assert.True(host.Accept());
				Assert.Equal("03", host.Settings["[node],CustomCnt"]);
			}
		}

		/// <summary>
		/// Puts the path in the named FileDialog field, then calls the link's LinkClicked handler
		/// with a null sender and null arguments. It returns the messages collected by Screens.Ok.
		/// </summary>
		private static System.Collections.Generic.List<string> ClickLink(Host host, string link, string dialog, string file)
		{
			Screens.Field<FileDialog>(host.Control, dialog).FileName = file;
			return Screens.Ok(() => Screens.Call(host.Control, link + "_LinkClicked", null, null));
		}

		[Theory]
		[InlineData("0")]
		[InlineData("1")]
		public void CsvExportWritesTheRowsAndImportReadsThemBack(string tagImport)
		{
			Host host = OpenList(tagImport, "01,7F000001,2135", "02,7F000002,2136");
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
			Assert.Empty(ClickLink(host, "linkExport", "ExportFileDialog", file));
			// The export is read as code page 932. It has a header line, then one line per row,
			// with IDs in decimal and addresses padded.
			Assert.Equal(new[] { "id,IP Address,Port No.", "1,127.000.000.001,8501", "2,127.000.000.002,8502" }, File.ReadAllLines(file, Encoding.GetEncoding(932)));

			// The import file has a title line and a blank line before a header whose titles
			// differ only in case. The rows after the header are read, and importing ticks the
			// list box.
			File.WriteAllLines(file, new[] { "機器一覧", "", "ID,IP ADDRESS,PORT NO.", "7,10.0.0.7,9000", "8,10.0.0.8,9001" }, Encoding.GetEncoding(932));
			Host other = Screens.Open("guimachinelan", "SelectedPlatform=32", "supporttagimport=" + tagImport, "[node],model=0001", "[node],ListReg=0", "[node],IPAddress=127.0.0.1", "[node],PortNo=8501");
			Assert.Empty(ClickLink(other, "linkImport", "ImportFileDialog", file));
			Assert.True(Screens.Field<CheckBox>(other.Control, "cbListReg").Checked);
			Assert.Equal(2, Table(other).Rows.Count);
			Assert.Equal(new[] { "8", "010.000.000.008", "9001" }, Row(other, 1));
			// The port cell holds the string 9001, both in the table and in its copy.
			Assert.Equal("9001", Table(other).Copy().Rows[1][2]);
		}

		/// <summary>
		/// The rejected inputs are a port below 1024, a repeated ID, a header with no rows after
		/// it, and a UTF-16BE file. In that last case a big-endian byte-order mark and ID are
		/// written in place of the text. Each case gives the same single message and leaves the
		/// grid unchanged.
		/// </summary>
		[Theory]
		[InlineData("ID,IP Address,Port No.\n1,10.0.0.1,80")]
		[InlineData("ID,IP Address,Port No.\n1,10.0.0.1,9000\n1,10.0.0.2,9000")]
		[InlineData("x\nID,IP Address,Port No.")]
		[InlineData("UTF-16BE")]
		public void CsvImportRefusesBadFilesAndKeepsTheGrid(string text)
		{
			Host host = OpenList("0", "01,7F000001,2135");
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
			byte[] bytes = text == "UTF-16BE" ? new byte[] { 0xFE, 0xFF, 0, (byte)'I', 0, (byte)'D' } : Encoding.GetEncoding(932).GetBytes(text);
			File.WriteAllBytes(file, bytes);
			Assert.Equal(new[] { "Import: The file cannot be imported." }, ClickLink(host, "linkImport", "ImportFileDialog", file));
			Assert.Equal(1, Table(host).Rows.Count);
			Assert.Equal("127.000.000.001", Row(host, 0)[1]);
		}
	}
}
