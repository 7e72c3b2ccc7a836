/*
 * Writes numbered log entries to a text file in a chosen directory and, optionally, to the Unity
 * console. Initialize must run first. It sets the file path and resets the entry counter. If a
 * previous Log.txt exists, it archives it under a running number. Every public Log overload passes
 * its text to LogEntry, which formats it and adds one line to the file.
 */
using System;
using System.IO;
using UnityEngine;

namespace Titan
{
    public class Logger {
        private const string META_FILE_NAME = "Logs.meta";
        private const string OLD_LOGS_DIRECTORY = "Logs-old/";

        private static bool logToUnityConsole = true;

        public static bool LogToUnityConsole {
            get { return logToUnityConsole; }
            set { logToUnityConsole = value; }
        }

        private static string currentLogFilePath = "";
        private static Logger instance = null;
        private static int idCount = 0;
        private static object locker = new object();

        /// <summary>
        /// Calls to this method and to each public Log overload are removed at the call site unless
        /// ENABLE_LOGGING is defined there. Without Initialize, entries go to an empty file path.
        /// </summary>
        [System.Diagnostics.Conditional("ENABLE_LOGGING")]
        public static void Initialize(string fileDestinationDirectory){
            idCount = 0;
            // Reading the last character throws on an empty string, so the directory must be
            // non-empty.
            if(fileDestinationDirectory[fileDestinationDirectory.Length-1] != '/'){
                fileDestinationDirectory += "/";
            }

            string oldLogsDir = fileDestinationDirectory + OLD_LOGS_DIRECTORY;
            if(!Directory.Exists(oldLogsDir)){
                Directory.CreateDirectory(oldLogsDir);
            }

            string logFilePath = fileDestinationDirectory + "Log.txt";
            currentLogFilePath = logFilePath;
            if(File.Exists(logFilePath)){
                // Archive numbering example: if Logs.meta holds "2", the old log moves to
                // Log_3.txt and the meta file is rewritten to "3". With no meta file, the first
                // archive is Log_1.txt.
                int oldLogsCount = 1;
                if(File.Exists(oldLogsDir + META_FILE_NAME)){
                    // int.Parse throws if the meta file holds anything other than a whole number.
                    oldLogsCount = int.Parse(File.ReadAllText(oldLogsDir + META_FILE_NAME)) + 1;
                }
                File.WriteAllText(oldLogsDir + META_FILE_NAME, oldLogsCount.ToString());

                // File.Move throws if an archive of the same name already exists, for example
                // after the meta file was deleted.
                File.Move(logFilePath, oldLogsDir + "Log_" + oldLogsCount + ".txt");
            }
        }

        private static void LogEntry(LogType logType, string message) {
            // Time.time is seconds since startup, so 3725.4 shows as 01:02:05; hours count on past a
            // day, so 90000 shows as 25:00:00.
            TimeSpan currentTime = TimeSpan.FromSeconds(Time.time);
            string timeString = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)currentTime.TotalHours, currentTime.Minutes, currentTime.Seconds);

            if (logToUnityConsole) {
                // Exception entries use the same console call as errors. They differ only in the
                // type label written to the file.
                if (logType == LogType.Error){
                    Debug.LogError("#" + idCount + "\t" + message + "\n");
                }else if(logType == LogType.Warning){
                    Debug.LogWarning("#" + idCount + "\t" + message + "\n");
                }else if(logType == LogType.Exception){
                    Debug.LogError("#" + idCount + "\t" + message + "\n");
                }else {
                    Debug.Log("#" + idCount + "\t" + message + "\n");
                }
            }

            // A file line looks like "4 :: 01:02:05 :: Warning :: disk low".
            string file_str = idCount + " :: " + timeString + " :: " + logType + " :: " + message + "\n";

            // The lock keeps appends from separate threads from writing into the file at the same
            // time.
            lock(locker) {
                File.AppendAllText(currentLogFilePath, file_str);
            }

            // The counter advances only after both outputs, so the console and the file show the
            // same number.
            idCount++;
        }

        [System.Diagnostics.Conditional("ENABLE_LOGGING")]
        public static void Log(string message) {
            LogEntry(LogType.Info, message);
        }

        [System.Diagnostics.Conditional("ENABLE_LOGGING")]
        public static void Log(object message) {
            // The object overloads call ToString, so a null argument throws here.
            LogEntry(LogType.Info, message.ToString());
        }

        [System.Diagnostics.Conditional("ENABLE_LOGGING")]
        public static void LogError(string message) {
            LogEntry(LogType.Error, message);
        }
        
        [System.Diagnostics.Conditional("ENABLE_LOGGING")]
        public static void LogError(object message) {
            LogEntry(LogType.Error, message.ToString());
        }

        [System.Diagnostics.Conditional("ENABLE_LOGGING")]
        public static void LogWarning(string message) {
            LogEntry(LogType.Warning, message);
        }
        
        [System.Diagnostics.Conditional("ENABLE_LOGGING")]
        public static void LogWarning(object message) {
            LogEntry(LogType.Warning, message.ToString());
        }

        [System.Diagnostics.Conditional("ENABLE_LOGGING")]
        public static void LogException(string message) {
            LogEntry(LogType.Exception, message);
        }
        
        [System.Diagnostics.Conditional("ENABLE_LOGGING")]
        public static void LogException(object message) {
            LogEntry(LogType.Exception, message.ToString());
        }
    }

    /// <summary>
    /// The enum names appear as text in each file line through logType's default string form.
    /// </summary>
    enum LogType{
        Info,
        Warning,
        Error,
        Exception
    }
}
