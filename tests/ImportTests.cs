/*
 * Imports tag lists into a new tag data from the machine screen and checks the resulting tags,
 * data types and log. Import opens the screen and lets TagFileTests.New run the list's ImportTags.
 * It answers every dialog: the TagImportForm gets the file name and closes by its Accept result,
 * and every other form closes with OK. The tests cover tab-separated variable lists and XML tag
 * files, column detection by title, refused files, an export round trip, and data types the driver
 * rejects.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using KEY_KETH.Example;
using Xunit;

namespace KEY_KETH.Tests
{
	public class ImportTests
	{
		/// <summary>
		/// The English header row; the data rows below it use the same column order.
		/// </summary>
		private const string Titles = "Module name\tVariable name\tData type\tAssigned devices\tRetain\tInitial value\tConstant\tComment 1";

		private static string Write(string extension, string text)
		{
			// A new GUID name for each file keeps tests from reading each other's files.
			string path = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid() + extension);
			File.WriteAllText(path, text, Encoding.UTF8);
			return path;
		}

		private static string Rows(params string[] rows)
		{
			return string.Join("\n", rows);
		}

		/// <summary>Imports a file through the tag list of a new tag data; returns the messages shown and the tag file.</summary>
		private static List<string> Import(string path, out TagFile file)
		{
			Host host = Screens.Open("guimachinelan", TagFileTests.Node);
			List<string> shown = new List<string>();
			// result is set inside the callback and handed out after New returns.
			TagFile result = null;
			TagFileTests.New(host, list =>
			{
				result = list.MainInfoControl.TagFile;
				// Screens.Dialogs runs ImportTags and passes each form it opens to the handler.
				// Messages from both the outer run and the form's Accept are gathered into shown.
				shown.AddRange(Screens.Dialogs(() => Screens.Call(list.MainInfoControl, "ImportTags"), form =>
				{
					TagImportForm import = form as TagImportForm;
					if (import == null)
					{
						form.DialogResult = DialogResult.OK;
						return;
					}
					import.ImportControl.FileName = path;
					bool accepted = false;
					shown.AddRange(Screens.Ok(() => accepted = import.Accept()));
					// The dialog result follows Accept, so a refused file closes the form with
					// Cancel.
					form.DialogResult = accepted ? DialogResult.OK : DialogResult.Cancel;
				}));
			});
			file = result;
			return shown;
		}

		private static string Tags(TagFile file)
		{
			// Gives one entry per tag, in AllTags order: name, type name, address text and
			// comment.
			return string.Join("; ", file.AllTags.Cast<TagInfo>().Select(t => t.Name + ":" + t.TypeName + ":" + file.GetAddressText(t) + ":" + t.Comment));
		}

		[Fact]
		public void VariableListBringsInGlobalTagsArraysAndStrings()
		{
			TagFile file;
			List<string> shown = Import(Write(".txt", Rows(Titles,
				"Global\tSpeed\tINT\tDM100\t\t\tFALSE\tmotor speed",
				"Global\tRun\tBOOL\tR100\t\t\tFALSE\t",
				"Global\tTotal\tDINT\tDR200\t\t\tFALSE\t",
				"Global\tLine[0]\tINT\tDM0\t\t\tFALSE\t",
				"Global\tLine[1]\tINT\tDM1\t\t\tFALSE\t",
				"Global\tLine[2]\tINT\tDM2\t\t\tFALSE\t",
				"Global\tGrid[0,0]\tINT\tEM0\t\t\tFALSE\t",
				"Global\tGrid[1,1]\tINT\tEM3\t\t\tFALSE\t",
				"Global\tText\tSTRING[10]\tDM300\t\t\tFALSE\t",
				"Global\tTitle\tSTRING[10]\tDM310\t\t\tFALSE\t",
				"Global\tst.a\tINT\tDM20\t\t\tFALSE\t",
				"Global\tLimit\tINT\tDM5\t\t\tTRUE\t",
				"Global\tT1\tTIMER\t\t\t\tFALSE\t",
				"Global\tX\tFOO\t\t\t\tFALSE\t",
				"Module1\tLocal\tINT\tDM7\t\t\tFALSE\t")), out file);

			// Line[0..2] and Grid[0,0]/[1,1] each fold into one ARRAY tag at their first address.
			// Both STRING[10] rows share one STRING(10) type, st.a becomes st$a, and DR200 shows
			// as R200.
			Assert.Equal("Run:BOOL:R100:; Speed:INT:DM100:motor speed; st$a:INT:DM20:; Total:DINT:R200:; Line:ARRAY[0..2] OF INT:DM0:; Grid:ARRAY[0..1,0..1] OF INT:EM0:; Text:STRING(10):DM300:; Title:STRING(10):DM310:", Tags(file));
			Assert.Equal(new[] { "STRING(10)", "ARRAY[0..2] OF INT", "ARRAY[0..1,0..1] OF INT" }.OrderBy(n => n), file.DataTypes.Cast<TagDataType>().Select(t => t.Name).OrderBy(n => n));
			string log = shown.Single();
			// Of the twelve distinct tags, four are left out: the constant Limit, T1, X and the
			// Module1 row. The three new types are STRING(10) and the two arrays.
			Assert.Contains("DataType: 3 succeeded, 2 failed", log);
			Assert.Contains("Tag: 8 succeeded, 4 failed", log);
			Assert.Contains("A constant cannot be imported (INT).", log);
			Assert.Contains("The data type TIMER is not supported.", log);
			Assert.Contains("Only global variables can be imported (INT).", log);
		}

		[Fact]
		public void ColumnsAreFoundByTheirTitlesElseTheDefaultsAreTakenWithAWarning()
		{
			TagFile file;
			// Japanese titles in a shuffled order are matched to their columns. Name, comment,
			// type and address are read from where the titles place them, and the module value
			// グローバル still passes as global.
			Import(Write(".txt", Rows("変数名\tコメント1\tデータ型\t割付先\tモジュール名\ta\t定数\tb", "Speed\tmotor\tINT\tDM1\tグローバル\t\tFALSE\t")), out file);
			Assert.Equal("Speed:INT:DM1:motor", Tags(file));

			// When no title matches, the default column order is used, and the first message shown
			// is the analysis note.
			List<string> shown = Import(Write(".txt", Rows("a\tb\tc\td\te\tf\tg\th", "Global\tSpeed\tINT\tDM1\t\t\tFALSE\tmotor")), out file);
			Assert.Equal("Speed:INT:DM1:motor", Tags(file));
			Assert.StartsWith("Analysing Import file: ", shown[0]);
		}

		/// <summary>
		/// A seven-column list and a file that cannot be opened each give one message naming the
		/// path, and import no tags.
		/// </summary>
		[Theory]
		[InlineData("Module name\tVariable name\tData type\tAssigned devices\tConstant\tComment 1\tx\nGlobal\tSpeed\tINT\tDM1\tFALSE\t\t")]
		[InlineData(null)]
		public void AListWithTooFewColumnsOrThatCannotBeReadIsRefused(string text)
		{
			TagFile file;
			// The test never writes missing.txt, so reading it fails.
			string path = text == null ? Path.Combine(Path.GetTempPath(), "missing.txt") : Write(".txt", text);
			List<string> shown = Import(path, out file);
			Assert.Equal(new[] { "Import tags: The file cannot be imported: " + path }, shown);
			Assert.Empty(file.AllTags);
		}

		[Fact]
		public void ExportedXmlImportsBackTheSameTagsTypesAndDeviceItems()
		{
			TagFile source;
			Import(Write(".xml", @"<TagFile Name='a' Model='129'>
  <DataType Name='Motor' Kind='STRUCT'><Member Name='Speed' Type='INT'><Address>DM10</Address></Member><Member Name='Run' Type='BOOL'><Address>R5</Address></Member></DataType>
  <DataType Name='STRING(4)' Kind='STRING' Size='32' />
  <DataType Name='ARRAY[1..3] OF INT' Kind='ARRAY' BaseType='INT'><Dim Lower='1' Upper='3' /></DataType>
  <Tag Name='M1' Type='Motor' Comment='first'><Address>DM10</Address></Tag>
  <Tag Name='Flag' Type='BOOL'><Address>MR12</Address></Tag>
  <Tag Name='Table' Type='ARRAY[1..3] OF INT'><Address>DM40</Address></Tag>
  <Tag Name='Name' Type='STRING(4)'><Address>DM50</Address></Tag>
  <Tag Name='Lost' Type='INT' />
  <Tag Name='Free' Type='INT'><Address></Address></Tag>
</TagFile>"), out source);
			// Lost has no Address element and is dropped. Free has an empty Address and is kept
			// with no address text.
			Assert.Equal("Flag:BOOL:MR12:; Free:INT::; M1:Motor:DM10:first; Table:ARRAY[1..3] OF INT:DM40:; Name:STRING(4):DM50:", Tags(source));
			TagDataType motor = (TagDataType)source.DataTypes["Motor"];
			// The struct's SubInfo is the driver's structure type, and member addresses are kept,
			// so Run maps to R5.
			Assert.IsType<BradeVel.Drivers.KEY_KETH.TagData.KEY_KETH_StructureInfo>(motor.SubInfo);
			Assert.Equal("R5", source.GetAddressText((TagInfo)motor.MemberList[1]));

			string exported = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid() + ".xml");
			// Exporting and then importing again must give the same tag lines and the same address
			// bytes for every tag.
			source.Export(exported);
			Assert.Contains("<Address>MR12</Address>", File.ReadAllText(exported));
			TagFile copy;
			Import(exported, out copy);
			Assert.Equal(Tags(source), Tags(copy));
			Assert.Equal(source.AllTags.Cast<TagInfo>().Select(t => (byte[])source.GetAddressInfo(t)), copy.AllTags.Cast<TagInfo>().Select(t => (byte[])copy.GetAddressInfo(t)));
			Assert.Equal("R5", copy.GetAddressText((TagInfo)((TagDataType)copy.DataTypes["Motor"]).MemberList[1]));
		}

		[Fact]
		public void DataTypesThatBreakTheDriversRulesAreLoggedAndLeftOut()
		{
			TagFile file;
			List<string> shown = Import(Write(".xml", @"<TagFile Name='a' Model='129'>
  <DataType Name='Good' Kind='STRUCT'><Member Name='a' Type='INT'><Address>DM1</Address></Member></DataType>
  <DataType Name='Twice' Kind='STRUCT'><Member Name='a' Type='INT'><Address>DM1</Address></Member><Member Name='a' Type='INT'><Address>DM2</Address></Member></DataType>
  <DataType Name='BadMember' Kind='STRUCT'><Member Name='1a' Type='INT'><Address>DM1</Address></Member></DataType>
  <DataType Name='NoAddress' Kind='STRUCT'><Member Name='a' Type='INT' /></DataType>
  <DataType Name='Empty' Kind='STRUCT' />
  <DataType Name='TIMER' Kind='STRUCT'><Member Name='a' Type='INT'><Address>DM1</Address></Member></DataType>
  <DataType Name='ARRAY[0..1] OF WORD' Kind='ARRAY' BaseType='WORD'><Dim Lower='0' Upper='1' /></DataType>
  <DataType Name='Seven' Kind='ARRAY' BaseType='INT'><Dim Lower='0' Upper='1' /><Dim Lower='0' Upper='1' /><Dim Lower='0' Upper='1' /><Dim Lower='0' Upper='1' /><Dim Lower='0' Upper='1' /><Dim Lower='0' Upper='1' /><Dim Lower='0' Upper='1' /></DataType>
  <DataType Name='Six' Kind='ARRAY' BaseType='INT'><Dim Lower='0' Upper='1' /><Dim Lower='0' Upper='1' /><Dim Lower='0' Upper='1' /><Dim Lower='0' Upper='1' /><Dim Lower='0' Upper='1' /><Dim Lower='0' Upper='1' /></DataType>
  <DataType Name='STRING(255)' Kind='STRING' Size='2040' />
  <DataType Name='STRING(256)' Kind='STRING' Size='2048' />
  <DataType Name='Range' Kind='SUBRANGE' BaseType='INT' Low='0' High='10' />
  <DataType Name='Colour' Kind='ENUM' />
  <DataType Name='Other' Kind='ALIAS' />
  <DataType Name='Ref' Kind='POINTER' />
</TagFile>"), out file);
			// Only Good, Six and STRING(255) are kept. The other twelve are a repeated member, a
			// member name starting with a digit, a member with no address, an empty struct, the
			// name TIMER, a WORD array, seven dimensions, STRING(256), and the subrange, enum,
			// alias and pointer kinds.
			Assert.Equal(new[] { "Good", "Six", "STRING(255)" }, file.DataTypes.Cast<TagDataType>().Select(t => t.Name));
			Assert.Contains("DataType: 3 succeeded, 12 failed", shown.Single());
		}
	}
}
