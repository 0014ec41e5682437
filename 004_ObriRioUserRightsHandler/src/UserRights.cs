/*
 * Reads an RSA-encrypted licence file from the executing assembly's folder, splits its plaintext
 * on '#' into owner, level, version and an optional expiry date, and accepts it only when the
 * version year reaches that of a built-in version. Levels are bit flags that the static IsValid
 * methods test one bit at a time. A licence past its expiry date has its encrypted text copied to
 * a hidden marker file, which keeps that same text refused afterwards.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace ObriRio.UserRightsHandler
{
    // LICENSE, SINGLEDAY, MULTIDAY, RELAY
    // ObriRio lite           =                                                                              LICENSE_LITE
    // ObriRio pro single     =                                                                              2^0 + 2^1       = 1 + 2      = 3
    // ObriRio pro multi      =                                                                              2^0 + 2^1 + 2^2 = 1 + 2 + 4  = 7
    // ObriRio pro relay      =                                                                              2^0 + 2^1 + 2^3 = 1 + 2 + 8  = 11
    // ObriRio pro multi+relay=                                                                              2^0 + 2^1 + 2^2 + 2^3 = 1 + 2 + 4 + 8 = 15	

    public class UserRights
    {
        private string dllPath = "";

        public const int LICENSE_LITE = 1;
        public const int LICENSE_PRO_SINGLE_DAY = 3;
        public const int LICENSE_PRO_SINGLE_DAY_MULTI_DAY = 7;
        public const int LICENSE_PRO_SINGLE_DAY_RELAY = 11;
        public const int LICENSE_PRO_SINGLE_DAY_MULTI_DAY_RELAY = 15;

        /// <summary>
        /// Single-bit flags tested by the IsValid methods; they are distinct powers of two, so a
        /// level can hold any mix of them without overlap.
        /// </summary>
        public const int LITE = 1;
        public const int SINGLEDAY = 2;
        public const int MULTIDAY = 4;
        public const int RELAY = 8;


        /// <summary>
        /// Tests only the SINGLEDAY bit: 7 &amp; 2 = 2 gives true, while LICENSE_LITE gives 1 &amp;
        /// 2 = 0 and false.
        /// </summary>
        public static bool IsValidSingleDayLicense(int licenseValue)
        {
            if ((licenseValue & SINGLEDAY) > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tests only the MULTIDAY bit: 15 &amp; 4 = 4 gives true, 11 &amp; 4 = 0 gives false.
        /// </summary>
        public static bool IsValidMultidayLicense(int licenseValue)
        {
            if ((licenseValue & MULTIDAY) > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tests only the RELAY bit: 11 &amp; 8 = 8 gives true, 7 &amp; 8 = 0 gives false.
        /// </summary>
        public static bool IsValidRelayLicense(int licenseValue)
        {
            if ((licenseValue & RELAY) > 0)
            {
                return true;
            }
            return false;
        }

        public UserRights()
        {
            string assemblyPath = Assembly.GetExecutingAssembly().Location;
            // Keeps the text before the last separator, which is the assembly's folder.
            dllPath = assemblyPath.Substring(0, assemblyPath.LastIndexOf(Path.DirectorySeparatorChar));
        }

        public string GetLicenseHash()
        {
            return GetLicenseHash("obririo.lic");
        }

        private string GetLicenseHash(string licenseFilename)
        {
            string licenseHash = string.Empty;
            string fullPathToLicense = dllPath + Path.DirectorySeparatorChar + licenseFilename;
            FileInfo systemConfigFile = new FileInfo(fullPathToLicense);

            if (systemConfigFile.Exists)
            {
                // Attributes are cleared for the read and set again afterwards, so the file ends
                // hidden and read-only after every read; a missing file returns an empty string.
                File.SetAttributes(fullPathToLicense, FileAttributes.Normal);
                using (StreamReader sr = new StreamReader(fullPathToLicense))
                {
                    licenseHash = sr.ReadToEnd();
                }
                systemConfigFile.Attributes = systemConfigFile.Attributes | FileAttributes.Hidden;
                systemConfigFile.Attributes = systemConfigFile.Attributes | FileAttributes.ReadOnly;
            }
            return licenseHash;
        }

        //licenceOwnerName is not really used anymore
        //the license level is what is really interresting for us
        public bool CheckUserRights(out string ownerName, out int level)
        {
            bool returnValue = false;
            ownerName = "";
            level = 1;
            string licenseHash = GetLicenseHash();
            if (!string.IsNullOrWhiteSpace(licenseHash))
            {
                // Decryption runs on the raw file text; text that is not valid Base64 or not
                // encrypted for this key throws instead of returning false.
                string licenseDataString = Cryptography.DecryptData(licenseHash);
                // The plaintext layout is owner#level#version, with an optional fourth field
                // holding the expiry date.
                string[] licenseData = licenseDataString.Split('#');
                bool isSomewhatButNotReallyMeta = false;
                // Only a four-field licence is checked for expiry; a three-field one never expires
                // here.
                if (licenseData.Length == 4)
                {
                    isSomewhatButNotReallyMeta = LicenseExpired(licenseData[3]);
                }

                if (licenseData.Length > 2 && !isSomewhatButNotReallyMeta)
                {
                        string version = licenseData[2];
                        
                        int majorLicense = 0;
                        int minorLicense = 0;
                        int bugLicense = 0;
                        int yearLicense = 0;
                        getVersionInfo(version, out majorLicense, out minorLicense, out bugLicense, out yearLicense);

                        int majorAssembly = 0;
                        int minorAssembly = 0;
                        int bugAssembly = 0;
                        int yearAssembly = 0;
                        // Only the year part, 2013, is compared; major, minor and bug are ignored.
                        getVersionInfo("3.3.2.2013", out majorAssembly, out minorAssembly, out bugAssembly, out yearAssembly);

                        // Example: version 3.4.0.2014 gives year 2014 >= 2013 and is accepted; a
                        // malformed version gives year 0 and is refused.
                        if(yearLicense >= yearAssembly)
                        {
                            ownerName = licenseData[0];
                            level = Convert.ToInt32(licenseData[1]);
                            returnValue = true;
                        }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Same check as CheckUserRights(out, out), in the ref form the pre-race client calls. The
        /// licence holds no API key that is known here, so apiKey keeps the value passed in.
        /// </summary>
        public bool CheckUserRights(ref string ownerName, ref int level, ref string apiKey)
        {
            string owner;
            int rights;
            // On failure ownerName and level keep the caller's values rather than the defaults of
            // the out form.
            if (!CheckUserRights(out owner, out rights))
                return false;
            ownerName = owner;
            level = rights;
            return true;
        }

        /// <summary>
        /// True when the licence passes CheckUserRights and its version year is the current year
        /// or later.
        /// </summary>
        public bool IsCurrentYearLicense()
        {
            string owner;
            int level;
            if (!CheckUserRights(out owner, out level))
                return false;
            // Decrypts the file a second time; CheckUserRights passing has already shown at least
            // three fields, so index 2 exists.
            string[] licenseData = Cryptography.DecryptData(GetLicenseHash()).Split('#');
            int major, minor, bug, year;
            getVersionInfo(licenseData[2], out major, out minor, out bug, out year);
            return year >= DateTime.Now.Year;
        }

        public bool installLicenseFile()
        {
            bool returnValue = false;
            OpenFileDialog dlgOpenFile = new OpenFileDialog();
            dlgOpenFile.DefaultExt = "lic";
            dlgOpenFile.Filter = "*.lic|*.lic";
            if (dlgOpenFile.ShowDialog() == DialogResult.OK)
            {
                string installablePath = dllPath + Path.DirectorySeparatorChar + "obririo.lic";
                FileInfo installableFile = new FileInfo(installablePath);
                if (installableFile.Exists)
                {
                    // File.Copy refuses to overwrite a read-only destination, so the flag is
                    // cleared first.
                    File.SetAttributes(installablePath, FileAttributes.Normal);
                }
                File.Copy(dlgOpenFile.FileName, installablePath, true);

                installableFile.Attributes = installableFile.Attributes | FileAttributes.Hidden;
                installableFile.Attributes = installableFile.Attributes | FileAttributes.ReadOnly;
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// Expects exactly four dot-separated parts; any other count leaves all four outputs at 0,
        /// and a non-numeric part makes Convert.ToInt32 throw.
        /// </summary>
        private void getVersionInfo(string version, out int major, out int minor, out int bug, out int year)
        {
            major = 0;
            minor = 0;
            bug = 0;
            year = 0;
            string[] strVersions = version.Split('.');
            if (strVersions.Length == 4)
            {
                major = Convert.ToInt32(strVersions[0]);
                minor = Convert.ToInt32(strVersions[1]);
                bug = Convert.ToInt32(strVersions[2]);
                year = Convert.ToInt32(strVersions[3]);
            }
        }


        /// <summary>
        /// Returns true when the licence counts as expired; systemconfig.dat holds the encrypted
        /// text of a licence already found expired.
        /// </summary>
        private bool LicenseExpired(string expireDate)
        {
            bool expired = false;
            string licenseHashHidden = GetLicenseHash("systemconfig.dat");
            string licenseHashNormal = GetLicenseHash();

            if (!string.IsNullOrWhiteSpace(licenseHashHidden) && !string.IsNullOrWhiteSpace(licenseHashNormal))
            {
                // Both files present and identical means this licence was recorded as expired
                // earlier; differing text means a new licence, and its date is not checked.
                if (licenseHashHidden.Equals(licenseHashNormal))
                {
                    expired = true;
                }
            }
            else if (string.IsNullOrWhiteSpace(licenseHashHidden))
            {
                DateTime convertedDate;
                DateTime now = DateTime.Now;
                if (DateTime.TryParse(expireDate, out convertedDate))
                {
                    // Expired from the moment the current time reaches the parsed date, and the
                    // marker is written so later checks no longer depend on the clock.
                    if (now.CompareTo(convertedDate) >= 0)
                    {
                        WriteHiddenHash(licenseHashNormal);
                        expired = true;
                    }
                }
            }
            return expired;
        }

        /// <summary>
        /// Clears ReadOnly so the StreamWriter can open an existing marker, overwrites it, then
        /// sets Hidden and ReadOnly again.
        /// </summary>
        private void WriteHiddenHash(string hiddenHash)
        {
            string licenseFilepath = dllPath + "\\systemconfig.dat";
            FileInfo systemConfigFile = new FileInfo(licenseFilepath);

            if (systemConfigFile.Exists)
            {
                File.SetAttributes(licenseFilepath, FileAttributes.Normal);
            }

            using (StreamWriter sw = new StreamWriter(licenseFilepath))
            {
                sw.Write(hiddenHash);
            }
            systemConfigFile.Attributes = systemConfigFile.Attributes | FileAttributes.Hidden;
            systemConfigFile.Attributes = systemConfigFile.Attributes | FileAttributes.ReadOnly;
        }
    }
}
