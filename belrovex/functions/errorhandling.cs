/*
 * Writes error reports as timestamped text files in a log folder beside the executable.
 * ErrorHandling composes a report from the class, function, build number and message, creates the
 * folder when it is absent and appends the report to a file. If any step throws, it hands the
 * composed text to SilentErrorHandling, which tries a second file with a different prefix and
 * swallows its own failures. Neither method passes an exception back to its caller.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;

namespace belrovex.functions
{
    class errorhandling
    {
        string strErr;
        string strBody;
        string strSubject;
        string strTo;
        StreamWriter myWrite;
        folder myFolder;

        // Error handling
        public void ErrorHandling(string strClass, string strFunction, string strMsg)
        {
            // Switches the calling thread to en-US, and the setting stays on that thread after
            // return; it fixes the format of the long date and time in the log header.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                // The report is built in the strErr field so that the catch blocks below can pass
                // on whatever text has been composed.
                strErr = "ALERT INFORMATION (PLEASE READ) - ";
                strErr += Environment.NewLine;
                strErr += Environment.NewLine;

                strErr += "CLASS:\t\t " + strClass;
                strErr += Environment.NewLine;
                strErr += Environment.NewLine;

                strErr += "FUNCTION:\t " + strFunction;
                strErr += Environment.NewLine;
                strErr += Environment.NewLine;

                strErr += "BUILD NO:\t " + globalsettings.BuildNumber;
                strErr += Environment.NewLine;
                strErr += Environment.NewLine;

                strErr += "ALERT MESSAGE:";
                strErr += Environment.NewLine;
                strErr += Environment.NewLine;
                strErr += strMsg;
                strErr += Environment.NewLine;
                strErr += Environment.NewLine;

                strErr += "ADDITIONAL ASSISTANCE:";
                strErr += Environment.NewLine;
                strErr += Environment.NewLine;
                strErr += "Click YES if you would like to submit this report to Contoso Software.";
                strErr += Environment.NewLine;
                strErr += Environment.NewLine;
                strErr += "For further assistance about this issue please contact support at:  support@contoso.example.";

                // Create log folder if missing
                if (!Directory.Exists(GetFolder() + "\\log"))
                {
                    // GetFolder is called once per path, and each call creates a fresh folder
                    // helper; the directory it returns is the same every time.
                    Directory.CreateDirectory(GetFolder() + "\\log");
                }

                // Write to file; a second report within the same second is appended to it
                myWrite = new StreamWriter(GetFolder() + "\\log\\wxforce_" + DateTime.Now.Year + ConvertString(DateTime.Now.Month.ToString()) + ConvertString(DateTime.Now.Day.ToString()) + "_" + ConvertString(DateTime.Now.Hour.ToString()) + ConvertString(DateTime.Now.Minute.ToString()) + ConvertString(DateTime.Now.Second.ToString()) + ".txt", true);
                myWrite.WriteLine("TELRETIA WEATHER FORCE 2020 - LOG ALERT");
                myWrite.WriteLine("DATE OF LOG: " + DateTime.Now.ToLongDateString() + " - " + DateTime.Now.ToLongTimeString());
                myWrite.WriteLine("-----------------------------------------------------------------------------------------");
                myWrite.WriteLine(strErr);
                myWrite.Close();

            }
            catch (System.Net.WebException)
            {
                // A failed write falls back to the silent log, which receives the composed report
                // rather than the caller's raw message, so the class, function and build details
                // are kept.
                SilentErrorHandling(strClass, strFunction, strErr);
            }
            catch (Exception)
            {
                SilentErrorHandling(strClass, strFunction, strErr);
            }
        }

        // In case error is undefined in calling class
        public void SilentErrorHandling(string strClass, string strFunction, string strMsg)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            // Uses the same timestamp naming as ErrorHandling but a different prefix, so the
            // fallback goes to a separate file. When the log folder is missing, the StreamWriter
            // constructor throws and the empty catch drops the report without notice.
            try
            {
                // Write to file
                myWrite = new StreamWriter(GetFolder() + "\\log\\envforce_" + DateTime.Now.Year + ConvertString(DateTime.Now.Month.ToString()) + ConvertString(DateTime.Now.Day.ToString()) + "_" + ConvertString(DateTime.Now.Hour.ToString()) + ConvertString(DateTime.Now.Minute.ToString()) + ConvertString(DateTime.Now.Second.ToString()) + ".txt", true);
                myWrite.WriteLine("TELRETIA WEATHER FORCE 2020 - SILENT LOG ALERT");
                myWrite.WriteLine("DATE OF LOG: " + DateTime.Now.ToLongDateString() + " - " + DateTime.Now.ToLongTimeString());
                myWrite.WriteLine("-----------------------------------------------------------------------------------------");
                myWrite.WriteLine(strMsg);
                myWrite.Close();
            }
            catch
            {
            }
        }

        // Formats number string to 2 characters unless year
        private string ConvertString(string strVal)
        {
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            // Pads single-digit values with a leading zero, so month 3 becomes "03" while 12 is
            // returned unchanged; the year is passed in without this call and keeps its own
            // digits.
            if (strVal.Length == 1)
            {
                strVal = "0" + strVal;
            }
            return strVal;
        }

        // Returns local application folder path
        private string GetFolder()
        {
            myFolder = new folder();
            return myFolder.GetFolder();
        }
    }
}
