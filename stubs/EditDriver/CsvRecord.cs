// Stand-in for the host editor's driver base library (not the host itself): one line of a CSV file.
namespace EditDriver
{
	public class CsvRecord
	{
		public CsvRecord(string line)
		{
			Cols = line.Split(',');
		}

		public string[] Cols { get; }
	}
}
