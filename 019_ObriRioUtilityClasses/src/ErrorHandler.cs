/*
 * Shows error messages in an OK message box, looking up the text for a numeric code in the
 * embedded ErrorMessages resources and optionally adding an exception's message and the tail of
 * its stack trace. All members are static and the constructor is private, so the class is used
 * without instances.
 */
using System;
using System.Text;
using System.Windows.Forms;

using System.Resources;
using System.Reflection;

namespace ObriRio.UtilityClasses
{
    public class ErrorHandler
    {

        /// <summary>Named error numbers for callers that pass them as (int)ErrorCode.X; the number is a
        /// free one chosen here, as no message for it is known.</summary>
        public enum ErrorCode { RaffleError = 169 }

        private ErrorHandler()
        { }

        public static void Trace(Exception e)
        {

        }
        public static void Trace(string message)
        {

        }


        public static void ReportError(int error)
        {
            string message = "Error 0";
            try
            {
                // Resource keys are the code with a leading underscore, e.g. 103 becomes "_103".
                string key = "_" + error.ToString();

                ResourceManager res_man = new ResourceManager("ObriRio.UtilityClasses.ErrorMessages", Assembly.GetExecutingAssembly());

                string errorMessage = res_man.GetString(key);
                
                message = String.Format("Error {0}. {1}", error, errorMessage);
            }
            catch { }
            finally
            {
                // The box is shown in finally, so it appears even when the lookup throws; any
                // failure in the try leaves the fallback text "Error 0".
                Utilities.OkMessageBox(message, MessageBoxIcon.Error);
            }
        }

        public static void ReportError(int error, Exception e)
        {
            string message = "Error 0";
            try
            {
                string key = "_" + error.ToString();

                ResourceManager res_man = new ResourceManager("ObriRio.UtilityClasses.ErrorMessages",
                    Assembly.GetExecutingAssembly());

                string errorMessage = res_man.GetString(key);

                string stackTrace = e.StackTrace;
                // Keeps the last 50 characters: a 120-character trace starts at index 70, while
                // any trace under 51 characters is shown whole. A null exception or null
                // StackTrace throws here and the box falls back to "Error 0".
                int substringIndex = stackTrace.Length - 50;
                if (stackTrace.Length < 51)
                    substringIndex = 0;

                message = String.Format("Error {0}. {1}\n\n{2}\n\n...{3}", error, errorMessage, 
                    e.Message, stackTrace.Substring(substringIndex));
            }
            catch { }
            finally
            {
                Utilities.OkMessageBox(message, MessageBoxIcon.Error);
            }
        }

    }
}
