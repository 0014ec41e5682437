/*
 * One punch read from a card, with its code, punch time and fixed time, saved as XML attributes
 * inside CompetitorInfo's controls list. CompetitorInfo.AddControl sets order, and XmlSerializer
 * uses the empty constructor.
 */
using System.Resources;
using System.Xml;
using System.Xml.Serialization;

using ObriRio.UtilityClasses;
using ObriRio.EmitReader;
using ObriRio.DataAccessLayer;

namespace ObriRio.FinishClient
{
	public class Control
	{
		[XmlAttribute("order")]
		public int order;

		[XmlAttribute("code")]
		public string punchCode;

		[XmlAttribute("punchtime")]
		public int punchtime;

		[XmlAttribute("fixedtime")]
		public int fixedtime;
	
		public Control()
		{
		}


		public Control(string punchCode, int punchtime, int fixedtime)
		{			
			this.punchCode = punchCode;
			this.punchtime = punchtime;
            this.fixedtime = fixedtime;
        }
	}
}
