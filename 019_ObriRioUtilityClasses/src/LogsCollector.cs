/*
 * Gathers diagnostic material from an application folder into a zip archive. CollectLogFiles wipes
 * and recreates a "temporary" subfolder of the startup path and copies selected log folders and
 * configuration files into it. It also adds the Firebird log when a path is given and an
 * eventlog.txt of matching Application event log errors, then zips the folder and deletes it.
 * Missing sources are skipped; on failure the temporary folder is removed before the exception is
 * rethrown. CopyDirectory and ZipFiles are public and also usable on their own.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.Linq;

namespace ObriRio.UtilityClasses
{
    public static class LogsCollector
    {
        const string TEMPORARY_FOLDER = "temporary";

        public static void CollectLogFiles(string applicationStartupPath, string outputPathAndFile, string firebirdInstallationPath)
        {
            // All paths below are built by plain concatenation, so the startup path must end with
            // a backslash: C:\App becomes C:\App\ and the temp folder is C:\App\temporary.
            if (!applicationStartupPath.EndsWith("\\"))
            {
                applicationStartupPath += "\\";
            }

            try
            {
                // Clearing first means leftovers from an earlier failed run never end up in the
                // archive.
                DeleteTempFolder(applicationStartupPath);
                Directory.CreateDirectory(applicationStartupPath + TEMPORARY_FOLDER);

                CopyFolderToTemp("log", applicationStartupPath);
                CopyFolderToTemp("CardReader", applicationStartupPath);
                CopyFolderToTemp("LiveService", applicationStartupPath);
                CopyFolderToTemp("Online", applicationStartupPath);
                
                CopyFileToTemp("obririo.lic", applicationStartupPath);
                CopyFileToTemp("PreRaceClient.exe.xml", applicationStartupPath);
                CopyFileToTemp("RaceClient.exe.xml", applicationStartupPath);

                // The Firebird path is joined to the file name directly, so it must itself end
                // with a separator; any failure copying this file is ignored.
                if (firebirdInstallationPath != null && firebirdInstallationPath != "")
                {
                    try
                    {
                        CopyFileToTemp("firebird.log", firebirdInstallationPath, applicationStartupPath);
                    }
                    catch
                    {
                    }
                }
                
                WriteEventLogToTemp(applicationStartupPath);

                // The zip is written before the temp folder is deleted, so the archive holds the
                // full copies.
                ZipFiles(applicationStartupPath + TEMPORARY_FOLDER, outputPathAndFile, "");
                DeleteTempFolder(applicationStartupPath);
            }
            catch (Exception ex)
            {
                // Cleanup failures are swallowed so that the original exception is the one that
                // reaches the caller.
                try
                {
                    Directory.Delete(applicationStartupPath + TEMPORARY_FOLDER, true);
                }
                catch
                {
                }

                throw ex;
            }
        }

        private static void WriteEventLogToTemp(string applicationStartupPath)
        {
            List<string> messages = new List<string>();

            // Scans every entry of the Application log and keeps only errors whose message
            // mentions ObriRio; eventlog.txt is written only when at least one entry matches.
            var logs = EventLog.GetEventLogs().Where(ev => ev.Log == "Application");
            
            foreach(var log in logs)
            {
                foreach(EventLogEntry entry in log.Entries)
                {
                    if (entry.EntryType == EventLogEntryType.Error)
                    {
                        if (entry.Message.Contains("ObriRio"))
                        {
                            messages.Add(entry.Message);
                        }
                    }
                }
            }
                        
            if (messages.Any())
            {
                using (StreamWriter sw = new StreamWriter(applicationStartupPath + TEMPORARY_FOLDER + @"\eventlog.txt"))
                {
                    foreach (string msg in messages)
                    {
                        sw.WriteLine(msg);
                    }
                }
            }
        }



        private static void DeleteTempFolder(string applicationStartupPath)
        {
            // A copied license file can keep a read-only attribute, which would make the recursive
            // delete fail, so its attributes are reset to Normal first.
            if (File.Exists(applicationStartupPath + TEMPORARY_FOLDER + @"\eresults.lic"))
            {
                File.SetAttributes(applicationStartupPath + TEMPORARY_FOLDER + @"\eresults.lic", FileAttributes.Normal);
            }

            if (Directory.Exists(applicationStartupPath + TEMPORARY_FOLDER))
            {
                Directory.Delete(applicationStartupPath + TEMPORARY_FOLDER, true);
            }
        }

        private static void CopyFolderToTemp(string folder, string applicationStartupPath)
        {
            if (Directory.Exists(applicationStartupPath + folder))
            {
                // The folder keeps its name inside the temp folder, e.g. C:\App\log is copied to
                // C:\App\temporary\log.
                CopyDirectory(new DirectoryInfo(applicationStartupPath + folder), new DirectoryInfo(applicationStartupPath + TEMPORARY_FOLDER + @"\" + folder));
            }
        }

        private static void CopyFileToTemp(string file, string fromFolder, string applicationStartupPath)
        {
            if (File.Exists(fromFolder + file))
            {
                // Overwrites any existing copy; unlike the two-argument overload, errors here
                // propagate to the caller.
                File.Copy(fromFolder + file, applicationStartupPath + TEMPORARY_FOLDER + @"\" + file, true);
            }
        }

        private static void CopyFileToTemp(string file, string applicationStartupPath)
        {
            if (File.Exists(applicationStartupPath + file))
            {
                try // try for lic because we want to copy it even if there's permission issues..
                {
                    File.Copy(applicationStartupPath + file, applicationStartupPath + TEMPORARY_FOLDER + @"\" + file, true);
                }
                catch (Exception)
                {
                }
            }
        }


        public static void CopyDirectory(DirectoryInfo source, DirectoryInfo target)
        {
            // Copies recursively and overwrites files of the same name; the target is created if
            // absent, and each subdirectory is created before the copy descends into it.
            if (!Directory.Exists(target.FullName))
            {
                Directory.CreateDirectory(target.FullName);
            }

            foreach (FileInfo fileInfo in source.GetFiles())
            {
                fileInfo.CopyTo(System.IO.Path.Combine(target.ToString(), fileInfo.Name), true);
            }

            foreach (DirectoryInfo sourceSubDirectory in source.GetDirectories())
            {
                DirectoryInfo targetSubDirectory = target.CreateSubdirectory(sourceSubDirectory.Name);
                CopyDirectory(sourceSubDirectory, targetSubDirectory);
            }
        }

        public static void ZipFiles(string inputFolderPath, string outputPathAndFile, string password)
        {

            ArrayList ar = GenerateFileList(inputFolderPath); // generate file list
            // Entry names are made relative to the input folder's parent. For C:\App\temporary the
            // parent C:\App has 6 characters, plus 1 for the backslash gives 7, so
            // C:\App\temporary\log\a.txt is stored as temporary\log\a.txt.
            int TrimLength = (System.IO.Directory.GetParent(inputFolderPath)).ToString().Length;
            // find number of chars to remove     // from orginal file path
            TrimLength += 1; //remove '\'
            FileStream ostream = null;
            byte[] obuffer;
            ZipOutputStream oZipStream = null; // the actual zip object

            try
            {
                oZipStream = new ZipOutputStream(File.Create(outputPathAndFile)); // create zip stream

                // A null or empty password leaves the archive unencrypted.
                if (password != null && password != String.Empty)
                {
                    oZipStream.Password = password;
                }

                oZipStream.SetLevel(9); // maximum compression

                ZipEntry oZipEntry;

                foreach (string Fil in ar) // for each file, generate a zipentry
                {
                    try
                    {
                        oZipEntry = new ZipEntry(Fil.Remove(0, TrimLength));
                        oZipStream.PutNextEntry(oZipEntry);

                        // Directory markers from GenerateFileList get an entry but no data; each
                        // file is read wholly into memory and written as one block.
                        if (!Fil.EndsWith(@"/")) // if a file ends with '/' its a directory
                        {
                            ostream = File.OpenRead(Fil);
                            obuffer = new byte[ostream.Length];
                            ostream.Read(obuffer, 0, obuffer.Length);
                            oZipStream.Write(obuffer, 0, obuffer.Length);
                            ostream.Close();
                            ostream = null;
                        }
                    }
                    catch
                    {
                        // A file that cannot be read is skipped after its stream is closed, so one
                        // locked file does not stop the archive.
                        if (ostream != null)
                        {
                            ostream.Close();
                        }
                    }
                }
            }
            catch
            {
                throw;
            }

            finally
            {
                if (oZipStream != null)
                {
                    // Finish writes the archive's closing directory, so it runs in finally, even
                    // when an exception escapes, before the underlying file is closed.
                    oZipStream.Finish();
                    oZipStream.Close();
                }
            }
        }

        private static ArrayList GenerateFileList(string Dir)
        {
            ArrayList fils = new ArrayList();
            bool Empty = true;

            foreach (string file in Directory.GetFiles(Dir))
                // add each file in directory
            {
                fils.Add(file);
                Empty = false;
            }

            // A folder with no files and no subfolders is listed as its path plus a trailing slash
            // so it still appears in the archive; a folder holding only subfolders is represented
            // by their contents.
            if (Empty)
            {
                if (Directory.GetDirectories(Dir).Length == 0)
                // if directory is completely empty, add it
                {
                    fils.Add(Dir + @"/");
                }
            }

            foreach (string dirs in Directory.GetDirectories(Dir)) // recursive
            {
                foreach (object obj in GenerateFileList(dirs))
                {
                    fils.Add(obj);
                }
            }

            return fils; // return file list
        }
    }
}
