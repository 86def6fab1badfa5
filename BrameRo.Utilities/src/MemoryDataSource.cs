/*
 * Supplies file contents to SharpZipLib when adding an entry, as ZipUtility.AddToZip does. Each
 * GetSource call opens the named file on disk again for reading.
 */
using System.IO;
using System.Windows.Forms;

using ICSharpCode.SharpZipLib.Zip;


namespace BrameRo.Utilities
{
    public class MemoryDataSource : IStaticDataSource
    {
        #region Member Variables

        private string filename;

        #endregion


        #region Constructor

        public MemoryDataSource(string filename)
        {
            this.filename = filename;
        }

        #endregion


        #region Public Methods

        public Stream GetSource()
        {
            return File.OpenRead(filename);
        }

        #endregion
    }
}
