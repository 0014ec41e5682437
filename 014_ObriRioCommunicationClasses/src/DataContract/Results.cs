/*
 * Data contract holding category results keyed by string, with an empty dictionary ready after
 * construction.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using ObriRio.UtilityClasses;


namespace ObriRio.CommunicationClasses.DataContract
{
    [DataContract]
    public class Results
    {
        [DataMember]
        public Dictionary<string, CategoryPrints> CategoryResults { get; set; }

        public Results()
        {
            CategoryResults = new Dictionary<string,CategoryPrints>();
        }

        /// <summary>
        /// Adds ObjectCopier.Clone of each value under the same key. Keys cannot collide because
        /// they come from a dictionary, and results must not be null.
        /// </summary>
        public static Results Create(Dictionary<string, CategoryPrints> results)
        {
            Results r = new Results();
            foreach (KeyValuePair<string, CategoryPrints> pair in results)
            {
                r.CategoryResults.Add(pair.Key, ObjectCopier.Clone(pair.Value));
            }
            return r;
        }
    }
}
