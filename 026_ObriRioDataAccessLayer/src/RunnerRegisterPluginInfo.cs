/*
 * Holds a plugin's name, modify date and info text read from a runner register row.
 */
using System;

namespace ObriRio.DataAccessLayer
{
    /*
     * This is a help class for format2 runner register
     * */
    [System.Serializable]
    public class RunnerRegisterPluginInfo
    {
        #region Private Fields

        private System.DateTime modifyDate;
        private string name = "";
        private string infoText = "";

        #endregion

        #region Properties

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public DateTime ModifyDate
        {
            get { return modifyDate; }
            set { modifyDate = value; }
        }

        public string InfoText
        {
            get { return infoText; }
            set { infoText = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The only constructor needs a row, so every instance copies NAME, MODIFYDATE and INFOTEXT
        /// from one, overwriting the "" start values of the string fields.
        /// </summary>
        public RunnerRegisterPluginInfo(DbPluginInfoRReg dbInfo)
        {
            Name = dbInfo.NAME;
            ModifyDate = dbInfo.MODIFYDATE;
            InfoText = dbInfo.INFOTEXT;
        }

        #endregion
    }
}
