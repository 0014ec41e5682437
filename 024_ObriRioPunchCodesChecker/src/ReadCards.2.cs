using System;
using System.Collections.Generic;
using System.Linq;

using System.Runtime.Serialization;
using System.IO;

namespace ObriRio.PunchCodesChecker
{
    /// <summary>
    /// Represents serializable class used to store data provided by read cards -> which codes and which error flags were detected
    /// </summary>
    [Serializable()]
    public class ReadCards
    {
        /// <summary>
        /// Backing field of List of read codes
        /// </summary>
        List<string> codes;
        /// <summary>
        /// Backing field of List of read errors related to list of read codes
        /// </summary>
        List<bool> errors;

        /// <summary>
        /// Getter of List of read codes
        /// </summary>
        public List<string> Codes
        {
            // Returns the live list, so adding or removing items here breaks the pairing of each
            // code with its flag at the same index in Errors.
            get { return codes; }
        }
        /// <summary>
        /// Getter of List of read errors
        /// </summary>
        public List<bool> Errors
        {
            get { return errors; }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public ReadCards()
        {
            if (codes == null)
            {
                codes = new List<string>();
            }
            if (errors == null)
            {
                errors = new List<bool>();
            }
        }
        /// <summary>
        /// Adds a set of codes and errors into ReadCards object - good codes and all errors are overwritten
        /// </summary>
        /// <param name="codes">List of read codes</param>
        /// <param name="errors">List of error flags</param>
        public void Add(List<string> codes, List<bool> errors)
        {
            // The errors list must hold at least as many items as the codes list. If a code
            // appears twice in the input, the later flag wins.
            for (int i = 0; i < codes.Count; i++)
            {
                if (this.codes.Contains(codes[i]))
                {
                    // Codes holds no duplicates, so the first match is the only one. Its flag sits
                    // at the same index in the errors list.
                    int j = this.codes.IndexOf(codes[i]);
                    this.errors[j] = errors[i];
                }
                else
                {
                    // Both lists grow together, so index i in Codes always pairs with index i in
                    // Errors.
                    this.codes.Add(codes[i]);
                    this.errors.Add(errors[i]);
                }
            }
        }
        /// <summary>
        /// Clears up all stored data in ReadCards object
        /// </summary>
        public void Clear()
        {
            codes.Clear();
            errors.Clear();
        }

        /// <summary>
        /// Saves the ReadCards object into the given file
        /// </summary>
        /// <param name="path">Path of the file</param>
        public void Save(string path)
        {
            Stream stream = null;
            try
            {
                // FileMode.Create replaces an existing file of the same name.
                stream = File.Open(path, FileMode.Create);
                // The class is marked Serializable rather than DataContract, so the serializer
                // writes its fields, codes and errors.
                DataContractSerializer serializer = new DataContractSerializer(typeof(ReadCards));

                serializer.WriteObject(stream, this);
                stream.Close();
            }
            catch
            {
                // Any failure is swallowed, so the caller cannot tell whether the save succeeded.
                if (stream != null)
                    stream.Close();
            }
        }
        /// <summary>
        /// Loads a ReadCards object from the given file
        /// </summary>
        /// <param name="path">Path of the file</param>
        /// <returns>Loaded object or null when loading failed</returns>
        public static ReadCards Load(string path)
        {
            Stream stream = null;
            try
            {

                stream = File.Open(path, FileMode.Open);
                DataContractSerializer serializer = new DataContractSerializer(typeof(ReadCards));

                // The cast fails if the file holds a different root type, and that failure returns
                // null through the catch.
                ReadCards res = (ReadCards)serializer.ReadObject(stream);
                stream.Close();

                return res;

            }
            catch
            {
                if (stream != null)
                    stream.Close();
                return null;
            }
                
        }
    }
}
