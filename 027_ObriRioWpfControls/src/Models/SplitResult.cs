/*
 * One split time row for the announcer's split times view. A row can be saved to a results folder
 * as <TimeStamp>.sml and read back with Create, so that saved rows are shown again at the next
 * start.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using ObriRio.UtilityClasses;

namespace ObriRio.WpfControls.Models
{
    [Serializable]
    public class SplitResult
    {
        /// <summary>
        /// Which column a filter set through the filter observer applies to.
        /// </summary>
        public enum SplitResultFilterTypes
        {
            SplitPoint,
            Leg,
            Category
        }

        public string SplitPointName { get; set; }
        public int SplitPointOrder { get; set; }
        public string Category { get; set; }
        public string LegName { get; set; }
        public int Position { get; set; }
        public string TeamName { get; set; }
        public string SplitTime { get; set; }
        public string Difference { get; set; }
        public string PersonName { get; set; }
        public int PersonPosition { get; set; }
        public string PersonSplitTime { get; set; }
        public string PersonDifference { get; set; }
        public int PersonId { get; set; }
        /// <summary>
        /// Event time as ticks; also the file name when saved.
        /// </summary>
        public long TimeStamp { get; set; }

        /// <summary>
        /// Writes this row to folder\TimeStamp.sml, overwriting a file of the same name. A failure
        /// is logged and the partly written file is deleted.
        /// </summary>
        public void Save(string folder, ILogProvider logger)
        {
            string filePath = Path.Combine(folder, TimeStamp + ".sml");
            Stream stream = null;
            try
            {
                stream = File.Open(filePath, FileMode.Create);
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, this);
                stream.Close();
            }
            catch (Exception ex)
            {
                logger?.Log(MethodBase.GetCurrentMethod(), ex);
                try
                {
                    if (stream != null)
                        stream.Close();
                    File.Delete(filePath);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Reads a row saved by Save; returns null when the file cannot be read, after logging.
        /// </summary>
        public static SplitResult Create(string file, ILogProvider logger)
        {
            Stream stream = null;
            try
            {
                stream = File.Open(file, FileMode.Open);
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new SplitResultBinder();
                SplitResult result = (SplitResult)formatter.Deserialize(stream);
                stream.Close();
                return result;
            }
            catch (Exception ex)
            {
                logger?.Log(MethodBase.GetCurrentMethod(), ex);
                if (stream != null)
                    stream.Close();
                return null;
            }
        }

        /// <summary>
        /// Allows only this type to be read from a split result file.
        /// </summary>
        private sealed class SplitResultBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(SplitResult).FullName)
                    return typeof(SplitResult);
                throw new SerializationException("Unexpected type in split result file: " + typeName);
            }
        }
    }
}
