using System;
using System.Linq;

namespace ObriRio.DataAccessLayer
{
    /// <summary>
    /// Sisältää Data Access Layerin erilaisten kyselyiden SQL-lausekkeet.
    /// </summary>
    public sealed class SqlCollection
    {
        #region SELECT-kyselyt

        /// <summary>
        /// Palauttaa kilpailupäivän KAIKKIEN kilpailijoiden kilpailijan ja kilpailijapäivän tiedot.
        /// String.Format()-komennon parametri: kilpailun juoksevan päivän id.
        /// </summary>
        public const string GET_ALL_PERSONS_OF_DAY = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE pd.COMPETITION_ID = {0} AND pd.PERSON_ID = p.ID";

        /// <summary>
        /// Palauttaa KAIKKIEN kilpailupäivien KAIKKIEN kilpailijoiden kilpailijan ja kilpailijapäivän tiedot.
        /// </summary>
        public const string GET_ALL_PERSONS = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE pd.PERSON_ID = p.ID";

        /// <summary>
        /// Palauttaa KAIKKIEN kilpailupäivien id:n tunnisteet omaavien kilpailijoiden tiedot.
        /// String.Format()-komennon parametri: kilpailijoiden id:t.
        /// </summary>
        public const string GET_ALL_PERSONS_WITH_IDS = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE pd.PERSON_ID = p.ID AND p.ID IN ({0})";      

        /// <summary>
        /// Palauttaa säännolliset tiedot kilpailijoista, joiden CATEGORYID-kentän arvo on sama kuin parametrina annetaan.
        /// String.Format()-komennon parametreina: haettavan kilpailijan kategorian ID sekä kilpailupäivän id.
        /// </summary>
        public const string GET_PERSONS_OF_DAY_WITH_CATEGORYID = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE pd.CATEGORYID = {0} AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID";

        /// <summary>
        /// Palauttaa säännolliset tiedot kaikilta kilpailijoilta, joiden CATEGORYID-kentän arvo on sama kuin parametrina annetaan.
        /// String.Format()-komennon parametri: haettavan kilpailijan kategorian ID.
        /// </summary>
        public const string GET_PERSONS_WITH_CATEGORYID = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE pd.CATEGORYID = {0} AND pd.PERSON_ID = p.ID";
        
        /// <summary>
        /// Palauttaa säännolliset tiedot kilpailijoista, joiden LICENSE-kentän arvo on annettu.
        /// String.Format()-komennon parametreina: haettavan kilpailijan lisenssinumero sekä kilpailupäivän id.
        /// </summary>
        public const string GET_PERSONS_OF_DAY_WITH_LICENSE = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE p.LICENSE = {0} AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID";

        /// <summary>
        /// Palauttaa säännolliset tiedot kaikilta kilpailijoilta, joiden LICENSE-kentän arvo on annettu.
        /// String.Format()-komennon parametri: haettavan kilpailijan lisenssinumero.
        /// </summary>
        public const string GET_PERSONS_WITH_LICENSE = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE p.LICENSE = {0} AND pd.PERSON_ID = p.ID";

        /// <summary>
        /// Palauttaa säännolliset tiedot kilpailijoista, joiden CARDNO-kentän arvo on annettu.
        /// String.Format()-komennon parametreina: kilpailijan SI-tikun numero sekä kilpailupäivän id.
        /// </summary>
        public const string GET_PERSONS_OF_DAY_WITH_CARDNO = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE pd.CARDNO = {0} AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID";

        /// <summary>
        /// Palauttaa säännolliset tiedot annettua id:tä vastaavalta kilpailijalta.
        /// String.Format()-komennon parametreina: kilpailijan id sekä päivän juokseva numero.
        /// </summary>
        public const string GET_PERSON_WITH_ID = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE p.ID = {0} AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1}";

        /// <summary>
        /// Palauttaa kaikki ne kilpailijat, joiden NAME-kentän arvo on null tai "" tai joiden CATEGORYID on pienempi kuin 1.
        /// </summary>
        public const string SELECT_PERSONS_WITH_NULL_NAME_AND_CATEGORYID = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
            " WHERE pd.PERSON_ID = p.ID AND (p.NAME IS NULL OR p.NAME = '' OR pd.CATEGORYID < 1)";

        /// <summary>
        /// Palauttaa kaikki ne kilpailijat, joiden NAME-kentän arvo on null tai ""
        /// </summary>
        public const string SELECT_PERSONS_WITHOUT_NAME = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
            " WHERE pd.PERSON_ID = p.ID AND (p.NAME IS NULL OR p.NAME = '')";

        /// <summary>
        /// Palauttaa kaikki ne kilpailijat, joiden KILPAILIJA-id ei esiinny LEG_PERSON-taulussa.
        /// </summary>
        public const string SELECT_PERSONS_WITHOUT_TEAMS = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
            " WHERE pd.PERSON_ID = p.ID AND p.ID NOT IN (SELECT PERSON_ID FROM LEG_PERSON)";
        
		/// <summary>
		/// Palauttaa kaikki ne kilpailijat, joiden LOWER()-funktiolla muutettu CLUB-kentän arvo on sama kuin annettu.
		/// String.Format()-komennon pitää saada arvoksi pienillä kirjaimilla annettu seuran nimi.
		/// </summary>
		public const string SELECT_PERSONS_WITH_LOWER_CLUB = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE LOWER(p.CLUB) = '{0}' AND p.ID = pd.PERSON_ID";

        /// <summary>
        /// Palauttaa alisarjan kilpailijat, joilla on annettu lähtöaika, pois lukien annettu kilpailija.
        /// String.Format()-komennon parametrit: alisarjan id, lähtöaika, ohitettavan kilpailijan id, kilpailupäivän id.
        /// </summary>
        public const string SELECT_PERSONS_WITH_SUBCATID_STARTTIME_AND_ID = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
            " WHERE pd.SUBCATEGORYID = {0} AND pd.STARTTIME = '{1}' AND p.ID <> {2} AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {3}";

        /// <summary>
        /// Palauttaa kilpailupäivän kilpailijat, joilla on annettu sarja ja alisarja.
        /// String.Format()-komennon parametrit: sarjan id, alisarjan id, kilpailupäivän id.
        /// </summary>
        public const string SELECT_PERSONS_WITH_CAT_AND_SUBCAT = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
            " WHERE pd.CATEGORYID = {0} AND pd.SUBCATEGORYID = {1} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {2}";

        /// <summary>
        /// Palauttaa kilpailupäivän kilpailijat, joiden kilpailunumero on annettu.
        /// String.Format()-komennon parametrit: kilpailunumero, kilpailupäivän id.
        /// </summary>
        public const string GET_PERSONS_OF_DAY_WITH_COMPNO = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE pd.COMPNO = {0} AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID";

        /// <summary>
        /// Palauttaa kilpailupäivän kilpailijat, joiden kilpailunumero on jokin annetuista.
        /// String.Format()-komennon parametrit: kilpailunumerot pilkulla erotettuna, kilpailupäivän id.
        /// </summary>
        public const string GET_PERSONS_OF_DAY_WITH_COMPNOS = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE pd.COMPNO IN ({0}) AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID";

        /// <summary>
        /// Palauttaa sarjan kilpailijat, joilla on annettu lähtöaika, pois lukien annettu kilpailija.
        /// String.Format()-komennon parametrit: sarjan id, lähtöaika, ohitettavan kilpailijan id, kilpailupäivän id.
        /// </summary>
        public const string SELECT_PERSONS_WITH_CATID_STARTTIME_AND_ID = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
            " WHERE pd.CATEGORYID = {0} AND pd.STARTTIME = '{1}' AND p.ID <> {2} AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID ={3}";

        /// <summary>
        /// Palauttaa sarjan annetulla numerolla nimetyn vakanssin kilpailupäivältä.
        /// String.Format()-komennon parametrit: vakanssin numero, sarjan id, kilpailupäivän id.
        /// </summary>
        public const string SELECT_VACANTS_OF_CURRENT_DAY = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
            " WHERE p.NAME = 'Vacant{0}' AND pd.CATEGORYID = {1} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {2}";

        /// <summary>
        /// Palauttaa annettujen sarjojen kilpailijat, joille on asetettu alisarja tai rata.
        /// String.Format()-komennon parametrit: sarjojen id:t pilkulla erotettuna, kilpailupäivän id.
        /// </summary>
        public const string SELECT_PERSONS_WITH_CATEGORYIDS_AND_SUBCAT_OR_COURSE_SET = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
            " WHERE pd.CATEGORYID IN({0}) AND (pd.SUBCATEGORYID <> 0 OR pd.COURSEID <> 0) AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1}";

        /// <summary>
        /// Palauttaa sarjan hylätyt kilpailijat (tarkastustila 2-4) ilman kilpailun ulkopuolisia.
        /// String.Format()-komennon parametrit: sarjan id, kilpailupäivän id.
        /// </summary>
        public const string SELECT_NOT_OK_PERSONS_WHERE_CATEGORY_WITHOUT_OUTSIDERS = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
            " WHERE pd.CATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1} AND pd.CHECKINGSTATUS BETWEEN 2 AND 4";

        /// <summary>
        /// Palauttaa sarjan hyväksytyt kilpailijat (tarkastustila 1) ilman kilpailun ulkopuolisia.
        /// String.Format()-komennon parametrit: sarjan id, kilpailupäivän id.
        /// </summary>
        public const string SELECT_OK_PERSONS_WHERE_CATEGORY_WITHOUT_OUTSIDERS = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
            " WHERE pd.CATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.CHECKINGSTATUS = 1 AND pd.COMPETITION_ID = {1} AND pd.PERSON_ID = p.ID";

        /// <summary>
        /// Palauttaa alisarjan hylätyt kilpailijat (tarkastustila 2-4) ilman kilpailun ulkopuolisia.
        /// String.Format()-komennon parametrit: alisarjan id, kilpailupäivän id.
        /// </summary>
        public const string SELECT_NOT_OK_PERSONS_WHERE_SUB_CAT_WITHOUT_OUTSIDERS = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
            " WHERE pd.SUBCATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1} AND pd.CHECKINGSTATUS BETWEEN 2 AND 4";

        /// <summary>
        /// Palauttaa alisarjan hyväksytyt kilpailijat (tarkastustila 1) ilman kilpailun ulkopuolisia.
        /// String.Format()-komennon parametrit: alisarjan id, kilpailupäivän id.
        /// </summary>
        public const string SELECT_OK_PERSONS_WHERE_SUB_CAT_WITHOUT_OUTSIDERS = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
            " WHERE pd.SUBCATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.CHECKINGSTATUS = 1 AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1}";

        /// <summary>
        /// Palauttaa sarjan maaliin tulleet kilpailijat (tarkastustila 1-4) ilman kilpailun ulkopuolisia.
        /// String.Format()-komennon parametrit: sarjan id, kilpailupäivän id.
        /// </summary>
        public const string SELECT_FINISHED_PERSONS_WHERE_CATEGORY_WITHOUT_OUTSIDERS = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
            " WHERE pd.CATEGORYID = {0} AND pd.OUTSIDER = 0 AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1} AND pd.CHECKINGSTATUS BETWEEN 1 AND 4";

        /// <summary>
        /// Palauttaa kilpailupäivän vakanssit.
        /// String.Format()-komennon parametri: kilpailupäivän id.
        /// </summary>
        public const string SELECT_LIKE_VACANTS = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
            " WHERE p.NAME LIKE 'Vacant%' AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {0}";

        /// <summary>
        /// Palauttaa lisenssittömät kilpailijat, joilla on annettu nimi, pois lukien annettu kilpailija.
        /// String.Format()-komennon parametrit: pienillä kirjaimilla annettu nimi, ohitettavan kilpailijan id.
        /// </summary>
        public const string SELECT_PERSONS_WITH_NAME_ID_AND_LICENSE = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
            " WHERE LOWER(p.NAME) = '{0}' AND p.ID <> {1} AND p.LICENSE = 0 AND p.ID = pd.PERSON_ID";
        
        /// <summary>
        /// Palauttaa kilpailupäivän ne kilpailijat, joiden CLUB-kentän arvo on sama kuin annettu, nimen mukaan järjestettynä.
        /// String.Format()-komennon parametri: seura, kilpailupäivän id.
        /// </summary>
        public const string SELECT_PERSONS_WITH_CLUB = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE p.CLUB = '{0}' AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1} ORDER BY p.NAME ASC";

        /// <summary>
        /// Palauttaa kaikki ne kilpailijat, joiden CLUB-kentän arvo on sama kuin annettu.
        /// String.Format()-komennon parametri: seura.
        /// </summary>
        public const string SELECT_ALL_PERSONS_WITH_CLUB = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE p.CLUB = '{0}' AND pd.PERSON_ID = p.ID ORDER BY p.NAME ASC";

        /// <summary>
        /// Palauttaa kilpailupäivän ne kilpailijat, joiden CLUB-kentän arvo on sama kuin annettu ja joilla on lainatikku.
        /// String.Format()-komennon parametri: seura, kilpailupäivän id.
        /// </summary>
        public const string SELECT_PERSONS_WITH_CLUB_AND_LOANCARD = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE p.CLUB = '{0}' AND pd.LOANCARD > 0 AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ORDER BY p.NAME ASC";

        /// <summary>
        /// Palauttaa kaikki ne kilpailijat, joiden CLUB-kentän arvo on sama kuin annettu.
        /// String.Format()-komennon parametri: seura, kilpailupäivän id.
        /// </summary>
        public const string SELECT_PERSONS_WITH_CLUB2 = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE p.CLUB = '{0}' AND pd.PERSON_ID = p.ID AND pd.COMPETITION_ID = {1}";

        /// <summary>
        /// Palauttaa kaikki ne kilpailijat, joiden CLUB-kentän arvo on sama kuin annettu.
        /// String.Format()-komennon parametri: seura.
        /// </summary>
        public const string SELECT_PERSONS_WITH_CLUB_FOR_ALL_DAYS = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE p.CLUB = '{0}' AND pd.PERSON_ID = p.ID";

        /// <summary>
        /// Palauttaa kaikki kilpailupäivän kilpailijat aakkosjärjestyksessä seuroittain ja nimittäin.
        /// String.Format()-komennon parametri: kilpailupäivän id.
        /// </summary>
        public const string SELECT_PERSONS_ORDER_BY_CLUB_NAME = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} ORDER BY LOWER(p.CLUB), p.NAME";

        /// <summary>
        /// Palauttaa kaikki kilpailijat aakkosjärjestyksessä seuroittain ja nimittäin.
        /// </summary>
        public const string SELECT_PERSONS_ORDER_BY_CLUB_NAME_FOR_ALL_DAYS = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
		    			" WHERE p.ID = pd.PERSON_ID ORDER BY LOWER(p.CLUB), p.NAME";

		/// <summary>
        /// Palauttaa kaikki kilpailupäivän ne kilpailijat, joilla ei ole seuraa ilmoitettu (CLUB-kenttä on null)
        /// String.Format()-komennon parametri: kilpailupäivän id.
        /// </summary>
        public const string SELECT_PERSONS_WITH_NO_CLUB = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE p.CLUB IS NULL AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0}";
        
		/// <summary>
        /// Palauttaa kaikki kilpailijat, joilla ei ole seuraa ilmoitettu (CLUB-kenttä on null)
        /// </summary>
        public const string SELECT_ALL_PERSONS_WITH_NO_CLUB = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE p.CLUB IS NULL AND p.ID = pd.PERSON_ID";

		/// <summary>
        /// Palauttaa kilpailupäivän kilpailijat, joilla ei ole seuraa ilmoitettu (CLUB-arvo on null) ja joilla on lainatikku.
        /// String.Format()-komennon parametri: kilpailupäivän id.
        /// </summary>
        public const string SELECT_PERSONS_WITH_NO_CLUB_WITH_LOAN_CARD = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE p.CLUB IS NULL AND pd.LOANCARD > 0 AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} ORDER BY p.NAME ASC";
        
		/// <summary>
        /// Palauttaa kilpailupäivän ne kilpailijat, joilla on annettu rata ja alisarja.
        /// String.Format()-komennon parametrit: radan id, alisarjan id, kilpailupäivän id.
        /// </summary>
        public const string SELECT_PERSONS_OF_COURSE_OF_SUBCAT = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE pd.COURSEID = {0} AND pd.SUBCATEGORYID = {1} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {2}";

        /// <summary>
        /// Palauttaa kaikki ne kilpailijat, joilla on annettu tarkastustulos, sarja ja alisarja.
        /// String.Format()-komennon parametrit: tarkastustuloksen kertova koodi, sarjan id, alisarjan id ja kilpailupäivän id.
        /// </summary>
        public const string SELECT_PERSONS_WITH_CHECKINGSTATUS_CAT_AND_SUBCAT = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.SUBCATEGORYID = {2} AND pd.COMPETITION_ID = {3} AND pd.PERSON_ID = p.ID";

        /// <summary>
        /// Palauttaa kaikki ne kilpailijat, joilla on annettu tarkastustulos ja sarja.
        /// String.Format()-komennon parametrit: tarkastustuloksen kertova koodi, sarjan id ja kilpailupäivän id.
        /// </summary>
        public const string SELECT_PERSONS_WITH_CHECKINGSTATUS_CAT = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE pd.CHECKINGSTATUS = {0} AND pd.CATEGORYID = {1} AND pd.COMPETITION_ID = {2} AND p.ID = pd.PERSON_ID";

        /// <summary>
        /// Palauttaa kilpailijat, joilla on annettu nimi, seura ja syntymävuosi.
        /// String.Format()-komennon parametrit: pienillä kirjaimilla annettu nimi, pienillä kirjaimilla annettu seura, 
		/// syntymävuosi, kilpailupäivän id.
        /// </summary>
        public const string SELECT_PERSONS_WITH_NAME_AND_CLUB_AND_BIRTHYEAR = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE LOWER(p.NAME) = '{0}' AND LOWER(p.CLUB) = '{1}' AND p.BIRTHYEAR = {2} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {3}";
        
		/// <summary>
        /// Palauttaa kilpailijat, jotka kuuluvat tiettyyn seuraan ja joilla on jompikumpi annetuista tarkastustuloksista.
        /// String.Format()-komennon parametrit: Seuran nimi pienillä kirjaimilla, ensimmäinen tarkastustulos, toinen tarkastustulos, kilpailupäivän id.
        /// </summary>
        public const string SELECT_OK_CLUB_PERSONS = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE LOWER(p.CLUB) = '{0}' AND (pd.CHECKINGSTATUS = {1} OR pd.CHECKINGSTATUS = {2}) AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {3}";

		/// <summary>
        /// Palauttaa kilpailijat, jotka kuuluvat tiettyyn seuraan.
        /// String.Format()-komennon parametrit: Seuran nimi pienillä kirjaimilla, kilpailupäivän id.
        /// </summary>
        public const string SELECT_CLUB_COMPETITORS = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE LOWER(p.CLUB) = '{0}' AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1}";

        /// <summary>
        /// Palauttaa kaikki ne kilpailupäivän kilpailijat, jotka ovat tietyssä SUBCATEGORYID:ssä.
        /// String.Format()-komennon parametrit: Ajettava subcategoryid, kilpailupäivän id, järjestys
        /// </summary>
        public const string SELECT_PERSONS_WITH_SUBCATEGORY = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE pd.SUBCATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ORDER BY {2}";
		        
		/// <summary>
        /// Palauttaa kaikki ne kilpailupäivän kilpailijat, jotka ovat tietyssä CATEGORYID:ssä.
        /// String.Format()-komennon parametrit: Ajettava categoryid, kilpailupäivän id, järjestys
        /// </summary>
        public const string SELECT_PERSONS_WITH_CATEGORY = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE pd.CATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ORDER BY {2}";

        /// <summary>
        /// Palauttaa kaikki kilpailijat, jotka ovat jossakin annetuista CATEGORYID:istä.
        /// String.Format()-komennon parametrit: categoryid:t pilkulla erotettuna, järjestys
        /// </summary>
        public const string SELECT_PERSONS_WITH_CATEGORY_FOR_ALL_DAYS = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE pd.CATEGORYID IN({0}) AND p.ID = pd.PERSON_ID ORDER BY {1}";

        /// <summary>
        /// Palauttaa kaikki kilpailupäivän ne kilpailijat, joilla on tietty SUBCATEGORYID.
        /// String.Format()-komennon parametrit: Ajettava subcategoryid, kilpailupäivän id
        /// </summary>
        public const string SELECT_PERSONS_WITH_SUBCATEGORYID = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE pd.SUBCATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1}";
        
		/// <summary>
        /// Palauttaa kaikki kilpailupäivän ne kilpailijat, joilla on tietty CATEGORYID ja STARTTIME-kentän arvo ei ole ""
        /// String.Format()-komennon parametrit: Ajettava categoryid, ""(tyhjä hakumerkkijono), kilpailupäivän id
        /// </summary>
        public const string SELECT_PERSONS_WITH_CATID_AND_STARTTIME = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE pd.CATEGORYID = {0} AND pd.STARTTIME <> '{1}' AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {2} ORDER BY pd.STARTTIME";
        
		/// <summary>
        /// Palauttaa kaikki kilpailupäivän ne kilpailijat, joilla on tietty CATEGORYID ja STARTTIME-kentän arvo ei ole null
        /// String.Format()-komennon parametrit: Ajettava categoryid, kilpailupäivän id
        /// </summary>
        public const string SELECT_PERSONS_WITH_CATID_AND_ANY_STARTTIME = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE pd.CATEGORYID = {0} AND pd.STARTTIME is not null AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ORDER BY pd.STARTTIME";

        /// <summary>
        /// Palauttaa kaikki kilpailupäivän ne kilpailijat, joilla on tietty SUBCATEGORYID ja STARTTIME-kentän arvo ei ole ""
        /// String.Format()-komennon parametrit: Ajettava subcategoryid, ""(tyhjä hakumerkkijono), kilpailupäivän id
        /// </summary>
        public const string SELECT_PERSONS_WITH_SUBCATID_AND_STARTTIME = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE pd.SUBCATEGORYID = {0} AND pd.STARTTIME <> '{1}' AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {2} ORDER BY pd.STARTTIME";
        
		/// <summary>
        /// Palauttaa kaikki kilpailupäivän ne kilpailijat, joilla kilpailunumero on pienempi kuin 1.
        /// String.Format()-komennon parametrit: kilpailupäivän id
        /// </summary>
        public const string SELECT_PERSONS_WITHOUT_COMPETITION_NUMBER = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE pd.COMPNO < 1 AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0}";
        
		/// <summary>
        /// Palauttaa kaikki kilpailupäivän ne kilpailijat, joilla on STARTTIME-kentän arvo null.
        /// String.Format()-komennon parametrit: kilpailupäivän id
        /// </summary>
        public const string SELECT_PERSONS_WITHOUT_STARTTIME = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE pd.STARTTIME is null AND pd.COMPETITION_ID = {0} AND p.ID = pd.PERSON_ID";
        
		/// <summary>
        /// Palauttaa kaikki kilpailupäivän ne kilpailijat, joilla on STARTTIME-kentän arvo null.
        /// String.Format()-komennon parametrit: kilpailupäivän id
        /// </summary>
        public const string SELECT_PERSONS_WITH_STARTTIME = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE pd.STARTTIME is null AND pd.COMPETITION_ID = {0} AND p.ID = pd.PERSON_ID";
        
		/// <summary>
        /// Palauttaa kaikki kilpailupäivän ne kilpailijat, joilla ei ole SI-tikun numeroa (CARDNO pienempi kuin 1).
        /// String.Format()-komennon parametrit: kilpailupäivän id
        /// </summary>
        public const string SELECT_PERSONS_WHO_DONT_HAVE_CARDNO = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE pd.CARDNO < 1 AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0}";
        
		/// <summary>
        /// Palauttaa ne muut kilpailijat, joilla on sama SI-tikun numero.
        /// String.Format()-komennon parametrit: ohitettavan kilpailijan id, SI-tikun numero.
        /// </summary>
        public const string SELECT_PERSON_WHERE_CARDNO = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
			" WHERE p.ID <> {0} AND pd.CARDNO = {1} AND p.ID = pd.PERSON_ID";
        
		/// <summary>
        /// Palauttaa kilpailupäivän kilpailijat, jotka kilpailunumeroa esiintyy muillakin ilmoittautuneilla kilpailijoilla.
        /// String.Format()-komennon parametrit: kilpailupäivän id.
        /// </summary>
        public const string SELECT_PERSONS_WITH_SAME_COMPNO = @"SELECT DISTINCT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd , PERSON p2, PERSON_DAY pd2 " +
			"WHERE pd.COMPNO = pd2.COMPNO AND pd.COMPNO > 0 AND pd.PERSON_ID <> pd2.PERSON_ID AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} AND pd2.COMPETITION_ID = {0} ORDER BY pd.COMPNO";
        
		/// <summary>
        /// Palauttaa kilpailupäivän kilpailijat, jotka kortin numeroa esiintyy muillakin ilmoittautuneilla kilpailijoilla.
        /// String.Format()-komennon parametrit: kilpailupäivän id.
        /// </summary>
        public const string SELECT_PERSONS_WITH_SAME_CARDNO = @"SELECT DISTINCT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd , PERSON p2, PERSON_DAY pd2 " +
			"WHERE pd.CARDNO = pd2.CARDNO AND pd.CARDNO > 0 AND pd.PERSON_ID <> pd2.PERSON_ID AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} AND pd2.COMPETITION_ID = {0} ORDER BY pd.COMPNO";
        
        /// <summary>
        /// Palauttaa kaikki kilpailijat, jotka ovat samassa SUBCATEGORYID:ssä ja ovat saaneet saman STARTTIME-kentän arvon, mutta jotka eivät ole kuitenkaan kaksi saman kilpailijan eri ilmoittautumista.
        /// String.Format()-komennon parametrit: sarjaid, kilpailupäivän id
        /// </summary>
        public const string SELECT_PERSONS_WITH_SAME_STARTTIME_IN_SUBCATEGORY = @"SELECT DISTINCT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd , PERSON p2, PERSON_DAY pd2 " +
			"WHERE pd.STARTTIME = pd2.STARTTIME AND pd.SUBCATEGORYID = {0} AND pd2.SUBCATEGORYID = {0} AND pd.PERSON_ID <> pd2.PERSON_ID AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ORDER BY pd.STARTTIME";
        
        /// <summary>
        /// Palauttaa kaikki kilpailijat, jotka ovat samassa CATEGORYID:ssä ja ovat saaneet saman STARTTIME-kentän arvon, mutta jotka eivät ole kuitenkaan kaksi saman kilpailijan eri ilmoittautumista.
        /// String.Format()-komennon parametrit: sarjaid, kilpailupäivän id
        /// </summary>
        public const string SELECT_PERSONS_WITH_SAME_STARTTIME_IN_CATEGORY = @"SELECT DISTINCT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd , PERSON p2, PERSON_DAY pd2 " +
			"WHERE pd.STARTTIME = pd2.STARTTIME AND pd.CATEGORYID = {0} AND pd2.CATEGORYID = {0} AND pd.PERSON_ID <> pd2.PERSON_ID AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ORDER BY pd.STARTTIME";
        #endregion

        #region SELECT COUNT()-toiminnolliset kyselyt
        /// <summary>
        /// Palauttaa kilpailupäivän KAIKKIEN sarjojen KAIKKIEN kilpailijoiden lukumäärän.
        /// String.Format()-komennon parametri: kilpailupäivän id.
        /// </summary>
        public const string GET_PERSONS_COUNT_FOR_CURRENT_DAY = @"SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.COMPETITION_ID = {0}";

        /// <summary>
        /// Palauttaa kaikkien kilpailijoiden lukumäärän.
        /// </summary>
        public const string GET_PERSONS_COUNT = @"SELECT COUNT(*) FROM PERSON";

        /// <summary>
        /// Palauttaa kilpailupäivän annetun sarjan kilpailijoiden lukumäärän.
        /// String.Format()-komennon parametrit: sarjan id, kilpailupäivän id.
        /// </summary>
        public const string GET_PERSONS_COUNT_FOR_CATEGORY_FOR_CURRENT_DAY = @"SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.CATEGORYID = {0} AND pd.COMPETITION_ID = {1}";

        /// <summary>
        /// Palauttaa parametrina annettujen sarjojen KAIKKIEN kilpailijoiden lukumäärän.
        /// String.Format()-komennon parametri: sarjojen id:t pilkulla erotettuna.
        /// </summary>
        public const string GET_PERSONS_COUNT_FOR_CATEGORIES = @"SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.CATEGORYID IN ({0})";
        
		/// <summary>
        /// Palauttaa kilpailun juoksevalta päivältä niiden kilpailijoiden lukumäärän, joiden tarkastustieto poikkeaa annetusta.
        /// String.Format()-komennon parametrit: kilpailun juoksevan päivän id ja tarkastustiedon numero.
        /// </summary>
        public const string COMPETITION_DAY_HAS_RESULTS = @"SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.COMPETITION_ID = {0} AND pd.CHECKINGSTATUS <> {1}";

        /// <summary>
        /// Palauttaa koko tietokannasta niiden kilpailijapäivien lukumäärän, joiden tarkastustieto poikkeaa annetusta.
        /// String.Format()-komennon parametri: tarkastustiedon numero.
        /// </summary>
        public const string COMPETITION_HAS_RESULTS = @"SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.CHECKINGSTATUS <> {0}";
        
		/// <summary>
        /// Palauttaa niiden kilpailijapäivien kohteiden lukumäärän, joilla on STARTTIME voinut muodostaa esimerkiksi vahingossa sekunnin.
        /// String.Format()-komennon parametri: kilpailupäivän id.
        /// </summary>
        public const string SELECT_COUNT_OF_STARTTIMES_CONTAINING_SECONDS = @"SELECT COUNT(*) FROM PERSON_DAY WHERE CHAR_LENGTH(STARTTIME) = 8 AND CAST(substring(STARTTIME FROM 7) AS INT) > 0 AND COMPETITION_ID = {0}";

		/// <summary>
        /// Palauttaa kilpailun juoksevalta päivältä löytyvien kohteena annetun tarkastustiedon lukumäärän.
        /// String.Format()-komennon parametrit: tarkastustiedon numero ja kilpailun juoksevan päivän id.
        /// </summary>
        public const string STATUS_COUNT_OF_DAY = @"SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.CHECKINGSTATUS = {0} AND pd.COMPETITION_ID = {1}";

		/// <summary>
        /// Palauttaa niiden kilpailijoiden määrän, jotka kuuluvat tiettyyn SUBCATEGORYID:n mukaisesti määriteltyyn sarjaan.
        /// String.Format()-komennon parametrit: sarjan id.
        /// </summary>
        public const string SELECT_PERSON_COUNT_WHERE_SUBCATEGORYID = @"SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.SUBCATEGORYID = {0}";
        
		/// <summary>
        /// Palauttaa niiden kilpailijoiden määrän, jotka kuuluvat tiettyyn SUBCATEGORYID:n mukaisesti määriteltyyn sarjaan juoksevan päivän osalta.
        /// String.Format()-komennon parametrit: sarjan id ja kilpailupäivän id.
        /// </summary>
        public const string SELECT_PERSON_COUNT_WHERE_SUBCATEGORYID_AND_DAY = @"SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.SUBCATEGORYID = {0} AND pd.COMPETITION_ID = {1}";
        
		/// <summary>
        /// Palauttaa niiden kilpailijoiden määrän, jotka kuuluvat tiettyyn CATEGORYID:n mukaisesti määriteltyyn sarjaan.
        /// String.Format()-komennon parametrit: sarjan id.
        /// </summary>
        public const string SELECT_PERSON_COUNT_WHERE_CATEGORYID = @"SELECT COUNT(*) FROM PERSON_DAY pd WHERE pd.CATEGORYID = {0}";

        /// <summary>
        /// Palauttaa tiimien määrän, jotka kuuluvat tiettyyn CATEGORYID:n mukaisesti määriteltyyn sarjaan.
        /// String.Format()-komennon parametrit: sarjan id.
        /// </summary>
        public const string SELECT_TEAM_COUNT_WHERE_CATEGORYID = @"SELECT COUNT(*) FROM TEAM WHERE CATEGORY_ID = {0}";

        /// <summary>
        /// Palauttaa niiden kilpailijoiden määrän, joilla SI-tikun numero on annettu.
        /// String.Format()-komennon parametri: kilpailupäivän id.
        /// </summary>
        public const string SELECT_PERSON_COUNT_WHO_HAVE_CARDNO = @"SELECT COUNT(*) FROM PERSON_DAY WHERE CARDNO > 0 AND COMPETITION_ID = {0}";

        /// <summary>
        /// Palauttaa kilpailupäivien lukumäärän.
        /// </summary>
        public const string SELECT_DAY_COUNT = @"SELECT COUNT(*) FROM COMPETITION";
        
		/// <summary>
        /// Palauttaa kaikkien sarjojen eri-nimisten sarjojen lukumäärän.
        /// </summary>
        public const string SELECT_DIFFERENT_CATEGORIES = @"SELECT COUNT(distinct(NAME)) FROM CATEGORY";
        
        /// <summary>
        /// Palauttaa annetun kilpailupäivän annettuun id:seen viittaavien kilpailutulosten lukumäärän.
        /// String.Format()-komennon parametrit: kilpailijan id ja kilpailupäivän id.
        /// </summary>
        public const string COMPETITOR_HAS_RESULTS_FOR_DAY = @"SELECT COUNT(*) FROM RESULTS WHERE PERSONID = {0} AND COMPETITION_ID = {1}";

        /// <summary>
        /// Palauttaa kilpailussa olevien kilpailijoiden lukumäärän, joiden lisenssinumero on annettu.
        /// String.Format()-komennon parametri: lisenssinumero.
        /// </summary>
        public const string SELECT_PERSONS_COUNT_WHERE_LICENSE = @"SELECT COUNT(*) FROM PERSON WHERE LICENSE = {0}";

        /// <summary>
        /// Palauttaa kilpailussa olevien kilpailijoiden lukumäärän, joiden SI-tikun numero tai kilpailunumero on annettu.
        /// String.Format()-komennon parametrit: kilpailupäivän id, SI-tikun numero ja kilpailunumero.
        /// </summary>
        public const string SELECT_PERSONS_COUNT_WHERE_CARDNO_OR_COMPNO = @"SELECT COUNT(*) FROM PERSON_DAY WHERE COMPETITION_ID = {0} AND (CARDNO = {1} OR COMPNO = {2})";

        /// <summary>
        /// Palauttaa kilpailussa olevien kilpailijoiden lukumäärän, joiden SI-tikun numero on annettu.
        /// String.Format()-komennon parametrit: kilpailupäivän id, SI-tikun numero.
        /// </summary>
        public const string SELECT_PERSONS_COUNT_WHERE_CARDNO = @"SELECT COUNT(*) FROM PERSON_DAY WHERE COMPETITION_ID = {0} AND CARDNO = {1}";

        /// <summary>
        /// Palauttaa tiimien lukumäärän.
        /// </summary>
        public const string SELECT_TEAM_COUNT = @"SELECT COUNT(*) FROM TEAM";

        /// <summary>
        /// Palauttaa parametrinä annetun sarjan lähtöajan saaneiden kilpailijoiden lukumäärän.
        /// String.Format()-komennon parametreina sarjan id ja kilpailpäivän id.
        /// </summary>
        public const string SELECT_STARTTIME_COUNT_FOR_CATEGORY = @"SELECT COUNT(*) FROM PERSON_DAY WHERE CATEGORYID = {0} AND COMPETITION_ID = {1} AND STARTTIME is not null";
        
		/// <summary>
        /// Kilpailupäivän sarjojen lukumäärän
        /// String.Format()-komennon parametri: kilpailupäivän id
        /// </summary>
        public const string CURRENT_DAY_CATEGORIES_COUNT = @"SELECT COUNT(*) FROM CATEGORY WHERE COMPETITION_ID = {0}";
        #endregion

        #region Tiimisäännöllisten ominaisuuksien SELECT-kyselyt
        /// <summary>
        /// Palauttaa kaikki TEAM-taulun rivit, joiden CLUBNAME-kentän arvo on null tai '' tai joiden CATEGORY_ID on pienempi kuin 1.
        /// </summary>
        public const string SELECT_TEAMS_WITH_NULL_NAME_AND_CATEGORYID = @"SELECT * FROM TEAM WHERE CLUBNAME IS NULL OR CLUBNAME = '' OR  CATEGORY_ID < 1";
        
		/// <summary>
        /// Palauttaa kaikki TEAM-taulun rivit, joiden LOWER()-funktiolla muutettu CLUBNAME-kentän arvo on sama kuin annettu.
		/// String.Format()-komennon pitää saada arvoksi pienillä kirjaimilla annettu seuran nimi.
        /// </summary>
        public const string SELECT_TEAMS_WITH_LOWER_CLUB = @"SELECT * FROM TEAM WHERE LOWER(CLUBNAME) = '{0}'";
        
		/// <summary>
        /// Palauttaa kaikki TEAM-taulun rivit, joiden COMPNO-kenttä on pienempi kuin 1.
        /// </summary>
        public const string SELECT_TEAMS_WITHOUT_COMPNO = @"SELECT * FROM TEAM WHERE COMPNO < 1";
        
		/// <summary>
        /// Palauttaa kaikki TEAM-taulun rivit, joiden COMPNO-kentän arvo on sama kuin jollakin toisella TEAM-taulun rivillä.
        /// </summary>
        public const string SELECT_TEAMS_WITH_SAME_COMPNO = @"SELECT DISTINCT t1.* FROM TEAM t1, TEAM t2 WHERE t1.COMPNO = t2.COMPNO AND t1.ID <> t2.ID AND t1.COMPNO > 0";

		/// <summary>
        /// Palauttaa kilpailijaa vastaavan kilpailuryhmän.
        /// String.Format()-komennon parametri: kilpailijan id.
        /// </summary>
        public const string SELECT_TEAM_OF_PERSON = @"SELECT t.* FROM TEAM t, LEG l, LEG_PERSON lp WHERE lp.PERSON_ID = {0} and lp.LEG_ID = l.ID and t.ID = l.TEAM_ID";

		/// <summary>
        /// Palauttaa kilpailijoita vastaavat kilpailuryhmät. 
        /// String.Format()-komennon parametri: kilpailijoiden id:t pilkuilla erotettuna.
        /// </summary>
        public const string SELECT_TEAMS_OF_PERSON_IDS = @"SELECT t.* FROM TEAM t, LEG l, LEG_PERSON lp WHERE lp.PERSON_ID IN ({0}) and lp.LEG_ID = l.ID and t.ID = l.TEAM_ID";

		/// <summary>
        /// Palauttaa ne kilpailuryhmät, joiden CLUBNAME-kentän arvo alkaa annetulla merkkijonolla.
        /// String.Format()-komennon parametri: CLUBNAME-kentän alkumerkkijono pienillä kirjaimilla.
        /// </summary>
        public const string SELECT_TEAMS_LIKE_NAME = @"SELECT * FROM TEAM WHERE LOWER(CLUBNAME) LIKE '{0}%'";

		/// <summary>
        /// Palauttaa ne kilpailuryhmät, joiden CLUBNAME-kentän arvo on annettu ja joilla on annettu TEAMNO-kentän arvo.
        /// String.Format()-komennon parametrit: seuran nimi pienillä kirjaimilla ja annettu TEAMNO-arvo.
        /// </summary>
        public const string SELECT_TEAMS_WITH_NAME_AND_NUMBER = @"SELECT * FROM TEAM WHERE LOWER(CLUBNAME) = '{0}' AND TEAMNO = {1}";

        /// <summary>
        /// Palauttaa kilpailijoiden id:eitä vastaavat LEG_PERSON-taulun rivit.
        /// </summary>
        public const string SELECT_LEG_PERSONS_OF_PERSON_IDS = @"SELECT * FROM LEG_PERSON WHERE PERSON_ID IN ({0})";

        /// <summary>
        /// Palauttaa annettuja LEG-taulun id:itä vastaavat LEG_PERSON-taulun rivit.
        /// </summary>
        public const string SELECT_LEG_PERSONS_OF_LEG_IDS = @"SELECT * FROM LEG_PERSON WHERE LEG_ID IN ({0})";

        /// <summary>
        /// Hakee LEG-taulusta rivit annettujen id:iden perusteella.
        /// </summary>
        public const string SELECT_LEGS_WITH_IDS = @"SELECT DISTINCT * FROM LEG WHERE ID IN ({0})";

        /// <summary>
        /// Hakee LEG-taulusta annettujen kilpailuryhmien rivit kilpailuryhmän ja osuusnumeron mukaan järjestettynä.
        /// </summary>
        public const string SELECT_LEGS_WITH_TEAM_IDS = @"SELECT DISTINCT * FROM LEG WHERE TEAM_ID IN ({0}) ORDER BY TEAM_ID ASC, LEGNO ASC";
        #endregion

        #region INSERT-kyselyt
        /// <summary>
        /// INSERT-tietojen lisääminen RESULTS-tauluun.
        /// Merkkijonot: @PERSONID, @ORDERNUMBER, @PUNCHCODE, @PUNCHTIME, @FIXEDTIME, @COMPETITION_ID
        /// </summary>
        public const string INSERT_PERSON_RESULTS = @"INSERT INTO RESULTS(PERSONID, ORDERNUMBER, PUNCHCODE, PUNCHTIME, FIXEDTIME, COMPETITION_ID) " +
        "VALUES(@PERSONID, @ORDERNUMBER, @PUNCHCODE, @PUNCHTIME, @FIXEDTIME, @COMPETITION_ID)";

        /// <summary>
        /// INSERT-tietojen lisääminen PERSON_ONLINE_RESULT-tauluun.
        /// Merkkijonot: @PERSONID, @ORDERNUMBER, @CONTROLPOINTID, @RESULT, @COMPETITION_ID
        /// </summary>
        public const string INSERT_PERSON_ONLINE_RESULTS = @"INSERT INTO PERSON_ONLINE_RESULT(PERSONID, ORDERNUMBER, CONTROLPOINTID, RESULT, COMPETITION_ID) " +
            "VALUES(@PERSONID, @ORDERNUMBER, @CONTROLPOINTID, @RESULT, @COMPETITION_ID)";
        
		/// <summary>
        /// INSERT-tietojen lisääminen PERSON-tauluun.
        /// Merkkijonot: @NAME, @CLUB, @LICENSE, @BIRTHYEAR, @ROWVERSION, @SURNAME
        /// </summary>
        public const string INSERT_PERSON = @"INSERT INTO PERSON(NAME, CLUB, LICENSE, BIRTHYEAR, ROWVERSION, SURNAME) VALUES (@NAME, @CLUB, @LICENSE, @BIRTHYEAR, @ROWVERSION, @SURNAME)";
        
		/// <summary>
        /// INSERT-tietojen lisääminen PERSON_DAY-tauluun.
        /// Merkkijonot: @PERSON_ID, @COMPETITION_ID, @CATEGORYID, @CARDNO, @COMPNO, @STARTTIME, @SUBCATEGORYID, @COURSEID, @LOANCARD, @LATEREGISTERED, 
        /// @CHECKINGSTATUS, @CHECKINGDESCRIPTION, @CARDREADINGTIME, @RESULTTIME, @PENALTY_COUNT, @OUTSIDER, @ROWVERSION, @ORIGINAL_CARDCONTENT
        /// </summary>
        public const string INSERT_PERSON_DAY = @"INSERT INTO PERSON_DAY(PERSON_ID, COMPETITION_ID, CATEGORYID, CARDNO, COMPNO, STARTTIME, SUBCATEGORYID, COURSEID, LOANCARD, LATEREGISTERED, CHECKINGSTATUS, CHECKINGDESCRIPTION, CARDREADINGTIME, RESULTTIME, PENALTY_COUNT, OUTSIDER, ROWVERSION, ORIGINAL_CARDCONTENT) " +
            "VALUES (@PERSON_ID, @COMPETITION_ID, @CATEGORYID, @CARDNO, @COMPNO, @STARTTIME, @SUBCATEGORYID, @COURSEID, @LOANCARD, @LATEREGISTERED, @CHECKINGSTATUS, @CHECKINGDESCRIPTION, @CARDREADINGTIME, @RESULTTIME, @PENALTY_COUNT, @OUTSIDER, @ROWVERSION, @ORIGINAL_CARDCONTENT)";

        /// <summary>
        /// Generaattorin arvon lukeminen lisätyn tietokantarivin ID:n verran.
        /// </summary>
        public const string GET_ADDED_PERSON_ID = @"SELECT GEN_ID(GEN_PERSON_ID, 0) AS ID FROM RDB$DATABASE";
        #endregion

        #region UPDATE-kyselyt

        /// <summary>
        /// Kilpailijan tietojen päivittäminen, kun tiedot ovat muuttuneet.
        /// Paikkamerkit (parametrit): @CHECKINGSTATUS, @CHECKINGDESCRIPTION, @CARDREADINGTIME, @RESULTTIME, @PENALTY_COUNT, @ORIGINAL_CARDCONTENT, @PERSON_ID, @COMPETITION_ID
        /// </summary>
        public const string UPDATE_PERSON_CHECKING_INFORMATION = @"UPDATE PERSON_DAY SET CHECKINGSTATUS = @CHECKINGSTATUS, CHECKINGDESCRIPTION = @CHECKINGDESCRIPTION, " +
        "CARDREADINGTIME = @CARDREADINGTIME, RESULTTIME = @RESULTTIME, PENALTY_COUNT = @PENALTY_COUNT, ORIGINAL_CARDCONTENT = @ORIGINAL_CARDCONTENT WHERE PERSON_ID = @PERSON_ID AND COMPETITION_ID = @COMPETITION_ID";

        /// <summary>
        /// Kilpailijan perustietojen päivittäminen.
        /// Paikkamerkit (parametrit): @NAME, @CLUB, @LICENSE, @BIRTHYEAR, @SURNAME, @ROWVERSION, @ID
        /// </summary>
        public const string UPDATE_PERSON_DATA = "UPDATE PERSON SET NAME = @NAME, CLUB = @CLUB, LICENSE = @LICENSE, BIRTHYEAR = @BIRTHYEAR, " +
        "SURNAME = @SURNAME, ROWVERSION = @ROWVERSION WHERE ID = @ID";

        /// <summary>
        /// Kilpailijan päivien tietojen päivittäminen yleisten tietojen osalta.
        /// Paikkamerkit (parametrit): @CATEGORYID, @CARDNO, @COMPNO, @STARTTIME, @SUBCATEGORYID, @COURSEID, @LOANCARD, 
        /// @LATEREGISTERED, @CHECKINGSTATUS, @CHECKINGDESCRIPTION, @CARDREADINGTIME, @RESULTTIME, @PENALTY_COUNT, @OUTSIDER, @ROWVERSION, @ORIGINAL_CARDCONTENT, @PERSON_ID, @COMPETITION_ID
        /// </summary>
        public const string UPDATE_PERSON_DAY_DATA = "UPDATE PERSON_DAY SET CATEGORYID = @CATEGORYID, CARDNO = @CARDNO, COMPNO = @COMPNO, STARTTIME = @STARTTIME, " +
        "SUBCATEGORYID = @SUBCATEGORYID, COURSEID = @COURSEID, LOANCARD = @LOANCARD, LATEREGISTERED = @LATEREGISTERED, CHECKINGSTATUS = @CHECKINGSTATUS, " +
        "CHECKINGDESCRIPTION = @CHECKINGDESCRIPTION, CARDREADINGTIME = @CARDREADINGTIME, RESULTTIME = @RESULTTIME, PENALTY_COUNT = @PENALTY_COUNT, OUTSIDER = @OUTSIDER, ROWVERSION = @ROWVERSION, ORIGINAL_CARDCONTENT = @ORIGINAL_CARDCONTENT WHERE PERSON_ID = @PERSON_ID AND COMPETITION_ID = @COMPETITION_ID";

        /// <summary>
        /// SI-tikun numeron päivittäminen kilpailijalle annettuna päivänä.
        /// Paikkamerkit (parametrit): @CARDNO, @PERSON_ID, @COMPETITION_ID
        /// </summary>
        public const string UPDATE_CARD_TO_DAYS = "UPDATE PERSON_DAY SET CARDNO = @CARDNO WHERE PERSON_ID = @PERSON_ID AND COMPETITION_ID = @COMPETITION_ID";
        /// <summary>
        /// Kilpailunumeron päivittäminen.
        /// Paikkamerkit (parametrit): @COMPNO, @PERSON_ID, @COMPETITION_ID
        /// </summary>
        public const string UPDATE_COMPNO_TO_DAYS = "UPDATE PERSON_DAY SET COMPNO = @COMPNO WHERE PERSON_ID = @PERSON_ID AND COMPETITION_ID = @COMPETITION_ID";

        /// <summary>
        /// SI-tikun numeron päivittäminen kilpailijalle kaikkina päivinä.
        /// Paikkamerkit (parametrit): @CARDNO, @PERSON_ID
        /// </summary>
        public const string UPDATE_CARD = "UPDATE PERSON_DAY SET CARDNO = @CARDNO WHERE PERSON_ID = @PERSON_ID";
        /// <summary>
        /// Lainatikun arvon päivittäminen.
        /// Paikkamerkit (parametrit): @LOANCARD, @PERSON_ID
        /// </summary>
        public const string UPDATE_LOAN_CARD = @"UPDATE PERSON_DAY SET LOANCARD = @LOANCARD WHERE PERSON_ID = @PERSON_ID";
        /// <summary>
        /// Myöhästyneen kilpailijan tietojen päivittäminen.
        /// Paikkamerkit (parametrit): @LATEREGISTERED, @PERSON_ID
        /// </summary>
        public const string UPDATE_LATE_ENTRANT = "UPDATE PERSON_DAY SET LATEREGISTERED = @LATEREGISTERED WHERE PERSON_ID = @PERSON_ID";
        /// <summary>
        /// Ulkopuolisen kilpailijan tietojen päivittäminen.
        /// Paikkamerkit (parametrit): @OUTSIDER, @PERSON_ID
        /// </summary>
        public const string UPDATE_OUTSIDER = "UPDATE PERSON_DAY SET OUTSIDER = @OUTSIDER WHERE PERSON_ID = @PERSON_ID";
        /// <summary>
        /// Sarjan id:tä koskevan kentän päivittäminen.
        /// Paikkamerkit (parametrit): @CATEGORYID, @PERSON_ID, @COMPETITION_ID
        /// </summary>
        public const string UPDATE_CATEGORY = "UPDATE PERSON_DAY SET CATEGORYID = @CATEGORYID WHERE PERSON_ID = @PERSON_ID AND COMPETITION_ID = @COMPETITION_ID";

        /// <summary>
        /// @CARDNO kentän paikkamerkki.
        /// </summary>
        public const string FIELD_PERSON_DAY_CARDNO = "@CARDNO";

        /// <summary>
        /// @LOANCARD kentän paikkamerkki.
        /// </summary>
        public const string FIELD_PERSON_DAY_LOANCARD = "@LOANCARD";

        /// <summary>
        /// @LATEREGISTERED kentän paikkamerkki.
        /// </summary>
        public const string FIELD_PERSON_DAY_LATE_ENTRANT = "@LATEREGISTERED";

        /// <summary>
        /// @OUTSIDER kentän paikkamerkki.
        /// </summary>
        public const string FIELD_PERSON_DAY_OUTSIDER = "@OUTSIDER";

        /// <summary>
        /// Kaikkien kilpailuryhmän tietojen päivittäminen.
        /// Paikkamerkit (parametrit): @COMPNO, @TEAMNO, @CLUBNAME, @COUNTRY, @CHECKINGSTATUS, @RESULTTIME, @CATEGORY_ID, @ROWVERSION, @ID
        /// </summary>
        public const string UPDATE_TEAM_DATA = @"UPDATE TEAM SET COMPNO = @COMPNO, TEAMNO = @TEAMNO, CLUBNAME = @CLUBNAME, COUNTRY = @COUNTRY, " +
        "CHECKINGSTATUS = @CHECKINGSTATUS, RESULTTIME = @RESULTTIME, CATEGORY_ID = @CATEGORY_ID, ROWVERSION = @ROWVERSION WHERE ID = @ID";

        /// <summary>
        /// Sarjan tietojen päivittäminen.
        /// Paikkamerkit (parametrit): @LEG_FINISH_ENDTIME, @RELAY_MASS_STARTTIME, @ID
        /// </summary>
        public const string UPDATE_CATEGORY_DATA = @"UPDATE CATEGORY SET LEG_FINISH_ENDTIME = @LEG_FINISH_ENDTIME, RELAY_MASS_STARTTIME = @RELAY_MASS_STARTTIME WHERE ID = @ID";
        /// <summary>
        /// Alisarjan ensimmäisen lähtöajan päivittäminen.
        /// Paikkamerkit (parametrit): @FIRSTSTARTTIME, @ID
        /// </summary>
        public const string UPDATE_SUBCATEGORY_FIRSTSTARTTIME = @"UPDATE SUBCATEGORY SET FIRSTSTARTTIME = @FIRSTSTARTTIME WHERE ID = @ID";
        #endregion

        #region DELETE-kyselyt
        /// <summary>
        /// Kilpailun tiettynä päivänä olevan kilpailijan poistaminen
        /// Paikkamerkit (parametrit): @PERSON_ID, @COMPETITION_ID
        /// </summary>
        public const string DELETE_PERSONS_FROM_DAY = @"DELETE FROM PERSON_DAY WHERE PERSON_ID = @PERSON_ID AND COMPETITION_ID = @COMPETITION_ID";

        /// <summary>
        /// Kilpailijan tiettynä päivänä olevien leimaustietojen poistaminen
        /// Paikkamerkit (parametrit): @PERSONID, @COMPETITION_ID
        /// </summary>
        public const string DELETE_RESULTS_WITH_PERSONID = @"DELETE FROM RESULTS WHERE PERSONID = @PERSONID AND COMPETITION_ID = @COMPETITION_ID";
        
		/// <summary>
        /// Kilpailijoiden poistaminen tietokannasta. Lausekkeen perään lisätään pilkulla erotetut id:t ja loppusulku ")".
        /// </summary>
        public const string DELETE_PERSONS = @"DELETE FROM PERSON WHERE ID IN(";
        #endregion

        #region Ratoja koskevat SELECT-kyselyt
        /// <summary>
        /// Palauttaa taulun COURSE kaikki kohteet, joiden NAME-kentän arvo on NULL.
        /// </summary>
        public const string SELECT_NULL_COURSES = @"SELECT * FROM COURSE WHERE NAME IS NULL";

        /// <summary>
        /// Hakee radat nimien perusteella.
        /// String.Format()-komennon parametri: radan nimi.
        /// </summary>
        public const string SELECT_COURSES_WITH_NAME = @"SELECT * FROM COURSE WHERE NAME = '{0}'";

        /// <summary>
        /// Hakee radat ID:iden perusteella.
        /// String.Format()-komennon parametri: radan ID.
        /// </summary>
        public const string SELECT_COURSES_WITH_IDS = @"SELECT * FROM COURSE WHERE ID IN ({0})";

        /// <summary>
        /// Hakee alisarjaan liitetyt radat.
        /// String.Format()-komennon parametri: alisarjan id.
        /// </summary>
        public const string SELECT_COURSES_OF_SUBCATEGORY = @"select * from course where id in (select courseid from category_course where subcategoryid = {0})";

        /// <summary>
        /// Hakee sarjat, joiden alisarjoihin annettu rata on liitetty.
        /// String.Format()-komennon parametri: radan id.
        /// </summary>
        public const string SELECT_WITH_COURSE_ID = @"select c.* from category c, category_course cc, subcategory s where cc.courseid = {0} and s.id = cc.subcategoryid and s.categoryid = c.id order by c.ORDERNUMBER, s.ORDERNUMBER";
        #endregion

        #region Sarjoja koskevat SELECT-kyselyt
        /// <summary>
        /// Palauttaa taulun CATEGORY kaikki kohteet, joiden NAME-kentän arvo on NULL, ORDERNUMBER-kentän mukaan järjestettynä.
        /// </summary>
        public const string SELECT_NULL_CATEGORIES = @"SELECT * FROM CATEGORY WHERE NAME IS NULL ORDER BY ORDERNUMBER";

        /// <summary>
        /// Hakee sarjoja, joilla on annettu nimi. 
        /// String.Format()-komennon parametri: kategorian nimi.
        /// </summary>
        public const string SELECT_CATEGORIES_WITH_NAME_ORDERBY_ORDERNUMBER = @"SELECT * FROM CATEGORY WHERE NAME = '{0}' ORDER BY ORDERNUMBER";

        /// <summary>
        /// Hakee alisarjat, joihin annettu rata on liitetty.
        /// String.Format()-komennon parametri: radan id.
        /// </summary>
        public const string SELECT_SUBCATEGORIES_OF_COURSE = @"select * from subcategory where id in (select subcategoryid from category_course where courseid = {0})";

        /// <summary>
        /// Hakee sarjan ORDERNUMBER-kentän mukaan.
        /// String.Format()-komennon parametrit: ORDERNUMBER-arvo, kilpailupäivän id.
        /// </summary>
        public const string SELECT_CATEGORY_WITH_ORDERNUMBER = @"SELECT * FROM CATEGORY WHERE ORDERNUMBER = {0} AND COMPETITION_ID = {1}";

        /// <summary>
        /// Hakee sarjat, joiden alisarjalla on annettu lähtönumero.
        /// String.Format()-komennon parametrit: haettava lähtönumero, kilpailupäivän id.
        /// </summary>
        public const string SELECT_WITH_START_NUMBER = @"select distinct " +
           @"c.ID, " +
           @"c.NAME, " +
           @"c.STARTINGINTERVAL, " +
           @"c.FEEAMOUNT, " +
           @"c.PENALTY, " +
           @"c.LATEFEEAMOUNT, " +
           @"c.PRIZEAMOUNT, " +
           @"c.CORRESPONDING_LICREG_NAME, " +
           @"c.GENDER, " +
           @"c.AGEMIN, " +
           @"c.AGEMAX, " +
           @"c.ORDERNUMBER, " +
           @"c.STATUS, " +
           @"c.TIMING_MODE, " +
           @"c.VACANT_PLACE_COUNT, " +
           @"c.COMPETITION_ID, " +
           @"c.RELAY_LEG_AMOUNT, " +
           @"c.LEG_FINISH_ENDTIME, " +
           @"c.RELAY_MASS_STARTTIME " +
       "from category c, subcategory s where " +
       @"s.startnumber = {0} and " +
       "s.categoryid = c.id and c.COMPETITION_ID = {1} order by c.ORDERNUMBER, s.ORDERNUMBER";
        #endregion

        #region Kilpailijahakujen osat

        /// <summary>
        /// Hakee kaikki eri seurat kilpailijoiden ja kilpailuryhmien tiedoista.
        /// </summary>
        public const string GET_ALL_DIFFERENT_CLUBS = @"SELECT CLUB FROM PERSON UNION SELECT CLUBNAME FROM TEAM";

        /// <summary>
        /// Seuraehto. String.Format()-komennon parametri: seuran nimi pienillä kirjaimilla.
        /// </summary>
        public const string AND_LOWER_CLUB = @" AND LOWER(p.CLUB) = '{0}' ";

        /// <summary>
        /// Lainatikkuehto.
        /// </summary>
        public const string AND_LOAN_CARD = @" AND pd.LOANCARD > 0";

        /// <summary>
        /// Tarkastustilaehto. String.Format()-komennon parametri: poissuljettu tarkastustila.
        /// </summary>
        public const string AND_PERSON_CHECKING_STATUS_NOT = @" AND pd.CHECKINGSTATUS <> {0}";

        /// <summary>
        /// Järjestys nimen mukaan.
        /// </summary>
        public const string ORDER_BY_NAME = @"LOWER(p.NAME) ASC";

        /// <summary>
        /// Järjestys kilpailupäivän ja lähtöajan mukaan.
        /// </summary>
        public const string ORDER_BY_COMPETITIONID_AND_STARTTIME = @"pd.COMPETITION_ID, pd.STARTTIME ASC";

        /// <summary>
        /// Järjestys kilpailupäivän ja kilpailunumeron mukaan.
        /// </summary>
        public const string ORDER_BY_COMPETITIONID_AND_COMPNO = @"pd.COMPETITION_ID, pd.COMPNO ASC";

        /// <summary>
        /// Hakee annettujen kilpailijoiden päiväkohtaiset tiedot.
        /// String.Format()-komennon parametri: kilpailijoiden id:t pilkulla erotettuna.
        /// </summary>
        public const string SELECT_PERSONS_DAYS = @"SELECT PERSON_ID, CATEGORYID, COURSEID, CARDNO, COMPNO, LOANCARD, STARTTIME, RESULTTIME, CHECKINGSTATUS, LATEREGISTERED, COMPETITION_ID, ORIGINAL_CARDCONTENT FROM PERSON_DAY WHERE PERSON_ID IN({0}) ORDER BY PERSON_ID, COMPETITION_ID ";

        /// <summary>
        /// Hakee kilpailijan muut päivät, joilla SI-tikun numero on 0.
        /// String.Format()-komennon parametrit: kilpailijan id, ohitettavan kilpailupäivän id.
        /// </summary>
        public const string SELECT_DAYS_WITH_ZERO_CARD = @"SELECT COMPETITION_ID FROM PERSON_DAY WHERE CARDNO = 0 AND PERSON_ID = {0} AND COMPETITION_ID <> {1}";

        /// <summary>
        /// Hakee kaikki käytetyt kilpailunumerot.
        /// </summary>
        public const string SELECT_COMPETITION_NUMBERS = @"SELECT DISTINCT COMPNO FROM PERSON_DAY";

        /// <summary>
        /// Palauttaa kaikki kilpailijat, joilla ei ole leimaustietoja.
        /// </summary>
        public const string SELECT_ALL_PERSONS_WITHOUT_PUNCH_DATA = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE p.ID NOT IN (SELECT DISTINCT PERSONID FROM RESULTS) AND p.ID = pd.PERSON_ID";

        /// <summary>
        /// Palauttaa annetuista kilpailijoista ne, joilla ei ole leimaustietoja.
        /// String.Format()-komennon parametri: kilpailijoiden id:t pilkulla erotettuna.
        /// </summary>
        public const string SELECT_PERSONS_WITHOUT_PUNCH_DATA = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd WHERE p.ID in ({0}) AND p.ID NOT IN (SELECT DISTINCT PERSONID FROM RESULTS) AND p.ID = pd.PERSON_ID";

        /// <summary>
        /// Kilpailijahaun alkuosa, jonka perään lisätään hakuehto.
        /// </summary>
        public const string SELECT_FROM_PERSON_WHERE = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
            " WHERE ";

        /// <summary>
        /// Nimen alkuosaehto. String.Format()-komennon parametrit: nimen alku pienillä kirjaimilla, kilpailupäivän id.
        /// </summary>
        public const string NAME_LIKE = @"LOWER(p.NAME) LIKE '{0}%' AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ";

        /// <summary>
        /// Nimen alkuosaehto kaikille päiville. String.Format()-komennon parametri: nimen alku pienillä kirjaimilla.
        /// </summary>
        public const string NAME_LIKE_ALL_DAYS = @"LOWER(p.NAME) LIKE '{0}%' AND p.ID = pd.PERSON_ID ";

        /// <summary>
        /// Kilpailunumeroehto. String.Format()-komennon parametrit: kilpailunumero, kilpailupäivän id.
        /// </summary>
        public const string COMPNO = @"pd.COMPNO = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ";

        /// <summary>
        /// SI-tikkuehto. String.Format()-komennon parametrit: SI-tikun numero, kilpailupäivän id.
        /// </summary>
        public const string CARDNO = @"pd.CARDNO = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ";

        /// <summary>
        /// SI-tikkuehto kaikille päiville. String.Format()-komennon parametri: SI-tikun numero.
        /// </summary>
        public const string CARDNO_ALL_DAYS = @"pd.CARDNO = {0} AND p.ID = pd.PERSON_ID ";

        /// <summary>
        /// Seuran alkuosaehto. String.Format()-komennon parametrit: seuran alku pienillä kirjaimilla, kilpailupäivän id.
        /// </summary>
        public const string CLUB_LIKE = @"LOWER(p.CLUB) LIKE '{0}%' AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ";

        /// <summary>
        /// Sarjaehto. String.Format()-komennon parametrit: sarjan id, kilpailupäivän id.
        /// </summary>
        public const string CATEGORYID = @"pd.CATEGORYID = {0} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {1} ";

        /// <summary>
        /// Tarkastustilaehdon alku; perään lisätään tarkastustila.
        /// </summary>
        public const string CHECKINGSTATUS = @" pd.CHECKINGSTATUS = ";

        /// <summary>
        /// Tarkastustilaehto. String.Format()-komennon parametri: tarkastustilat pilkulla erotettuna.
        /// </summary>
        public const string CHECKINGSTATUS_IN = @" pd.CHECKINGSTATUS IN ({0}) AND p.ID = pd.PERSON_ID";

        /// <summary>
        /// Vaihtoehtoisen tarkastustilaehdon alku; perään lisätään tarkastustila.
        /// </summary>
        public const string OR_CHECKINGSTATUS = @" OR pd.CHECKINGSTATUS = ";

        /// <summary>
        /// Tarkastustilahaun alku, jonka perään lisätään sulkeisiin tulevat tarkastustilaehdot.
        /// String.Format()-komennon parametri: kilpailupäivän id.
        /// </summary>
        public const string CHECKING_STATUS_ALONE = @" p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} AND (";

        /// <summary>
        /// Rangaistusehto. String.Format()-komennon parametri: kilpailupäivän id.
        /// </summary>
        public const string HAS_PENALTY = @"pd.PENALTY_COUNT > 0 AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} ";

        /// <summary>
        /// Lainatikkuehto. String.Format()-komennon parametri: kilpailupäivän id.
        /// </summary>
        public const string HAS_LOANED_CARD = @"pd.LOANCARD > 0 AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {0} ";

        /// <summary>
        /// Palauttaa muut kilpailupäivän kilpailijat, joilla on annettu kilpailunumero.
        /// String.Format()-komennon parametrit: ohitettavan kilpailijan id, kilpailunumero, kilpailupäivän id.
        /// </summary>
        public const string SELECT_PERSON_WHERE_COMPNO = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
            " WHERE p.ID <> {0} AND pd.COMPNO = {1} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {2} ";

        /// <summary>
        /// Palauttaa muut kilpailupäivän kilpailijat, joilla on annettu lisenssinumero.
        /// String.Format()-komennon parametrit: ohitettavan kilpailijan id, lisenssinumero, kilpailupäivän id.
        /// </summary>
        public const string SELECT_PERSON_WHERE_LICENSE = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
            " WHERE p.ID <> {0} AND p.LICENSE = {1} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {2} ";

        /// <summary>
        /// Palauttaa muut kilpailupäivän kilpailijat, joilla on annettu SI-tikun numero.
        /// String.Format()-komennon parametrit: ohitettavan kilpailijan id, SI-tikun numero, kilpailupäivän id.
        /// </summary>
        public const string SELECT_PERSON_WHERE_CARDNO_AND_COMPETITION_ID = @"SELECT pd.*, p.NAME, p.CLUB, p.LICENSE, p.BIRTHYEAR, p.ROWVERSION AS PERSONROWVERSION, p.SURNAME FROM PERSON p, PERSON_DAY pd " +
            " WHERE p.ID <> {0} AND pd.CARDNO = {1} AND p.ID = pd.PERSON_ID AND pd.COMPETITION_ID = {2} ";

        /// <summary>
        /// Hakee radan rastitiedot järjestysnumeron mukaan.
        /// Paikkamerkki (parametri): @COURSEID, radan id.
        /// </summary>
        public const string SELECT_COURSE_CONTROLPOINTINFO = @"select " +
           @"COURSE_CONTROLPOINT.ORDERNUMBER, " +
           @"CONTROLPOINT.ID, " +
           @"CONTROLPOINT.CONTROLCODE, " +
           @"PUNCHCODE.PUNCHCODE, " +
           @"COURSE_CONTROLPOINT.SPLITLENGTH, " +
           @"COURSE_CONTROLPOINT.ISONLINEPOINT, " +
           @"COURSE_CONTROLPOINT.ONLINEPOINT_NAME, " +
           @"COURSE_CONTROLPOINT.ISMEANINGFUL " +
           @"from " +
           @"CONTROLPOINT, " +
           @"COURSE_CONTROLPOINT, " +
           @"PUNCHCODE " +
           @"where " +
           @"COURSE_CONTROLPOINT.courseid = @COURSEID and " +
           @"COURSE_CONTROLPOINT.CONTROLPOINTID = CONTROLPOINT.ID and " +
           @"PUNCHCODE.CONTROLPOINTID = CONTROLPOINT.ID order by " +
           @"COURSE_CONTROLPOINT.ORDERNUMBER asc";

        /// <summary>
        /// Hakee sarjoja niiden nimen perusteella.
        /// String.Format()-komennon parametrit: sarjan nimi pienillä kirjaimilla, kilpailupäivän id.
        /// </summary>
        public const string SELECT_CATEGORIES_BY_NAME = @"SELECT * FROM CATEGORY WHERE LOWER(NAME) = '{0}' AND COMPETITION_ID = {1}";
        #endregion

        #region Tapahtumaloki-kyselyt

        /// <summary>
        /// Päivittää siirretyt TRANSACTION_LOG-taulun rivit loogisesti tietokantaan siirretyiksi. Valitsee ne rivit, joilla LOGGED-kentän arvo on 0 ja muuttaa ne 1:ksi.
        /// </summary>
        public const string UPDATE_TRANSACTIONLOG_ZERO_LOGGED_TO_ONE = "UPDATE TRANSACTION_LOG SET LOGGED = 1 WHERE LOGGED = 0";

        /// <summary>
        /// Hakee TRANSACTION_LOGitä niillä LOGGED:in arvoilla, jotka ovat 0.
        /// </summary>
        public const string SELECT_TRANSACTION_LOGGED_ZEROS = "SELECT ID, SQL FROM TRANSACTION_LOG WHERE LOGGED = 0 ORDER BY ID";
        /// <summary>
        /// Päivittää TRANSACTION_LOGin LOGGED arvon (1) siirrettyjen kenttien id:llä edistyvälle tiedonsiirrolle.
        /// </summary>
        public const string UPDATE_TRANSACTION_LOGGED_TO_ONE_WITH_ID = "UPDATE TRANSACTION_LOG SET LOGGED = 1 WHERE ID IN(:ids:)";
		#endregion

        #region Paikallisen tietokannan kyselyt

        /// <summary>
        /// Hakee henkilön tietoja PERSON-taulusta
        /// </summary>
        public const string SELECT_FROM_LDBPERSON = @"SELECT * FROM PERSON WHERE LOWER(FULLNAME)";
        
		/// <summary>
        /// Hakee niiden henkilöiden määrän PERSON-taulusta, joilla on ranking-pisteitä.
        /// </summary>
        public const string SELECT_RANKING_POINTS_COUNT = @"SELECT COUNT(*) FROM PERSON WHERE POINTS > 0";
        
		/// <summary>
        /// LIKE-ehdon osa. String.Format()-komennon parametri: hakuarvo.
        /// </summary>
        public const string LIKE = @" LIKE {0}";
        
		/// <summary>
        /// Järjestys FULLNAME-kentän mukaan.
        /// </summary>
        public const string ORDER_BY_LOWER_NAME = @" ORDER BY LOWER(FULLNAME)";
        
		/// <summary>
        /// SQL-lausekkeen palauttama tietorivi:
        /// ID, SURNAME, FIRSTNAME, FULLNAME, LICENSENO, CLUBID, CARDNO, BIRTHYEAR, GENDER, FEEDATE
        /// </summary>
        public const string SELECT_WITH_CATEGORY_AND_LICENSE = @"SELECT " +
            @"p.ID, " +
            @"p.SURNAME, " +
            @"p.FIRSTNAME, " +
            @"p.FULLNAME, " +
            @"p.LICENSENO, " +
            @"p.CLUBID, " +
            @"p.CARDNO, " +
            @"p.BIRTHYEAR, " +
            @"p.GENDER, " +
            @"p.FEEDATE " +
            @"FROM PERSON p " +
            @"WHERE p.ID IN (SELECT PERSONID FROM POINTS WHERE CATEGORYID IN (SELECT ID FROM CATEGORY WHERE LOWER(CATEGORYNAME) = '{0}' ORDER BY ORDERNUMBER)) " +
            @"AND p.LICENSENO IN ({1})";

        /// <summary>
        /// Seurahaun alkuosa CLUB-taulusta, jonka perään lisätään ACRONYM-kentän ehto.
        /// </summary>
        public const string SELECT_FROM_LDBCLUB = @"SELECT ID, ACRONYM, FULLNAME, AREA, COUNTRY, CLUBID FROM CLUB WHERE LOWER(ACRONYM)";

        /// <summary>
        /// Hakee modify_timestamp mukaan suurimman arvon points-taulusta
        /// </summary>
        public const string SELECT_MAX_MODIFY_TIMESTAMP = @"SELECT * FROM points WHERE modify_timestamp = (SELECT MAX(modify_timestamp) AS maxtimestamp FROM points)";

        /// <summary>
        /// Hakee kaikki seurat CLUB-taulusta ACRONYM-kentän mukaan aakkosjärjestyksessä.
        /// </summary>
        public const string SELECT_FROM_LDBCLUB_WITH_ORDEBY_ACRONYM = @"SELECT * FROM CLUB ORDER BY LOWER(ACRONYM) ASC";

        /// <summary>
        /// Hakee tietokannasta PERSON-taulun rivit, joiden LICENSENO-kentän arvo on jokin annetuista.
        /// String.Format()-komennon parametri: haettavien kilpailijoiden lisenssinumerot pilkulla erotettuna.
        /// </summary>
        public const string SELECT_PERSONS_WITH_LICENSE_NUMBERS = @"SELECT * FROM PERSON WHERE LICENSENO IN ({0})";
        #endregion

        #region Tietokannan päivityskyselyt

        #region PAIKALLINEN TIETOKANTA

        /// <summary>
        /// Hakee kilpailutiedon revisionumeron.
        /// </summary>

        #region KILPAILUTIETOKANTA
        public const string SELECT_COMPETITION_DATABASE_REVISION = @"SELECT REVISION FROM COMPETITION";
        #endregion

        #region RUNNERREGISTER
        /// <summary>
        /// Tarkistaa onko annetulla nimellä oleva kenttä jo olemassa tietokantataulussa.
        /// </summary>
        public const string SELECT_IS_FIELD_EXISTS_IN_TABLE = @"SELECT COUNT(RDB$FIELD_NAME) FROM RDB$RELATION_FIELDS WHERE RDB$RELATION_NAME = @table AND RDB$FIELD_NAME = @field";
        #endregion
        #endregion

        #region ALTER

        #region KILPAILUTIETOKANTA
        /// <summary>
        /// Lisää tauluun kentän.
        /// String.Format()-komennon parametrit: taulu, kenttä, tietotyyppi.
        /// </summary>
        public const string ALTERTABLE_ADD_FIELD = @"ALTER TABLE {0} ADD {1} {2}";
        #endregion
        #endregion

        #region UPDATE
        /// <summary>
        /// Päivittää kilpailun revisionumeron.
        /// </summary>

        #region KILPAILUTIETOKANTA
        public const string UPDATE_COMPETITION_REVISION = @"UPDATE COMPETITION SET REVISION = @revision";
        #endregion

        #region RUNNERREGISTER
        /// <summary>
        /// Päivittää kilpailijarekisterin revisionumeron.
        /// </summary>
        public const string UPDATE_RUNNERREGISTER_REVISION = @"UPDATE databaseinfo SET revision = @revision";

        /// <summary>
        /// Päivittää kentän tietojen arvon
        /// </summary>
        public const string UPDATE_TABLEFIELD_BY_VALUE = @"UPDATE {0} SET {1} = {2}";

        #endregion
        #endregion

        #endregion

        #region WakeupSetting

        /// <summary>
        /// Selects all server's IDs from WakeupSetting-table.
        /// </summary>
        public const string SELECT_ALL_WAKEUPSETTING_IDS = "SELECT ID FROM WAKEUPSETTING";

        /// <summary>
        /// Inserts wakeup-messages to wakeup cache.
        /// </summary>
        public const string INSERT_WAKEUPMESSAGES = "INSERT INTO WAKEUPMESSAGE(SERVERID, WAKEUPTYPE, WAKEUPMESSAGE, STATUS) VALUES(@SERVERID, @WAKEUPTYPE, @WAKEUPMESSAGE, @STATUS)";
        #endregion

        #region Club

        /// <summary>
        /// Hakee seurat CLUB-taulusta hakumerkkijonon perusteella. Hakee ACRONYM- ja FULLNAME-kenttien merkkijonoja.
        /// </summary>
        public const string SELECT_CLUBS_WITH_ACRONYM = @"SELECT * FROM CLUB WHERE LOWER(ACRONYM) LIKE '%{0}%' OR LOWER(FULLNAME) LIKE '%{0}%' ORDER BY ACRONYM, FULLNAME";
        
		/// <summary>
        /// Hakee seurat CLUB-taulusta hakumerkkijonon perusteella. Hakee AREA-kentän merkkijonoja.
        /// </summary>
        public const string SELECT_CLUBS_WITH_AREA = @"SELECT * FROM CLUB WHERE LOWER(AREA) LIKE '%{0}%' ORDER BY ACRONYM, FULLNAME";
        
		/// <summary>
        /// Hakee seurat CLUB-taulusta hakumerkkijonon perusteella. Hakee COUNTRY-kentän merkkijonoja.
        /// </summary>
        public const string SELECT_CLUBS_WITH_COUNTRY = @"SELECT * FROM CLUB WHERE LOWER(COUNTRY) LIKE '%{0}%' ORDER BY ACRONYM, FULLNAME";

        /// <summary>
        /// Hakee CLUB-taulun seurojen määrän
        /// </summary>
        public const string SELECT_CLUBS_COUNT = @"SELECT COUNT(*) FROM CLUB";
        #endregion
        #region Person

        /// <summary>
        /// Hakee PERSON-taulun rivit, joiden FULLNAME-kentän arvo sisältää tietyn alijonon.
		/// String.Format()-komennon parametrit: haettava alijono pienillä kirjaimilla.
        /// </summary>
        public const string SELECT_PERSONS_WITH_NAME = @"SELECT * FROM PERSON WHERE LOWER(FULLNAME) LIKE '%{0}%' ORDER BY SURNAME, FIRSTNAME";

        /// <summary>
        /// Hakee PERSON-taulun rivit, joiden CARDNO-kentän arvo on annettu SI-tikun numero.
        /// String.Format()-komennon parametrit: SI-tikun numero.
        /// </summary>
        public const string SELECT_PERSONS_WITH_CARD = @"SELECT * FROM PERSON WHERE CARDNO = {0} ORDER BY SURNAME, FIRSTNAME";

        /// <summary>
        /// Hakee PERSON-taulun rivit, joiden LICENSENO-kentän arvo on annettu lisensinumero.
        /// String.Format()-komennon parametrit: lisenssinumero
        /// </summary>
        public const string SELECT_PERSONS_WITH_LICENSENO = @"SELECT * FROM PERSON WHERE LICENSENO = {0} ORDER BY SURNAME, FIRSTNAME";

        /// <summary>
        /// Hakee PERSON-taulun rivit, joiden CLUBID-kentän arvo on jokin annetuista seuran numeroista.
        /// String.Format()-komennon parametrit: seuran numerot pilkkuerotettuna, esim. "1, 4, 13".
        /// </summary>
        public const string SELECT_PERSONS_WITH_CLUB3 = @"SELECT * FROM PERSON WHERE CLUBID IN ({0}) ORDER BY SURNAME, FIRSTNAME";
        
		/// <summary>
        /// Hakee PERSON-taulun rivien määrän
        /// </summary>
        public const string SELECT_PERSONS_COUNT = @"SELECT COUNT(*) FROM PERSON";
        
		/// <summary>
        /// Hakee PERSON-taulun rivit, joiden LICENSENO-kentän arvo on annettu lisensinumero.
        /// Lausekkeen perään lisätään lisenssinumero.
        /// </summary>
        public const string SELECT_PERSONS_WITH_LICENSE2 = @"SELECT * FROM PERSON WHERE LICENSENO = ";

        /// <summary>
        /// Hakee niiden kilpailijoiden määrän, joilla on lisenssimaksun päivämäärä annettu
        /// </summary>
        public const string SELECT_COUNT_FROM_PERSON_WHERE_LICENSE_FEE_DATE_IS_NOT_NULL = @"SELECT COUNT(id) FROM person WHERE  license_feedate IS NOT NULL";
        #endregion

        #region runnerregister
        #region PLUGIN INFO

        /// <summary>
        /// Päivittää määritellyllä nimellä olevan plugin-tiedon
        /// String.Format()-parametrit: modifydate, infoText, name
        /// </summary>
        public const string UPDATE_RUNNERREGISTER_PLUGININFO = @"UPDATE plugininfo SET modifydate='{0}', infoText='{1}' WHERE name='{2}';";

        /// <summary>
        /// Lisää määritellyn nimisen plugin-tiedon
        /// String.Format()-parametrit: nimi, modifydate, infoText
        /// </summary>
        public const string INSERT_RUNNERREGISTER_PLUGININFO = @"INSERT INTO plugininfo(name, modifydate, infoText) VALUES('{0}','{1}','{2}');";

        #endregion
        #region CLUB

        /// <summary>
        /// Päivittää määritellyn lyhenteen omaavan seuran tiedot
        /// String.Format()-parametrit: acronym, fullname, area, country, clubid, WHERE acronym
        /// </summary>
        public const string UPDATE_RUNNERREGISTER_CLUB = @"UPDATE club SET acronym='{0}', fullname='{1}', area='{2}', country='{3}', clubid={4} WHERE acronym='{5}';";

        /// <summary>
        /// Lisää määritellyn nimisen seuran
        /// String.Format()-parametrit: acronym, fullname, area, country, clubid
        /// </summary>
        public const string INSERT_RUNNERREGISTER_CLUB = @"INSERT INTO club(acronym,fullname,area,country,clubid) VALUES('{0}','{1}','{2}','{3}',{4});";
        
        /// <summary>
        /// Hakee seuran id:n seuran nimen mukaan
        /// String.Format()-parametrit: clubacronym
        /// </summary>
        public const string SELECT_RUNNERREGISTER_CLUBID_BYACRONYM = @"(SELECT id FROM club WHERE acronym = '{0}')";
        #endregion
        #region PERSON

        /// <summary>
        /// Päivittää määritellyllä lisenssinumerolla olevan kilpailijan tiedot
        /// String.Format()-parametrit: surname, firstname, fullname, licenseno, cardno, birthyear, gender, license_feedate, clubid, points, WHERE licenseno
        /// </summary>
        public const string UPDATE_RUNNERREGISTER_PERSON = @"UPDATE person SET surname='{0}', firstname='{1}', fullname='{2}', licenseno={3}, cardno={4}, birthyear={5}, gender={6}, license_feedate={7}, clubid={8}, points={9} WHERE licenseno={10};";

        /// <summary>
        /// Lisää määritellyllä nimisen kilpailijan henkilön
        /// String.Format()-parametrit: surname, firstname, fullname, licenseno, cardno, birthyear, gender, license_feedate, clubid, points
        /// </summary>
        public const string INSERT_RUNNERREGISTER_PERSON = @"INSERT INTO person(surname,firstname,fullname,licenseno,cardno,birthyear,gender,license_feedate,clubid,points) VALUES('{0}','{1}','{2}',{3},{4},{5},{6},{7},{8},{9});";
   
        /// <summary>
        /// Hakee kilpailijoiden nimen ja seuran 
        /// </summary>
        public const string SELECT_RUNNERREGISTER_NAMEANDCLUB = @"SELECT person.fullname as personname, club.acronym as clubacronym, club.fullname as clubfullname FROM person, club WHERE club.id = person.clubid";

        /// <summary>
        /// Hakee seuran id:n seuran nimen mukaan
        /// String.Format()-parametrit: clubfullname
        /// </summary>
        public const string SELECT_RUNNERREGISTER_CLUBID_BYFULLNAME = @"(SELECT id FROM club WHERE fullname = '{0}')";

        #endregion
        #endregion

        private SqlCollection()
        {
        }
        }
}
