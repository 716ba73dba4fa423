using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace NorbeRio
{
    public class LogHelper
    {

        /// <summary>
        /// Logs the exception
        /// </summary>
        /// <param name="exception"></param>
        public static string LogException(Exception exception)
        {
            // Formatted before the try, so the text is returned even when writing the log fails.
            // Write errors are swallowed.
            string formattedLog = GetFormattedMessage(exception);
            try
            {
                LogEntry logEntry = new LogEntry();
                logEntry.Categories.Add("General");
                logEntry.Severity = TraceEventType.Error;
                logEntry.Message = formattedLog;
                Logger.Write(logEntry);
            }
            catch (Exception)
            {
            }
            return formattedLog;
        }

        /// <summary>
        /// Not wrapped in a try, so Logger.Write failures reach the caller.
        /// </summary>
        public static void LogMessage(string message, string title = "message")
        {
            LogEntry logEntry = new LogEntry();

            logEntry.Categories.Add("General");
            logEntry.Severity = TraceEventType.Information;
            logEntry.Message = message;
            logEntry.Title = title;

            Logger.Write(logEntry);
        }

        /// <summary>
        /// Creating the Formatted log information from the exception.
        /// </summary>
        /// <param name="exception"></param>
        /// <param name="isWithoutSource"></param>
        /// <returns></returns>
        public static string GetFormattedMessage(Exception exception, bool isWithoutSource = false)
        {
            string source = string.Empty;
            List<string> messages = new List<string>();
            CheckAndAddExceptionMessage(exception, messages);
            if (messages.Count > 0)
            {
                // Outer "A" with inner "B" gives messages [A, B], so source is "B".
                source = messages[messages.Count - 1];
            }

            string formattedMessage = string.Empty;
            // With isWithoutSource, only that innermost message is returned.
            if (isWithoutSource)
            {
                formattedMessage = source;
            }
            else
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append("Exception Message:" + Environment.NewLine);
                stringBuilder.Append("~~~~~~~~~~~~~~~~~~~~~~~~~" + Environment.NewLine);
                stringBuilder.Append(source + Environment.NewLine + Environment.NewLine);
                stringBuilder.Append("Exception Source:" + Environment.NewLine);
                stringBuilder.Append("~~~~~~~~~~~~~~~~~~~~~~~~~" + Environment.NewLine);
                stringBuilder.Append(exception.Source + Environment.NewLine + Environment.NewLine);
                stringBuilder.Append("Stack Trace:" + Environment.NewLine);
                stringBuilder.Append("~~~~~~~~~~~~~~~~~~~~~~~~~" + Environment.NewLine);
                stringBuilder.Append(exception.StackTrace + Environment.NewLine + Environment.NewLine);
                formattedMessage = stringBuilder.ToString();
            }

            return formattedMessage;
        }

        /// <summary>
        /// To get the final exception message which is very useful to know the exact reason for the failure.
        /// </summary>
        /// <param name="exception"></param>
        /// <param name="messages"></param>
        private static void CheckAndAddExceptionMessage(Exception exception, List<string> messages)
        {
            if (exception != null)
            {
                messages.Add(exception.Message);
            }
            if (exception.InnerException != null)
            {
                CheckAndAddExceptionMessage(exception.InnerException, messages);
            }
        }

        /// <summary>
        /// This method will be called from all over the application where the exception has to be handled. 
        /// </summary>
        /// <param name="className">The class name of the exception is occured</param>
        /// <param name="methodName">The method name which we invoked at the time of the exception.</param>
        /// <param name="ex">Actual exception, which is caught in the try and catch method.</param>
        public static void HandleException(string className, string methodName, Exception ex)  
        {
            //To modify the actual exception to log the information about the class and method name and to throw the final output to the UI.
            var newEx = new Exception(ex.Message, ex);
            if (newEx.Source == null)
                newEx.Source = String.Empty;
            // Source becomes "Class: X, MethodName: Y", a newline, then the original source.
            newEx.Source = "Class: " + className + ", MethodName: " + methodName + Environment.NewLine + ex.Source;

            //Throw the custom exception up to the UI.
            throw newEx;
        }
    }    
}
