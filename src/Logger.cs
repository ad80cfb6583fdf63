/*
 * Writes timestamped, indented lines to a log file, using a static class whose path state all
 * methods share. The static constructor builds the first file name from the application log name
 * and the start time, and creates the log folder. If no log path is set it throws, so the first
 * use of Logger fails. Every line goes through LogToFile, which first lets CheckFileSize move a
 * file larger than 1 MB aside into a numbered part. LogError writes an exception as a block of
 * lines and then renames the file with an _Error suffix.
 */
using System;
using System.IO;

namespace HOAutoUpdate2_PG
{
    public static class Logger
    {
        #region Public Fields

        /// <summary>
        /// Set at startup or at the latest rotation; the _Error rename in LogError changes only the
        /// path, not this name.
        /// </summary>
        public static string LogFileName
        {
            get { return _fileName; }
        }

        public static string LogFilePath
        {
            get { return _filePath; }
        }

        /// <summary>
        /// Each level adds four spaces before the text; FormatText ignores a negative value and
        /// LogError resets it to 0.
        /// </summary>
        public static int IndentLevel
        {
            get { return _indentLevel; }
            set { _indentLevel = value; }
        }

        // File size limit is 1MB
        private const long FILE_SIZE_LIMIT = 1048576;

        #endregion Public Fields

        #region Instantiaion of required variables

        static Logger()
        {
            // Counter for rotated parts, so the first split file ends in _PART1.
            _sequence = 1;
            // The pattern is day, month abbreviation, year, then hour_minute_second in 24-hour
            // form, so two runs started in the same second share one name and append to one file.
            _fileName = AppContext.ApplicationLogFileName + "_" + DateTime.Now.ToString("ddMMMyyyy_HH_mm_ss") + ".log";

            if (!String.IsNullOrEmpty(AppContext.ApplicationLogPath))
            {
                if (!Directory.Exists(AppContext.ApplicationLogPath))
                {
                    Directory.CreateDirectory(AppContext.ApplicationLogPath);
                }
                _filePath = Path.Combine(AppContext.ApplicationLogPath, _fileName);
            }
            else
            {
                throw new Exception("Application log path is not defined in Program.cs. Please define the same first.");
            }

            _currentLogLevel = 1;
        }

        #endregion Instantiaion of required variables

        #region Logging methods

        public static void LogToFile(string text)
        {
            logLevel = 0;

            // CheckFileSize runs before the writer opens, so a rotation happens first and the line
            // lands in the new file.
            if ((_currentLogLevel > 0) &&
                (_currentLogLevel >= logLevel) && CheckFileSize())
            {

                try
                {
                    // Opening and closing the file for every line lets CheckFileSize and LogError
                    // move it between writes.
                    using (StreamWriter sw = new StreamWriter(_filePath, true))
                    {
                        // Blank or whitespace-only text is written as is, with no timestamp or
                        // indent.
                        if (text.Trim().Length == 0)
                        {
                            sw.WriteLine(text);
                        }
                        else
                        {
                            sw.WriteLine(FormatText(text, _indentLevel));
                        }
                    }
                }
                catch (IOException e)
                {
                    string errMessage = String.Format("Error while writing to application log...\n\n{0}\n\n{1}", e.Message, e.StackTrace);
                }
            }
        }

        public static void LogSeparator()
        {
            // The 75 dashes pass through LogToFile, so they also get the timestamp and indent.
            LogToFile(new String('-', 75));
        }

        public static void LogError(Exception ex)
        {
            // Clamps the shared level itself, so later LogToFile calls also see 0.
            if (_indentLevel < 0)
            {
                _indentLevel = 0;
            }

            string indent = new string(' ', _indentLevel * 4);

            string timestamp = DateTime.Now.ToString("dd-MMM-yyyy hh:mm:ss tt> ") + indent;

            string _value;

            if (!string.IsNullOrEmpty(ex.StackTrace))
            {
                // Prefixes every stack-trace line with timestamp and indent; LogToFile adds its
                // own prefix as well, so the first line carries it twice.
                _value = timestamp + ex.StackTrace.Replace(Environment.NewLine, (Environment.NewLine + timestamp));
            }
            else
            {
                _value = timestamp;
            }

            // GetBaseException returns ex itself when there is no inner exception, so the two
            // messages match and the root-message line below is skipped.
            string rootExceptionMessage = ex.GetBaseException().Message;
            string exceptionMessage = ex.Message;

            LogSeparator();
            LogToFile("ERROR: ");
            LogSeparator();

            string iExceptionType = "";
            if (ex.InnerException != null)
            {
                iExceptionType = ex.InnerException.GetType().ToString();
            }

            string bExceptionType = "";
            if (ex.GetBaseException() != null)
            {
                bExceptionType = ex.GetBaseException().GetType().ToString();
            }

            LogToFile("Message: " + exceptionMessage);

            if (ex.InnerException != null)
            {
                LogToFile("INNER Exception Type: " + iExceptionType);
                LogToFile("INNER Exception Message: " + ex.InnerException.Message);
            }

            if (ex.GetBaseException() != null)
            {
                LogToFile("BASE Exception Type: " + bExceptionType);
                LogToFile("BASE Exception Message: " + ex.GetBaseException().Message);
            }

            if (rootExceptionMessage != exceptionMessage)
            {
                LogToFile("Root exception message: " + rootExceptionMessage);
            }

            LogToFile("Source: " + ex.Source);
            LogToFile("Target Site: " + (ex.TargetSite != null ? ex.TargetSite.ToString() : String.Empty));

            LogToFile("Stack Trace: ");
            LogToFile(_value);

            LogSeparator();

            //rename file because, you need to see the "Error" word in the name of the file...
            if (!_filePath.Contains("_Error"))
            {
                // For example, name.log becomes name_Error.log in the same folder.
                string _withoutExt = Path.GetFileNameWithoutExtension(_filePath);
                string _newFilePath = Path.Combine(Path.GetDirectoryName(_filePath), _withoutExt + "_Error.log");

                // If that name already exists the move is skipped, yet the path still switches, so
                // later lines append to the existing _Error file.
                if (!File.Exists(_newFilePath))
                {
                    File.Move(_filePath, _newFilePath);
                }

                _filePath = _newFilePath;
            }
        }
        #endregion

        #region local utility functions

        private static string FormatText(string text, int indentLevel)
        {
            string fullText = "";

            if (indentLevel > 0)
            {
                // Level 2 gives 8 spaces.
                fullText = new String(' ', indentLevel * 4);
            }

            fullText += text;

            // Uses a 12-hour clock with an AM/PM marker, unlike the 24-hour file name.
            return DateTime.Now.ToString("dd-MMM-yyyy hh:mm:ss tt> ") + fullText;
        }

        private static bool CheckFileSize()
        {
            // With no file yet there is nothing to rotate.
            if (!File.Exists(_filePath))
            {
                return true;
            }

            FileInfo _fi = new FileInfo(_filePath);

            // Only a size strictly above 1,048,576 bytes triggers the split.
            if (_fi.Length > FILE_SIZE_LIMIT)
            {
                // Split the file and create new active file
                string _part = Path.Combine(Path.GetDirectoryName(_filePath), Path.GetFileNameWithoutExtension(_filePath) + "_PART" + (_sequence++).ToString() + ".log");

                // The next StreamWriter creates a fresh file at the new path.
                _fi.MoveTo(_part);

                // Built from the application log name again, so an _Error suffix does not carry
                // over and a later LogError renames the new file.
                _fileName = AppContext.ApplicationLogFileName + "_" + DateTime.Now.ToString("ddMMMyyyy_HH_mm_ss") + ".log";
                _filePath = Path.Combine(AppContext.ApplicationLogPath, _fileName);
            }

            // Returns true in both cases, so the size check never blocks a write.
            return true;
        }

        #endregion local utility functions

        #region Local Fields

        private static string _fileName;
        private static string _filePath;
        private static int _indentLevel;
        private static int _currentLogLevel;

        /// <summary>
        /// Set to 0 on every LogToFile call and compared with _currentLogLevel.
        /// </summary>
        private static int logLevel;
        private static int _sequence;

        #endregion Local Fields
    }
}
