/*
 * Does all its work in the constructor: creating an instance makes the backup folder if needed and
 * copies norviro.db and rexwxforce.db into it.
 */
using System;
using System.IO;
using System.Threading;

namespace belrovex.functions
{
    /// <summary>
    /// Copies both database files into the backup folder beside them when it is created.
    /// </summary>
    class backups
    {
        folder myFolder;
        errorhandling myErr;

        public backups()
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                if (!Directory.Exists(GetFolder() + "\\backup"))
                {
                    Directory.CreateDirectory(GetFolder() + "\\backup");
                }
                // The true flag overwrites the previous copy. If this first copy throws, the catch
                // skips the second, so the two backups can come from different runs.
                File.Copy(GetFolder() + "\\norviro.db", GetFolder() + "\\backup\\norviro.db", true);
                File.Copy(GetFolder() + "\\rexwxforce.db", GetFolder() + "\\backup\\rexwxforce.db", true);
            }
            catch (Exception ex)
            {
                myErr = new errorhandling();
                myErr.ErrorHandling("backups.cs", "backups()", ex.ToString());
            }
        }

        // Returns local application folder path
        private string GetFolder()
        {
            myFolder = new folder();
            return myFolder.GetFolder();
        }
    }
}
