/*
 * Gathers the application's diagnostic files into one zip archive. CollectLogFiles rebuilds a
 * "temporary" folder under the startup path and copies into it the log folders and files that
 * exist, plus firebird.log when a Firebird folder is given. It then zips that folder with ZipFiles
 * and deletes it, and also deletes it when a step throws. ZipFiles takes its file list from
 * GenerateFileList, which walks the tree recursively and adds a marker entry for each empty leaf
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Collections;

using ICSharpCode.SharpZipLib.Zip;

namespace ObriRio.UtilityClasses
{
    public static class LogsCollector
    {
        private const string TEMPORARY_FOLDER = "temporary";

        public static void CollectLogFiles(string applicationStartupPath, string outputPathAndFile, string firebirdInstallationPath)
        {
            //create a temorary folder
            //copy logs to temporary folder
            //zip logs
            //delete temporary folder

            if (!applicationStartupPath.EndsWith(@"\"))
                applicationStartupPath += @"\";

            try
            {
                // A leftover folder from an earlier run is removed first, so the archive holds
                // only this run's files.
                if (Directory.Exists(applicationStartupPath + TEMPORARY_FOLDER))
                    Directory.Delete(applicationStartupPath + TEMPORARY_FOLDER, true);
                Directory.CreateDirectory(applicationStartupPath + TEMPORARY_FOLDER);

                CopyFolderToTemp("log", applicationStartupPath);
                CopyFolderToTemp("CardReader", applicationStartupPath);
                CopyFolderToTemp("LiveService", applicationStartupPath);
                CopyFolderToTemp("Online", applicationStartupPath);
                CopyFileToTemp("obririo.lic", applicationStartupPath);
                CopyFileToTemp("PreRaceClient.exe.xml", applicationStartupPath);
                CopyFileToTemp("RaceClient.exe.xml", applicationStartupPath);
                if (firebirdInstallationPath != null && firebirdInstallationPath != "")
                {
                    // firebirdInstallationPath is joined to the file name directly and needs a
                    // trailing backslash, as GetInstallationPath returns; a failure copying
                    // firebird.log is ignored.
                    try { CopyFileToTemp("firebird.log", firebirdInstallationPath, applicationStartupPath); }
                    catch
                    {
                    }
                }

                ZipFiles(applicationStartupPath + TEMPORARY_FOLDER, outputPathAndFile, "");
                Directory.Delete(applicationStartupPath + TEMPORARY_FOLDER, true);
            }
            catch (Exception ex)
            {
                // The temporary folder is removed on failure as well, then the caught exception is
                // thrown again to the caller.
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

        /// <summary>
        /// Copies the named folder with its subfolders to temporary\&lt;folder&gt;; a missing
        /// folder is skipped.
        /// </summary>
        private static void CopyFolderToTemp(string folder, string applicationStartupPath)
        {
            //copy folder and subfolders + all files to temporary folder

            if (Directory.Exists(applicationStartupPath + folder))
            {
                CopyDirectory(
                    new DirectoryInfo(applicationStartupPath + folder),
                    new DirectoryInfo(applicationStartupPath + TEMPORARY_FOLDER + @"\" + folder));
            }
        }

        /// <summary>
        /// Unlike the other overload, this one takes the source folder separately; both skip
        /// missing files and overwrite an existing copy.
        /// </summary>
        private static void CopyFileToTemp(string file, string fromFolder, string applicationStartupPath)
        {
            if (File.Exists(fromFolder + file))
                File.Copy(fromFolder + file, applicationStartupPath + TEMPORARY_FOLDER + @"\" + file, true);
        }

        private static void CopyFileToTemp(string file, string applicationStartupPath)
        {
            if (File.Exists(applicationStartupPath + file))
                File.Copy(applicationStartupPath + file, applicationStartupPath + TEMPORARY_FOLDER + @"\" + file, true);
        }

        /// <summary>
        /// Recursively mirrors source into target, creating target if needed and overwriting files
        /// with the same name.
        /// </summary>
        public static void CopyDirectory(DirectoryInfo source, DirectoryInfo target)
        {
            if (!Directory.Exists(target.FullName))
            {
                Directory.CreateDirectory(target.FullName);
            }

            // Copy each file into it's new directory.
            foreach (FileInfo fi in source.GetFiles())
            {
                fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
            }

            // Copy each subdirectory using recursion.
            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                DirectoryInfo nextTargetSubDir =
                target.CreateSubdirectory(diSourceSubDir.Name);
                CopyDirectory(diSourceSubDir, nextTargetSubDir);
            }
        }

        public static void ZipFiles(string inputFolderPath, string outputPathAndFile, string password)
        {
            ArrayList ar = GenerateFileList(inputFolderPath); //generate file list

            // Entry names are made relative to the parent of the input folder, so they start with
            // the folder's own name: for "C:\App\temporary" the parent "C:\App" has 6 characters,
            // TrimLength becomes 7, and "C:\App\temporary\log\a.txt" is stored as
            // "temporary\log\a.txt".
            int TrimLength = (Directory.GetParent(inputFolderPath)).ToString().Length;
            // find number of chars to remove     // from orginal file path
            TrimLength += 1; //remove '\'

            FileStream ostream = null;
            byte[] obuffer;
            ZipOutputStream oZipStream = null;  // the Zip output stream
            try
            {
                // A null or empty password leaves the archive unencrypted; CollectLogFiles passes
                // "".
                oZipStream = new ZipOutputStream(File.Create(outputPathAndFile));
                // create zip stream

                if (password != null && password != String.Empty)
                    oZipStream.Password = password;

                oZipStream.SetLevel(9); // maximum compression

                ZipEntry oZipEntry;
                foreach (string Fil in ar) // for each file
                {
                    try
                    {
                        oZipEntry = new ZipEntry(Fil.Remove(0, TrimLength));
                        // Remove path from file
                        oZipStream.PutNextEntry(oZipEntry);
                        // Marker entries for empty folders, which GenerateFileList ends with "/",
                        // get a header and no data.
                        if (!Fil.EndsWith(@"/"))         // if a file ends with '/' its a directory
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
                        // A file that can't be read is skipped and the archive continues; its
                        // entry header may already have been written.
                        if (ostream != null)
                            ostream.Close();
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
                    // Finish writes the archive's closing directory, and it runs in finally, so
                    // the output is completed even after an error.
                    oZipStream.Finish();
                    oZipStream.Close();
                }
            }
        }

        /// <summary>
        /// Returns the full path of every file under Dir, depth first; a folder with no files and
        /// no subfolders is listed once as its path plus "/".
        /// </summary>
        private static ArrayList GenerateFileList(string Dir)
        {
            ArrayList fils = new ArrayList();
            bool Empty = true;
            //add files inside directory DIR
            foreach (string file in Directory.GetFiles(Dir))
            {
                fils.Add(file);        // add file in fils list
                Empty = false;
            }

            // A folder that holds only subfolders gets no marker; its subfolders are listed
            // instead.
            if (Empty && Directory.GetDirectories(Dir).Length == 0)
            {//if directory is empty
                fils.Add(Dir + '/');
            }
            //recursive for subdrectories of Dir
            foreach (string dirs in Directory.GetDirectories(Dir))
            {
                foreach (object obj in GenerateFileList(dirs))
                {
                    fils.Add(obj);
                }
            }
            return fils;
        }
    }
}
