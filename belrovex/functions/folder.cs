/*
 * Resolves the directory that holds the running executable; the other helpers append log, database
 * and icon paths to it.
 */
using System.IO;
using System.Windows.Forms;

namespace belrovex.functions
{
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
