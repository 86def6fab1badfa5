/*
 * Writes radar points to a CSV file under an X,Y,dBZ header, one row per WriteData call; Close
 * must be called to flush and release the file.
 */
namespace BrameRo.RadarDecoding.CSVFileFormatter
{
    public class CSVFileManager
    {
        private System.IO.StreamWriter writer;
 
        public CSVFileManager(string fileName)
        {
            // Appends ".csv" to the name, so "scan" creates scan.csv, overwriting any existing
            // file.
            writer = new System.IO.StreamWriter(fileName + ".csv");
            writer.WriteLine("X,Y,dBZ");
        }

        public void WriteData(float lon, float lat, short level)
        {
            // Invariant formatting keeps a dot as the decimal separator, so commas only separate
            // columns.
            writer.WriteLine(lon.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + "," + lat.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + "," + level.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
        }

        public void Close()
        {
            writer.Close();
        }
    }
}
