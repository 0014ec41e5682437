/*
 * Manages the local Firebird database server through its Windows service
 * "FirebirdServerDefaultInstance": checking, starting, stopping and restarting it, running its
 * installer and copying UDF libraries beside it. The server folder is found by asking WMI for the
 * service's command line and cutting it at "bin\fbserver.exe", which gives the aliases.conf path
 * the other path-based methods start from. WriteDatabaseToAliasesConf edits the "obririodb" entry
 * in that file by writing a temporary copy and swapping it in, and RemoveDatabaseFromAliasesConf
 * uses it to delete the entry. Most failures come back as false, empty strings or out error text
 * and go to the optional log provider.
 */
using System;
using System.ServiceProcess;
using System.Management;
using System.Windows.Forms;
using System.IO;

using System.Diagnostics;
using System.Text;

namespace ObriRio.UtilityClasses
{
    public class FireBirdProvider
    {
        /// <summary>
        /// Both providers may be null; Log and GetString check them before use.
        /// </summary>
        private ILogProvider log;
        private ILanguageProvider language;

        public FireBirdProvider(ILogProvider log, ILanguageProvider language)
        {
            this.log = log;
            this.language = language;
        }

        /// <summary>
        /// Returns true once a start has been requested or the service is already running; it does
        /// not wait for the Running state. On an exception, error holds its message.
        /// </summary>
        public bool StartFirebird(out string error)
        {
            error = "";
			try
			{
                ServiceController sc = GetFirebirdService(out error);
                if (sc == null)
                {
                    error = "firebirdService is null";
                    return false;
                }
                if (sc.Status != ServiceControllerStatus.Running)
                    sc.Start();
                
                return true;
			}
			catch (Exception e)
			{
                error = e.Message;
                Log("StartFirebird: " + e.Message);
                return false;
			}
        }

        /// <summary>
        /// Creating a ServiceController does not contact the service manager, so this returns a
        /// controller even when the service is absent; a missing service shows up as an exception
        /// when a property such as Status is first read.
        /// </summary>
        public ServiceController GetFirebirdService(out string error)
        {
            error = "";
            try
            {
                ServiceController controller = new ServiceController("FirebirdServerDefaultInstance");
                return controller;
            }
            catch (Exception e)
            {
                error = e.Message;
                Log("GetFirebirdService " + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Removes "aliases.conf" from the alias path, leaving the folder with its trailing
        /// backslash, e.g. "C:\Firebird\aliases.conf" gives "C:\Firebird\"; any failure yields an
        /// empty string.
        /// </summary>
        public string GetInstallationPath()
        {
            try
            {
                string installationPath = "";

                string error;
                string aliasesPath = GetAliasesPath(out error);
                if (error == "")
                    installationPath = aliasesPath.Replace("aliases.conf", "");

                return installationPath;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Returns "" with a message in error when the service, its registered path or the expected
        /// executable name is not found.
        /// </summary>
        public string GetAliasesPath(out string error)
        {
            error = "";
            
            ServiceController firebirdService = GetFirebirdService(out error);
            if (firebirdService == null)
            {
                error = "firebird service was not found";
                return "";
            }

            error = "";
            

            // Reading DisplayName is outside any try, so an exception from querying the service
            // propagates to the caller; GetInstallationPath wraps this method in a catch.
            string firebirdServicePath = GetServicePath(firebirdService.DisplayName);
            if (firebirdServicePath == "")
            {
                error = "firebirdServicePath was not found";
                return "";
            }
            
            // Quotes are removed before matching, and the match is case-sensitive, so a path
            // written as "BIN\FBSERVER.EXE" is rejected.
            firebirdServicePath = firebirdServicePath.Replace("\"", "");
            if (firebirdServicePath.IndexOf(@"bin\fbserver.exe") == -1)
            {
                error = "firebirdServicePath did not end bin\\fbserver.exe -s";
                return "";
            }

            try
            {
                // Example: "\"C:\Firebird\bin\fbserver.exe\" -s" becomes
                // "C:\Firebird\bin\fbserver.exe -s", the match is found at the index of "bin", and
                // the text before it plus "aliases.conf" gives "C:\Firebird\aliases.conf".
                int pos = firebirdServicePath.IndexOf(@"bin\fbserver.exe");
                return firebirdServicePath.Substring(0, pos) + "aliases.conf";
            }
            catch (Exception e)
            {
                Log("GetAliasesPath " + e.Message);
                error = e.Message;
                return "";
            }
            
        }

        /// <summary>
        /// Removes the obririodb alias. The service restarts only when the alias was present, so
        /// the server drops the stale alias.
        /// </summary>
        public bool RemoveDatabaseFromAliasesConf()
        {
            bool databaseWasInAliasesFile = false;

            string error;
            string aliasesPath = GetAliasesPath(out error);
            // An empty path means the lookup failed; the file is left alone and false is returned.
            if (aliasesPath != "")
            {
                // Passing "" as the database path selects the writer's delete mode.
                bool remove = WriteDatabaseToAliasesConf("", aliasesPath, out databaseWasInAliasesFile);
                if (databaseWasInAliasesFile)
                    RestartFirebird();
                
                return remove;
            }
            else
            {
                return false;
            }
        }

        

        /// <summary>
        /// Overload that discards whether the entry was present.
        /// </summary>
        public bool WriteDatabaseToAliasesConf(string databaseFilePath, string aliasesPath)
        {
            bool databaseWasInAliasesFile;
            return WriteDatabaseToAliasesConf(databaseFilePath, aliasesPath, out databaseWasInAliasesFile);
        }

        /// <summary>
        /// Rewrites the alias file through a ".tmp" copy and swaps it in. Every line containing
        /// "obririodb" is replaced by one "obririodb = path" line. An empty databaseFilePath
        /// deletes those lines instead. If no such line exists, the entry is appended.
        /// </summary>
        public bool WriteDatabaseToAliasesConf(string databaseFilePath, string aliasesPath, out bool databaseWasInAliasesFile)
        {
            databaseWasInAliasesFile = false;

            string databaseNameAndPath = string.Format("obririodb = {0}", databaseFilePath);

            FileStream fileStream = null;
            StreamReader reader = null;
            FileStream fileStreamNew = null;
            StreamWriter writer = null; 
            try
            {
                // OpenOrCreate lets a missing alias file be read as empty, so the new entry
                // becomes the only line of the written file.
                fileStream = new FileStream(aliasesPath, FileMode.OpenOrCreate, FileAccess.Read);
            }
            catch (Exception exception)
            {
                Log("WriteDatabaseToAliasesConf " + exception.Message);
                // Each setup step reports its own code from 103 to 106 through ReportError, which
                // shows a message box, and closes the streams opened by the earlier steps.
                ErrorHandler.ReportError(103, exception);
                return false; 
            }

            try
            {
                reader = new StreamReader(fileStream);
            }
            catch (Exception exception)
            {
                Log("WriteDatabaseToAliasesConf2 " + exception.Message);
                fileStream.Close();
                ErrorHandler.ReportError(104, exception);
                return false; 
            }
            
            try
            {
                fileStreamNew = new FileStream(aliasesPath + ".tmp", FileMode.Create,
                    FileAccess.Write);
            }
            catch (Exception exception)
            {
                Log("WriteDatabaseToAliasesConf2 " + exception.Message);
                reader.Close();
                fileStream.Close();
                ErrorHandler.ReportError(105, exception);
                return false; 
            }

            try
            {
                // The writer uses Encoding.Default, while the reader decodes with StreamReader's
                // default of UTF-8 unless a byte order mark says otherwise.
                writer = new StreamWriter(fileStreamNew, Encoding.Default);
            }
            catch (Exception except)
            {
                Log("WriteDatabaseToAliasesConf3 " + except.Message);
                reader.Close();
                fileStream.Close();
                fileStreamNew.Close();
                ErrorHandler.ReportError(106, except);
                return false; 
            }

            bool databasePathReplaced;
            string tmp;
            try
            {
                databasePathReplaced = false;
                tmp = "";
                while ((tmp = reader.ReadLine()) != null)
                {
                    // Matching is a plain substring test, so a line such as "#obririodb" or
                    // "obririodb2 = x" is also replaced or dropped.
                    if (tmp.Contains("obririodb"))
                    {
                        databaseWasInAliasesFile = true;
                        databasePathReplaced = true;
                    
                        if (databaseFilePath != "")
                            writer.WriteLine(databaseNameAndPath); //else database name is removed
                    }
                    else
                        writer.WriteLine(tmp);
                }

                // The entry is appended only when no matching line was seen; in delete mode
                // nothing is written.
                if (!databasePathReplaced)
                {
                    if (databaseFilePath != "")
                        writer.WriteLine(databaseNameAndPath);
                }
            }
            catch
            {
                // On a read or write error the partial .tmp file is deleted and the original alias
                // file stays as it was.
                Log("WriteDatabaseToAliasesConf4");
                reader.Close();
                fileStream.Close();
                writer.Close();
                fileStreamNew.Close();
                try
                {
                    File.Delete(aliasesPath + ".tmp");
                }
                catch (Exception e) { ErrorHandler.Trace(e); }
                return false;
            }

            // Both files are closed before the swap: the open source stream would block
            // File.Delete, and closing the writer pushes its buffered text into the .tmp file.
            reader.Close();
            fileStream.Close();

            fileStreamNew.Flush();
            writer.Close();
            fileStreamNew.Close();

            try
            {
                // Between this Delete and the Move only the .tmp copy holds the data; if the Move
                // fails (code 108), the content stays under the .tmp name.
                File.Delete(aliasesPath);
            }
            catch (Exception exception)
            {
                Log("WriteDatabaseToAliasesConf5 " + exception.Message);
                ErrorHandler.ReportError(107, exception);
                return false;
            }
            
            try 
            {
                File.Move(aliasesPath + ".tmp", aliasesPath);
            }
            catch (Exception exception)
            {
                Log("WriteDatabaseToAliasesConf6 " + exception.Message);
                ErrorHandler.ReportError(108, exception);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs a WQL query on Win32_Service for the display name and returns the PathName of the
        /// first match, or "" when nothing matches or the query throws.
        /// </summary>
        public string GetServicePath(string serviceDisplayName)
        {
            string servicePath = "";
            try
            {
                using (ManagementObjectSearcher srch = new ManagementObjectSearcher(
                    "SELECT PathName from Win32_Service where DisplayName =\"" + EscapeWqlString(serviceDisplayName) + "\""
                    ))
                {
                    foreach (ManagementObject mgtObject in srch.Get())
                    {
                        servicePath = mgtObject["PathName"].ToString();
                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                Log("GetServicePath " + exception.Message);
                ErrorHandler.Trace(exception);
            }

            return servicePath;
        }

        /// <summary>
        /// Escapes a value for a double-quoted WQL string literal: backslashes are doubled and
        /// quotes get a backslash, so My "Svc" becomes My \"Svc\"; null is returned unchanged.
        /// </summary>
        private static string EscapeWqlString(string value)
        {
            if (value == null)
                return value;
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        public void InstallFirebird()
        {
            // The text comes from the language provider and is empty when none was given.
            Utilities.OkMessageBox(GetString("FIREBIRD_INSTALL_INFO.Text"), MessageBoxIcon.Asterisk);
            
            Process myProcess = new Process();
            myProcess.EnableRaisingEvents = true;
            myProcess.StartInfo.FileName = Application.StartupPath + "\\FirebirdInstall.exe";

            string path = Application.StartupPath;
            // Installs silently into a Firebird folder at the root of the application's drive: a
            // startup path of "D:\Apps\ObriRio" yields /DIR="D:\Firebird".
            myProcess.StartInfo.Arguments = "/SILENT /DIR=\"" + path.Substring(0, path.IndexOf("\\")) + "\\Firebird\"";
            myProcess.Start();

            // Blocks until the installer exits, so the UDF copy runs against the installed
            // service's folder.
            myProcess.WaitForExit();

            InstallUdfsToFirebirdPath();
            return;
        }

        public bool InstallUdfsToFirebirdPath()
        {

            bool delim = false;
            string error = "";
            string aliasesPath = GetAliasesPath(out error);
            
            if (error.Equals("") && aliasesPath.Length > 0)
            {
                // The UDF folder sits beside aliases.conf: "C:\Firebird\aliases.conf" is cut after
                // its last backslash to "C:\Firebird\" and "UDF" is appended.
                string pathtoWrite = aliasesPath.Substring(0, aliasesPath.LastIndexOf("\\") + 1) + "UDF";
                try
                {
                    // Both bundled libraries are copied with overwrite; true is returned only if
                    // both copies succeed, and a failure on the second leaves the first one
                    // copied.
                    File.Copy(Application.StartupPath + "\\udf\\WakeupUdf.dll", pathtoWrite + "\\WakeupUdf.dll", true);
                    File.Copy(Application.StartupPath + "\\udf\\ib_udf.dll", pathtoWrite + "\\ib_udf.dll", true);
                    delim = true;
                }
                catch (Exception except)
                {
                    Log("InstallUdfsToFirebirdPath " + except.Message);
                    delim = false;
                }
            }

            return delim;
        }

        public bool IsUdfsInstalled()
        {
            bool isUdfInstalled = false;
            string error = "";
            string aliasesPath = GetAliasesPath(out error);
            // Returns true only when WakeupUdf.dll exists with the same FileVersion as the bundled
            // copy and ib_udf.dll exists; ib_udf.dll is not version-checked.
            if (error.Equals("") && aliasesPath.Length > 0)
            {
                string path2 = aliasesPath.Substring(0, aliasesPath.LastIndexOf("\\") + 1) + "UDF";
                // GetFiles is outside any try, so a missing UDF folder throws out of this method.
                DirectoryInfo di = new DirectoryInfo(path2);
                bool wakeupUdfInstalled = false;
                bool ibUdfInstalled = false;
                foreach (FileInfo fi in di.GetFiles())
                {
                    // Names are compared case-sensitively, so a file listed as "wakeupudf.dll" is
                    // not counted.
                    if (fi.Name.Equals("WakeupUdf.dll"))
                    {
                        FileVersionInfo myFileVersionInfo = 
                            FileVersionInfo.GetVersionInfo(path2 + Path.DirectorySeparatorChar + fi.Name); 
                        FileVersionInfo myFileVersionInfo2 = 
                            FileVersionInfo.GetVersionInfo(Application.StartupPath + "\\udf\\WakeupUdf.dll");

                        if (myFileVersionInfo2.FileVersion.Equals(myFileVersionInfo.FileVersion))
                            wakeupUdfInstalled = true;
                        else
                            wakeupUdfInstalled = false;
                    }

                    if (fi.Name.Equals("ib_udf.dll"))
                        ibUdfInstalled = true;
                }

                if (wakeupUdfInstalled)
                {
                    if (ibUdfInstalled)
                    {
                        isUdfInstalled = true;
                    }
                }
            }

            return isUdfInstalled;
        }
        
        public bool FirebirdIsInstalled()
        {
            try
            {
                ServiceController c = new ServiceController("FirebirdServerDefaultInstance");
                // Reading Status is what queries the service manager; an absent service throws
                // here and the catch returns false.
                ServiceControllerStatus status = c.Status;
                if (c != null)
                {
                        
                        return true;
                }
                return false;
            
            }
            catch (Exception e)
            {
                Log("FirebirdIsInstalled " + e.Message);
                return false;
            }
        }

        public bool FirebirdIsRunning()
        {
            try
            {
                string error;
                ServiceController c = GetFirebirdService(out error);
                
                // Only the Running state counts; pending states such as StartPending return false.
                if (c != null && c.Status == ServiceControllerStatus.Running)
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                Log("FirebirdIsRunning " + e.Message);
                ErrorHandler.Trace(e);
                return false;
            }
        }
        
        public void StopFirebird()
        {
            try
            {
                string error;
                ServiceController c = GetFirebirdService(out error);

                if (c != null && c.Status == ServiceControllerStatus.Running)
                {
                    // Stop only sends the request; after the fixed one-second pause the service
                    // may not yet have reached Stopped when this returns.
                    c.Stop();
                    System.Threading.Thread.Sleep(1000);
                }
            }
            catch (Exception e)
            {
                Log("StopFirebird " + e.Message);
                ErrorHandler.Trace(e);
            }
        }
        
        /// <summary>
        /// Starts the firebird deamon if it is not running;
        /// Otherwise restarts the deamon
        /// </summary>
        public void RestartFirebird()
        {
            try
            {
                string error;
                ServiceController c = GetFirebirdService(out error);
                
                if (c != null)
                {
                    // A service that is not running is simply started; exceptions from Stop or
                    // Start are logged and traced, not thrown.
                    if (c.Status == ServiceControllerStatus.Running)
                    {
                        c.Stop();
                        System.Threading.Thread.Sleep(1000);
                        c.Start();
                    }
                    else
                    {
                        c.Start();
                    }
                }
            }
            catch (Exception e)
            {
                Log("RestartFirebird " + e.Message);
                ErrorHandler.Trace(e);
            }
        }

        //LOG

        private void Log(string message)
        {
            // Messages are dropped when no log provider was given.
            if (log != null)
                log.FireLog(message);
        }

        //LANGUAGE

        private string GetString(string name)
        {
            if (language != null)
                return language.GetString(name);
            return "";
        }
    }
}
