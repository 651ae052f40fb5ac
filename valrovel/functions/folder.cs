using System.IO;
using System.Windows.Forms;

namespace valrovel.functions
{
    /// <summary>
    /// Gives the folder of the running executable, where the engine writes its weather files and
    /// logs.
    /// </summary>
    class folder
    {
        string strDir;
        FileInfo myFile;

        // Returns current executable folder path
        public string GetFolder()
        {
            myFile = new FileInfo(Application.ExecutablePath);
            strDir = myFile.DirectoryName;
            return strDir;
        }
    }
}
