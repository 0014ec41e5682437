namespace ObriRio.UtilityClasses
{
    /// <summary>
    /// Käyttöliittymän progressbaria ohjaava rajapinta
    /// </summary>
    public interface IProgressCallback
    {
        /// <summary>
        /// Aloittaa etenemisen alkuarvolla, jolla ei ole maksimia. 
        /// Jos progressbaria ei ole, silloin näyttää hourglass kursorin. 
        /// Hourglass pitää sammuttaa End-kutsulla.
        /// </summary>
        void Begin(int minimum, int maximum);

        /// <summary>
        /// Aloittaa etenemisen ilman alkuarvoa. 
        /// Jos progressbaria ei ole, silloin näyttää hourglass kursorin. 
        /// Hourglass pitää sammuttaa End-kutsulla.
        /// </summary>
        void Begin();

        /// <summary>
        /// Asetta progressbarin maksimi- ja minimiarvon
        /// </summary>
        /// <param name="minimum">Minimiarvo</param>
        /// <param name="maximum">Maksimiarvo</param>
        void SetRange(int minimum, int maximum);

        /// <summary>
        /// Asettaa otsikkotekstin
        /// </summary>
        /// <param name="text">Otsikkoteksti</param>
        void SetText(string text);

        /// <summary>
        /// Asettaa prosessin arvoksi valitun arvon, jos on progress bar.  Jos ei ole progressbaria, silloin ei tee mitään.
        /// </summary>
        /// <param name="val">Haluttu arvo</param>
        void StepTo(int val);

        /// <summary>
        /// Kasvattaa prosessin määrää = askel eteenpäin.  Jos ei ole progress bar, silloin ei tee mitään.
        /// </summary>
        /// <param name="val">Kasvatettava määrä</param>
        void Increment(int val);

        /// <summary>
        /// Kertoo onko keskeytetty.  Käytetään Aborting-tarkistukseen, joka yleensä toteutetaan while-silmukan muodossa.
        /// </summary>
        bool IsAborting
        {
            // Long loops should poll this and stop when it turns true; it only reports the request
            // and does not stop anything itself.
            get;
        }

        /// <summary>
        /// Lopettaa prosessoinnin. Sulkee progress barin ja/tai hourglassin kursorin.
        /// </summary>
        void End();
        /// <summary>
        /// Write-only property: implementations receive the value but callers can never read it
        /// back.
        /// </summary>
        bool UpdateCaptionProgress
        {
            // Set-only: there is no getter, so the current setting cannot be queried through this
            // interface.
            set;
        }

        /// <summary>
        /// Eräissä yhteyksissä ikkunalla voi olla title bar teksti, joka ladotaan tällä metodilla.
        /// </summary>
        /// <param name="title">Title barin teksti</param>
        void setTitle(string title);
    }
}
