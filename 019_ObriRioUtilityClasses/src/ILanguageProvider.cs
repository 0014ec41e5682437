using System.Windows.Forms;

namespace ObriRio.UtilityClasses
{
    /// <summary>
    /// Ohjelman kielituki
    /// </summary>
    public interface ILanguageProvider
    {
        /// <summary>
        /// Antaa suominkielen vastineen
        /// </summary>
        /// <param name="name">Nimi</param>
        /// <returns>Suomenkielen vastine</returns>
        string GetString(string name);

        /// <summary>
        /// Vaihtaa ohjelman kielen
        /// </summary>
        /// <param name="form">Ikkuna</param>
        void ChangeLanguage(Form form);

        /// <summary>
        /// Antaa nykyisen kielen kielikoodin
        /// </summary>
        /// <returns>Kielikoodi</returns>
        string GetLanguageCode();

        /// <summary>
        /// Antaa ikkunan sisältämän komponentin sisällön
        /// </summary>
        /// <param name="formName">Ikkunan nimi</param>
        /// <param name="name">Komponentin nimi</param>
        /// <returns>Komponentin text-ominaisuuden sisältö</returns>
        string GetFormString(string formName, string name);
        
        
    }
}
