/*
 * A race client profile: a named settings file. The profile record itself is stored as a small XML
 * file by Serialize and read back by Deserialize, which gives null for a file it cannot read.
 * Missing from the shipped sources; written from its callers in the race client.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace ObriRio.UtilityClasses.Profiles
{
    [Serializable]
    public class Profile
    {
        public string ProfileName { get; set; }

        /// <summary>
        /// The settings file of this profile.
        /// </summary>
        public string ProfileFilePath { get; set; }

        /// <summary>
        /// The default profile uses the settings file beside the executable and is never stored.
        /// </summary>
        public bool IsDefaultProfile { get; set; }

        public void Serialize(string fileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Profile));
            using (StreamWriter writer = new StreamWriter(fileName, false))
            {
                serializer.Serialize(writer, this);
            }
        }

        public static Profile Deserialize(string fileName)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Profile));
                using (StreamReader reader = new StreamReader(fileName))
                {
                    return serializer.Deserialize(reader) as Profile;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// List boxes show the profile by its name.
        /// </summary>
        public override string ToString()
        {
            return ProfileName;
        }
    }
}
