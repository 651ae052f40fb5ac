/*
 * Builds a tab-aligned block from the class, function and message and appends it, after a header
 * with the local date and time, to a log file named after the current second in a log folder under
 * the executable's folder. Any exception during formatting or writing is caught and dropped, so
 * logging never reaches the caller.
 */
using System;
using System.IO;
using System.Threading;

namespace valrovel.functions
{
    /// <summary>
    /// Writes an error report to a time-stamped text file in the log folder beside the
    /// executable.
    /// </summary>
    class errorhandling
    {
        string strErr;
        StreamWriter myWrite;
        folder myFolder;

        // Error handling
        public void SetErrorHandling(string strClass, string strFunction, string strMsg)
        {
            // The culture is set before the dates are formatted, so the file name and the long
            // date and time use en-US; it stays set on the calling thread afterwards.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                strErr = "CLASS:\t\t " + strClass + Environment.NewLine + Environment.NewLine;
                strErr += "FUNCTION:\t " + strFunction + Environment.NewLine + Environment.NewLine;
                strErr += "ALERT MESSAGE:" + Environment.NewLine + Environment.NewLine + strMsg;

                // Create log folder if missing
                if (!Directory.Exists(GetFolder() + "\\log"))
                {
                    Directory.CreateDirectory(GetFolder() + "\\log");
                }

                // Write to file
                myWrite = new StreamWriter(GetFolder() + "\\log\\wxengine_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".txt", true);
                myWrite.WriteLine("TELRETIA WEATHER ENGINE - LOG ALERT");
                myWrite.WriteLine("DATE OF LOG: " + DateTime.Now.ToLongDateString() + " - " + DateTime.Now.ToLongTimeString());
                myWrite.WriteLine("-----------------------------------------------------------------------------------------");
                myWrite.WriteLine(strErr);
                myWrite.Close();
            }
            catch
            {
            }
        }

        // Returns local application folder path
        private string GetFolder()
        {
            // A new folder object is made on each call, and an error report calls this up to three
            // times.
            myFolder = new folder();
            return myFolder.GetFolder();
        }
    }
}
