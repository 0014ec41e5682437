using System;
using ObriRio.PreRaceClient;
using ObriRio.UtilityClasses;

namespace ObriRio.PreRaceClient.Tabs
{
    /// <summary>
    /// Kaikkien PreRaceClient:in välilehtien ominaisuudet tarvittaessa
    /// </summary>
    public class PreRaceClientTabBase
    {
        /// <summary>
        /// Lokituksessa käytettävä provider
        /// </summary>
        private ILogProvider log = null;

        /// <summary>
        /// Konstruktori perijille
        /// </summary>
        protected PreRaceClientTabBase(ILogProvider log)
        {
            // Null is allowed. Log then falls back to a trace without the message.
            this.log = log;
        }

        /// <summary>
        /// Pistää logiin luokan nimen etuliitteeksi metodin nimi + aiheutetut poikkeusinformaatiot
        /// </summary>
        public virtual void Log(string method, Exception e)
        {
            // The runtime type names the derived tab, for example "Ns.SomeTab::Save() : message".
            System.Type t = GetType();
            if (log != null)
            {
                string text = t.ToString() + "::" + method + "() ";
                if (e != null)
                {
                    text += ": " + e.Message;
                }
                log.FireLog(text);
            }
            else
            {
                // Without a provider, the method name and exception are dropped and only the type
                // name is traced.
                ErrorHandler.Trace(t.ToString() + " ILogProvider null");
            }
        }
    }
}
