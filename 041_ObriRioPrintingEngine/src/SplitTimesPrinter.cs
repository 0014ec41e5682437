/*
 * Writes a split-time listing for each category and course to a text or HTML file through the
 * print handler. PrintSplitTimes first writes a header and, in HTML with several categories, an
 * anchor list. For every non-empty category it writes a heading, then per course one or two header
 * lines with control numbers, leg lengths and codes, then one or two lines per competitor with
 * rank-time pairs per control, the result and the pace. For MTB enduro,
 * PrepareCatsToPrintForMtbEnduroSplits first rebuilds the category array around a general category
 * and returns an id-to-name map used for an extra category column. Any exception closes and
 * deletes the partial file and is rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.CalculationManager;
using ObriRio.UtilityClasses;

namespace ObriRio.PrintingEngine
{
    /// <summary>
    /// Has only static members, so no state is kept between calls.
    /// </summary>
    class SplitTimesPrinter
    {
		
        /// <summary>
        /// Writes the whole listing in one pass and returns 0 when done; errors are rethrown to the
        /// caller. bestCount above zero limits rows to that many places, with ties at the cut kept.
        /// colors only has effect for HTML, because text output turns it off. controlCodes adds a
        /// code line under each course header. cumulativeTimes gives each competitor two lines
        /// instead of one.
        /// </summary>
        public static int PrintSplitTimes( CategoryPrints[] catsToPrint, Competition competition,
			int bestCount, bool printAll, bool firstNameFirst, bool longClubNames, string filePath, bool requireNewPage,
			bool includeDns, bool includeOutsidersInResults, bool colors, bool controlCodes, bool cumulativeTimes, IPrintHandler handler, bool mtbEnduroPrint)
        {
            try
            {
                // The stream below is opened in Append mode, so any old file must go first or the
                // new listing would be added after it. A failed delete, for example of a file that
                // does not exist, is ignored.
                File.Delete( filePath );
            }
            // Poikkeustapaukset käsitellään itse
            catch 
            {
            }
            FileStream fs = null;
            StreamWriter sw = null;
            try
            {
                // With an empty path no stream is opened, and sw stays null for every later
                // PrintToFile call.
                if ( filePath != "" )
                {
                    // FileShare.ReadWrite lets other processes open the file while it is being
                    // written. On .NET Framework, Encoding.Default is the system ANSI code page.
                    fs = new FileStream( filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite );
                    sw = new StreamWriter( fs, Encoding.Default );
                }

                if ( handler.PrintMedia == PrintMedias.EHtml )
                {
                    PrintHandler.PrintHtmlFileStart( sw, handler.GetString( "SPLIT_TIMES.Text" ) );
                }

                string str = PrintHandler.FormatPrintHeader( competition );
                DateTime now = DateTime.Now;
                // The formatted clock time is used only in the plain-text header.
                string strDate = string.Format( handler.GetString( "KLO.Text" ), now.ToLongTimeString() );

                if ( handler.PrintMedia == PrintMedias.EHtml )
                {
                    handler.PrintToFile( sw, @"
<h2>" + str + @"</h2>
" );
                }
                else
                {
                    // Text output gets the header plus the time, and colours are forced off
                    // because the highlighting is done with HTML span tags.
                    handler.PrintToFile( sw, str + "  " + strDate );
                    colors = false;
                }
                handler.PrintToFile( sw, "" );

                List<String> categoryIelabels = null;
                List<String> normalLabels = null;
                string general = "";

                // Onko kyseessä MTB enduro?
                if (mtbEnduroPrint)
                {
                    // Fills the general-class member names, the individually printed names and the
                    // general category name from the print layouts.
                    MTBEnduroFinalResultsPrinter.ResolveMtbEnduroCategories(out categoryIelabels, out normalLabels, out general, handler.PrintLayouts);
                }


                // The anchor numbers start at 1 and count only categories with at least one entry,
                // using the same rule as the main loop. The n-th link therefore points at the n-th
                // heading id written there.
                int index = 1;
                // Kategorioiden hypertekstilista
                if ( handler.PrintMedia == PrintMedias.EHtml && catsToPrint.Length > 1 && !mtbEnduroPrint )
                {
                    string str1 = "";
                    foreach ( CategoryPrints thisCatPrints in catsToPrint )
                    {
                        if ( thisCatPrints.TotalCount >= 1 )
                        {
                            str1 = str1 + " <a href=\"#" + index + "\">" + thisCatPrints.Name + "</a> ";
                            index = index + 1;
                        }
                    }
                    handler.PrintToFile( sw, str1 );
                }

                // Reset so the heading ids below repeat the numbering used by the links.
                index = 1;

                if ( handler.PrintMedia == PrintMedias.EHtml )
                {
                    handler.PrintToFile( sw, @"
<blockquote>" );
                }

                // Filled by the preparation call. It is read only for the MTB enduro category
                // column.
                Dictionary<int, string> catNamesById;
                // For MTB enduro this replaces the array with the general category first and the
                // individually printed categories after it.
                catsToPrint = PrepareCatsToPrintForMtbEnduroSplits(catsToPrint, categoryIelabels, general, normalLabels, out catNamesById);

                foreach ( CategoryPrints thisCatPrints in catsToPrint )
                {
                    // Categories with no entries get no heading and do not use up an anchor
                    // number.
                    if ( thisCatPrints.TotalCount >= 1 )
                    {
                        string catName = thisCatPrints.Name;
                        // Length and climb go into the heading only when the category has a single
                        // course. With several courses they appear on each course header line
                        // instead.
                        bool multiCourse = thisCatPrints.HasMultipleCourses();
                        if ( !multiCourse )
                        {
                            // For example, length 5.2 and climb 120 add "   5.20 <km text> , 120
                            // <m text>". Without climb, a positive length adds only the distance,
                            // and a zero length adds nothing.
                            if ( thisCatPrints.Climb > 0 )
                                catName = catName + "   " +
                                    String.Format( "{0:0.00}", thisCatPrints.Length ) + " " +
                                    handler.GetString( "KILOMETER.Text" ) + " , " + thisCatPrints.Climb + " " +
                                    handler.GetString( "METER.Text" );
                            else
                                if ( thisCatPrints.Length > 0 )
                                    catName = catName + "   " +
                                        String.Format( "{0:0.00}", thisCatPrints.Length ) + " " +
                                        handler.GetString( "KILOMETER.Text" );
                        }
                        if ( handler.PrintMedia == PrintMedias.EHtml )
                        {
                            handler.PrintToFile( sw, @"<h3 id=""" + index + @""">" + catName + @"</h3>
" );
                        }
                        else
                        {
                            handler.PrintToFile( sw, catName );
                        }
                        // Increased only for printed categories, which keeps ids in step with the
                        // anchor list.
                        index++;
                        int[] courseArray = thisCatPrints.GetCourseIds();
                        // A category without course ids gets only its heading and a blank line.
                        if ( courseArray == null )
                        {
                            handler.PrintToFile( sw, "" );
                            continue;
                        }
                        // Set whenever the listing is cut, either by a best count or by not
                        // printing all. The same flag is passed to PrepareSplitTimes and to the
                        // sorted person query so both work on the same set.
                        bool deletePasserWarning = false;
                        if ( !printAll || bestCount > 0 )
                            deletePasserWarning = true;

                        // Runs once per category, before any of the per-course split queries
                        // below.
                        thisCatPrints.PrepareSplitTimes( deletePasserWarning, bestCount, includeOutsidersInResults );
                        // The number of control columns for the category. The header loop walks
                        // all of them, whatever course is being printed.
                        int maxControlpointsNumber = thisCatPrints.GetMaxControlpointsNumber();

                        if ( handler.PrintMedia == PrintMedias.EHtml )
                        {
                            handler.PrintToFile( sw, @"
<pre>" );
                        }

                        // Each course gets its own header lines and competitor block within the
                        // category's pre section.
                        foreach ( int courseIndex in courseArray )
                        {
                            // Tulostetaan rastien otsikkorivi ja rastikoodien rivi
                            string courseLine = "";
                            CourseData cData = thisCatPrints.GetCourseData( courseIndex );

                            // A blank prefix as wide as the competitor prefix. The place (6), 2
                            // spaces, name (30), a space and club (9) make 48 characters, or 69
                            // with a 30-wide club column.
                            courseLine = String.Format("{0,6}  {1,30} {2,9}", "", "", "");
                            if (longClubNames)
                            {
                                courseLine = String.Format("{0,6}  {1,30} {2,30}", "", "", "");
                            }
                               
                            // The code line starts with the same blank prefix so that codes sit
                            // under the control numbers.
                            string secondLine = courseLine;

                            // In multi-course categories the place column is 9 wide. The course
                            // text fields 25+1+9+1+5+1+9 give 51 characters, matching a 9+2+30+1+9
                            // competitor prefix; with long club names the 30-wide last field gives
                            // 72.
                            if ( multiCourse )
                            {
                                if ( cData.Climb > 0 )
                                {
                                    courseLine = String.Format( "{0,-25} {1,-9} {2,-5} {3,9}",
                                        handler.GetString( "COURSE2.Text" ) + " " + cData.Name,
                                        String.Format( "{0:0.00}", cData.Length ) + " " + handler.GetString( "KILOMETER.Text" ),
                                        ( cData.Climb + " " + handler.GetString( "METER.Text" ) ),
                                        "" );
                                    secondLine = String.Format("{0,51}", "");
                                    if (longClubNames)
                                    {
                                        courseLine = String.Format("{0,-25} {1,-9} {2,-5} {3,30}",
                                            handler.GetString("COURSE2.Text") + " " + cData.Name,
                                            String.Format("{0:0.00}", cData.Length) + " " + handler.GetString("KILOMETER.Text"),
                                            (cData.Climb + " " + handler.GetString("METER.Text")),
                                            "");
                                        secondLine = String.Format("{0,72}", "");
                                    }
                                }
                                else
                                {
                                    courseLine = String.Format( "{0,-25} {1,-9} {2,-5} {3,9}",
                                        handler.GetString( "COURSE2.Text" ) + " " + cData.Name,
                                        String.Format( "{0:0.00}", cData.Length ) + " " + handler.GetString( "KILOMETER.Text" ),
                                        "",
                                        "" );
                                    secondLine = String.Format("{0,51}", "");
                                    if (longClubNames)
                                    {
                                        courseLine = String.Format("{0,-25} {1,-9} {2,-5} {3,30}",
                                            handler.GetString("COURSE2.Text") + " " + cData.Name,
                                            String.Format("{0:0.00}", cData.Length) + " " + handler.GetString("KILOMETER.Text"),
                                            "",
                                            "");
                                        secondLine = String.Format("{0,72}", "");
                                    }
                                }
                            }
                            // Adds room for the 12-character category column that MTB enduro rows
                            // carry.
                            if (mtbEnduroPrint)
                            {
                                courseLine += String.Format(" {0,9}  ", "");
                                secondLine += String.Format(" {0,9}  ", "");
                            }

                            int maxControlpointsNumberClone = maxControlpointsNumber;
                            int counter = 1;
                            // A missing control still gets a blank column, while a control marked
                            // not meaningful is left out and the clone count drops by one. The
                            // counter numbers only shown controls: if control 2 is not meaningful,
                            // control 3 is labelled "2.".
                            for ( int controlIndex = 1; controlIndex <= maxControlpointsNumber; controlIndex++ )
                            {
                                PunchData pData = thisCatPrints.GetPunchData( courseIndex, controlIndex );
                                if ( pData != null && pData.IsMeaningful == false )
                                {
                                    maxControlpointsNumberClone--;
                                }
                                else
                                {
                                    if ( pData == null )
                                    {
                                        courseLine = courseLine + String.Format( " {0,13}", "" );
                                        secondLine = secondLine + String.Format( "  {0,13}", "" );
                                    }
                                    else
                                    {
                                        if ( pData.Length > 0 )
                                        {
                                            // Each control column is a space plus 13 characters,
                                            // the same 14 as a competitor's " {0,12} " cell. With
                                            // a leg length it reads, for example, "3. (450 <m
                                            // text>)", and otherwise it is the number
                                            // right-aligned in 9 plus 4 spaces.
                                            courseLine = courseLine + String.Format( " {0,13}",
                                                String.Format( "{0}{1}{2}", counter, ". (", Convert.ToInt32( pData.Length ) + " " + handler.GetString( "METER.Text" ) + ")" ) );
                                        }
                                        else
                                        {
                                            courseLine = courseLine + String.Format( " {0,9}{1,4}", counter + ".", "" );
                                        }
                                        // The control code is shown in brackets, right-aligned in
                                        // 10 characters with 3 trailing spaces.
                                        secondLine = secondLine + String.Format( " {0,10}{1,3}", "[" + pData.ControlCode + "]", "" );
                                    }
                                    counter++;
                                }
                            }

                            if ( cData.Length > 0 )
                            {
                                courseLine = courseLine + String.Format( " {0,12}  (min/km)", handler.GetString( "RESULT.Text" ) )
                                    ;
                            }
                            else
                            {
                                courseLine = courseLine + String.Format( " {0,12}", handler.GetString( "RESULT.Text" ) );
                            }
                            // A blank line separates one course block from the next within a
                            // multi-course category.
                            if ( multiCourse )
                            {
                                handler.PrintToFile( sw, "" );
                            }
                            handler.PrintToFile( sw, courseLine );
                            if ( controlCodes )
                            {
                                handler.PrintToFile( sw, secondLine );
                            }

                            // Nyt päästään tulostamaan itse varsinaiset kilpailijoiden tiedot
                            // kerätyt välit
                            List<Person> resultList = thisCatPrints.GetSplitPersonsWithCourseIdSorted( courseIndex, deletePasserWarning, includeDns, includeOutsidersInResults );
                            // printPlace goes up for every row printed, including rows without a
                            // place number. lastTime holds the time of the last row that got a
                            // place.
                            int printPlace = 1;
                            int lastTime = -1;
                            for ( int athleteCount = 0; athleteCount < resultList.Count; athleteCount++ )
                            {
                                Person p = (Person) resultList[athleteCount];

                                // Once the place count passes bestCount, rows continue only while
                                // the time equals the previous row's. For example, with bestCount
                                // 3 and times 100, 110, 120, 120, 130, the fourth row (120) is
                                // still printed and the loop stops at 130.
                                if ( bestCount > 0 )
                                {
                                    if ( printPlace > bestCount )
                                    {
                                        if ( athleteCount == 0 || resultList[athleteCount - 1].ResultTime != p.ResultTime )
                                        {
                                            break;
                                        }
                                    }
                                }

                                string lineStart = "";

                                string secondLineStart = "";
                                // Rows tied with the previous placed time, and rows whose status
                                // is not the OK one, get a blank place column. Because printPlace
                                // still advances, times 100, 100, 110 print as "1.", blank, "3.".
                                if ( p.ResultTime == lastTime || p.CheckingStatus != Person.CHECKING_STATUS_OK )
                                {
                                    lineStart = String.Format( "{0,6}", "" );
                                    if ( multiCourse )
                                    {
                                        lineStart = String.Format( "{0,9}", "" );
                                    }
                                }
                                else
                                {
                                    // Tehdään tasoitus outsidereiden kohdalla
                                    if ( p.Outsider > 0 && !includeOutsidersInResults )
                                    {
                                        int wouldHaveBeenPosition = thisCatPrints.GetWouldHaveBeenPositionForOutsider( p );
                                        if ( wouldHaveBeenPosition > 0 )
                                        {
                                            lineStart = String.Format( "{0,6}", "(" + wouldHaveBeenPosition + ".)" );
                                        }
                                        else
                                        {
                                            lineStart = String.Format( "{0,6}", "" );
                                        }
                                    }
                                    else
                                    {
                                        lineStart = String.Format( "{0,6}", printPlace + "." );
                                    }
                                    // The same place text is rebuilt 9 wide so that it lines up
                                    // under the wider multi-course header prefix.
                                    if ( multiCourse )
                                    {
                                        // Tehdään tasoitus outsidereiden kohdalla
                                        if ( p.Outsider > 0 && !includeOutsidersInResults )
                                        {
                                            int wouldHaveBeenPosition = thisCatPrints.GetWouldHaveBeenPositionForOutsider( p );
                                            if ( wouldHaveBeenPosition > 0 )
                                            {
                                                lineStart = String.Format( "{0,9}", "(" + wouldHaveBeenPosition + ".)" );
                                            }
                                            else
                                            {
                                                lineStart = String.Format( "{0,9}", "" );
                                            }
                                        }
                                        else
                                        {
                                            lineStart = String.Format( "{0,9}", printPlace + "." );
                                        }
                                    }
                                    // Only rows that got a place update lastTime, so later ties
                                    // compare against it.
                                    lastTime = p.ResultTime;
                                }
                                printPlace++;

                                String athleteName = p.Name;

                                if ( firstNameFirst )
                                {
                                    athleteName = Utilities.FirstNameFirst( p.Name );
                                }

                                // A blank prefix for the second line, as wide as the place column.
                                secondLineStart = String.Format( "{0,6}", "" );

                                if ( multiCourse )
                                {
                                    secondLineStart = String.Format( "{0,9}", "" );
                                }

                                // The name is cut to 30 characters to keep the columns aligned.
                                // The full name is appended again at the end of the row after the
                                // result.
                                if ( athleteName.Length > 30 )
                                {
                                    lineStart += String.Format( "  {0,-30}", athleteName.Substring( 0, 30 ) );
                                }
                                else
                                {
                                    lineStart += String.Format( "  {0,-30}", athleteName );
                                }
                                secondLineStart += String.Format( "  {0,30}", "" );
                                // The club column is 30 or 9 wide and matches the header prefix.
                                // Relay categories show the team name in it instead of the club.
                                if ( longClubNames )
                                {
                                    if ( thisCatPrints.IsRelay )
                                    {
                                        lineStart += String.Format( " {0,-30}", thisCatPrints.GetTeamName( p ) );
                                    }
                                    else
                                    {
                                        lineStart += String.Format( " {0,-30}", handler.GetLongClubName( p.Club, longClubNames, 30 ) );
                                    }
                                    secondLineStart += String.Format( " {0,30}", "" );
                                }
                                else
                                {
                                    if ( thisCatPrints.IsRelay )
                                    {
                                        lineStart += String.Format( " {0,-9}", thisCatPrints.GetTeamName( p ) );
                                    }
                                    else
                                    {
                                        lineStart += String.Format( " {0,-9}", handler.GetLongClubName( p.Club, longClubNames, 9 ) );
                                    }
                                    secondLineStart += String.Format( " {0,9}", "" );
                                }
                                if (mtbEnduroPrint)
                                {
                                    // Category ids not in the map print a blank category column.
                                    lineStart += String.Format(" {0,9}  ", catNamesById.ContainsKey(p.CategoryId) ? catNamesById[p.CategoryId] : "");
                                    secondLineStart += String.Format(" {0,9}  ", "");
                                }
                                // Without cumulative times only secondLineStart is printed, so it
                                // takes the full place, name and club prefix here. That row then
                                // shows the cumulative columns and the result.
                                if ( !cumulativeTimes )
                                {
                                    secondLineStart = lineStart;
                                }
                                int[] splitTimes = null;
                                int[] controlRanks = null;
                                int[] passings = null;
                                int[] controlTime = null;

                                // Haetaan punchdatat sortattuina
                                if ( thisCatPrints.GetSplits( p, out splitTimes, out controlRanks, out passings, out controlTime ) )
                                {
                                    // If any array is empty, no control columns are added to the
                                    // row.
                                    if ( splitTimes.Length != 0 && controlRanks.Length != 0 && passings.Length != 0 && controlTime.Length != 0 )
                                    {
                                        // j counts from 1 and the arrays are read at j-1. Each
                                        // bounds check lets a shorter array simply stop adding
                                        // cells on its line.
                                        for ( int j = 1; j <= maxControlpointsNumberClone; j++ )
                                        {
                                            // Tulostetaan 1. rivin välin aika
                                            if ( j - 1 < splitTimes.Length )
                                            {
                                                // A rank below 1 means no rank. A passing time above
                                                // 0 is then shown as "0-" plus the time, and
                                                // otherwise the cell is blank.
                                                if ( splitTimes[j - 1] < 1 )
                                                {
                                                    if ( passings[j - 1] < 1 )
                                                    {
                                                        lineStart += String.Format( " {0,12} ", "" );
                                                    }
                                                    else
                                                    {
                                                        string time = String.Format( "0-{0}", Utilities.GetTime( passings[j - 1], (int) handler.TimingAccuracy, false ) );
                                                        lineStart += String.Format( " {0,12} ", time );
                                                    }
                                                }
                                                else
                                                {
                                                    // Ranks 1, 2 and 3 each get their own background.
                                                    // The span is opened before the padded cell and
                                                    // closed after it, so the tags do not change the
                                                    // padding of the visible text.
                                                    if ( splitTimes[j - 1] == 1 & colors == true )
                                                    {
                                                        lineStart += "<span style=\"background:#AFFFAF;\">";
                                                    }
                                                    if ( splitTimes[j - 1] == 2 & colors == true )
                                                    {
                                                        lineStart += "<span style=\"background:#FFD700;\">";
                                                    }
                                                    if ( splitTimes[j - 1] == 3 & colors == true )
                                                    {
                                                        lineStart += "<span style=\"background:#FFFA00;\">";
                                                    }
                                                    // The cell reads as rank, a hyphen, then the passing
                                                    // time formatted at the handler's timing accuracy.
                                                    string outputStr = String.Format( "{0}-{1}", splitTimes[j - 1], Utilities.GetTime( passings[j - 1], (int) handler.TimingAccuracy, false ) );
                                                    lineStart += String.Format( " {0,12} ", outputStr );
                                                    if ( ( splitTimes[j - 1] == 1 || splitTimes[j - 1] == 2 || splitTimes[j - 1] == 3 ) & colors == true )
                                                    {
                                                        lineStart += "</span>";
                                                    }
                                                }
                                            }

                                            // Tulostetaan 2. rivin kumulatiivinen aika
                                            if ( j - 1 < controlRanks.Length )
                                            {
                                                // The same rules as the first line, applied to the
                                                // cumulative rank and time arrays.
                                                if ( controlRanks[j - 1] < 1 )
                                                {
                                                    if ( controlTime[j - 1] < 1 )
                                                    {
                                                        secondLineStart += String.Format( " {0,12} ", "" );
                                                    }
                                                    else
                                                    {
                                                        string time = String.Format( "0-{0}", Utilities.GetTime( controlTime[j - 1], (int) handler.TimingAccuracy, false ) );
                                                        secondLineStart += String.Format( " {0,12} ", time );
                                                    }
                                                }
                                                else
                                                {
                                                    if ( controlRanks[j - 1] == 1 & colors == true )
                                                    {
                                                        secondLineStart += "<span style=\"background:#AFFFAF;\">";
                                                    }
                                                    if ( controlRanks[j - 1] == 2 & colors == true )
                                                    {
                                                        secondLineStart += "<span style=\"background:#FFD700;\">";
                                                    }
                                                    if ( controlRanks[j - 1] == 3 & colors == true )
                                                    {
                                                        secondLineStart += "<span style=\"background:#FFFA00;\">";
                                                    }
                                                    string outputStr = String.Format( "{0}-{1}", controlRanks[j - 1], Utilities.GetTime( controlTime[j - 1], (int) handler.TimingAccuracy, false ) );
                                                    secondLineStart += String.Format( " {0,12} ", outputStr );
                                                    if ( (  controlRanks[j - 1] == 1 || controlRanks[j - 1] == 2 || controlRanks[j - 1] == 3 ) & colors == true )
                                                    {
                                                        secondLineStart += "</span>";
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // When no split data exists, the columns are still written as
                                    // blanks so that the result column keeps its place.
                                    for ( int j = 1; j <= maxControlpointsNumber; j++ )
                                    {
                                        lineStart += String.Format( " {0,12} ", "" );
                                        secondLineStart += String.Format( " {0,12} ", "" );
                                    }
                                }
                                // Competitors with the OK status get their result time, and the
                                // pace as well when the course length is known.
                                if ( p.CheckingStatus == Person.CHECKING_STATUS_OK )
                                {
                                    string resultTime = Utilities.GetTime( p.ResultTime, (int) handler.TimingAccuracy, false );
                                    if ( cData.Length > 0 )
                                    {
                                        // The converted time is taken as seconds, turned into
                                        // minutes and divided by the course length in km. For
                                        // example, 2700 seconds on a 7.5 km course gives 45 / 7.5
                                        // = 6 minutes per km.
                                        string speedTime = Utilities.GetTimeFromTimeSpan( TimeSpan.FromMinutes( TimeSpan.FromSeconds( CalculationsHandler.ConvertTime( p.ResultTime, handler.TimingAccuracy, Competition.TimingAccuracy.Second ) ).TotalMinutes / cData.Length ), false );
                                        lineStart += String.Format( " {0,12} {1,8}   {2}", resultTime, speedTime, athleteName );
                                        if ( !cumulativeTimes )
                                        {
                                            secondLineStart += String.Format( " {0,12} {1,8}   {2}", resultTime, speedTime, athleteName );
                                        }
                                    }
                                    else
                                    {
                                        lineStart += String.Format( " {0,12}  {1}", resultTime, athleteName );
                                        if ( !cumulativeTimes )
                                        {
                                            secondLineStart += String.Format( " {0,12}  {1}", resultTime, athleteName );
                                        }
                                    }
                                }
                                else
                                {
                                    // Other statuses show the handler's status text in the result
                                    // column and leave the pace column blank.
                                    string resultTime = handler.GetPersonStatusText( p );
                                    if ( cData.Length > 0 )
                                    {
                                        lineStart += String.Format( " {0,12} {1,8}   {2}", resultTime, "", athleteName );
                                        if ( !cumulativeTimes )
                                        {
                                            secondLineStart += String.Format( " {0,12} {1,8}   {2}", resultTime, "", athleteName );
                                        }
                                    }
                                    else
                                    {
                                        lineStart += String.Format( " {0,12}  {1}", resultTime, athleteName );
                                        if ( !cumulativeTimes )
                                        {
                                            secondLineStart += String.Format( " {0,12}  {1}", resultTime, athleteName );
                                        }
                                    }
                                }
                                // The cumulative line ends with a blank cell where the first line
                                // has its result.
                                if ( cumulativeTimes )
                                {
                                    secondLineStart += String.Format( " {0,12} ", "" );
                                }
                                // Kokonaisen rivin kirjoitus kerralla kumpaakin riviä varten
                                handler.PrintToFile( sw, "" );
                                // With colours, each competitor's lines are wrapped in one light
                                // background span. With cumulative times the span opens on the
                                // first line and closes on the second, so both lines form one
                                // block.
                                if ( colors )
                                {
                                    if ( cumulativeTimes )
                                    {
                                        handler.PrintToFile( sw, "<span style=\"background:#f4f4f4;\">" + lineStart );
                                        handler.PrintToFile( sw, secondLineStart + "</span>" );
                                    }
                                    else
                                    {
                                        handler.PrintToFile( sw, "<span style=\"background:#f4f4f4;\">" + secondLineStart + "</span>" );
                                    }
                                }
                                else
                                {
                                    if ( cumulativeTimes )
                                    {
                                        handler.PrintToFile( sw, lineStart );
                                    }
                                    handler.PrintToFile( sw, secondLineStart );
                                }

                            }
                        }
                        // Each category's pre block is closed before the blank line that separates
                        // categories.
                        if ( handler.PrintMedia == PrintMedias.EHtml )
                        {
                            handler.PrintToFile( sw, @"</pre>
" );
                        }
                        handler.PrintToFile( sw, "" );
                    }
                }

                // The closing HTML and stream closing run only when a file was opened.
                if ( filePath != "" )
                {
                    if ( handler.PrintMedia == PrintMedias.EHtml )
                    {
                        handler.PrintToFile( sw, "</blockquote>" + @"
" );
                        PrintHandler.PrintHtmlFileEnd( sw );
                    }

                    // Errors while closing are ignored so the method can still return 0.
                    try
                    {
                        sw.Close();
                        fs.Close();
                    }
                    catch { } // Poikkeustapaukset käsitellään itse
                }
            }
            catch
            {
                // On any error the partial file is closed and deleted before the exception is
                // rethrown.
                if ( filePath != "" )
                {
                    try
                    {
                        sw.Close();
                        fs.Close();
                    }
                    catch { } // Poikkeustapaukset käsitellään itse
                    try
                    {
                        File.Delete( filePath );
                    }
                    catch { } // Poikkeustapaukset käsitellään itse
                }
                throw;
            }
            // Reached only after a successful run.
            return 0;
        }



        /// <summary>
        /// Huolehtii siitä, että kat sarjat, jotka kuuluvat kokonaissarjaan mutta 
        /// jotka halutaan eriteltynä tulostettavaksi, näytetään splitteissä eriteltynä.
        /// Samalla rakentaan lista, mistä saadaan sarjan id:n arvot kontrolloituna nimestä.
        /// </summary>
        private static CategoryPrints[] PrepareCatsToPrintForMtbEnduroSplits(
            CategoryPrints[] catsToPrint,
            IEnumerable<string> categoryNamesWhichBelongToGeneralClass,
            string generalCategoryName,
            IEnumerable<string> categoryNamesWhichAreToBePrintedIndividually,
            out Dictionary<int, string> categoryNamesById)
        {
            // Created before any early return, so the caller always gets a map. It is empty when
            // no MTB enduro lists are given.
            categoryNamesById = new Dictionary<int, string>();

            // if there are no categories to print, nothing really to do ...
            if (categoryNamesWhichAreToBePrintedIndividually == null)
            {
                // The non-MTB path passes null here and gets the array back unchanged.
                return catsToPrint;
            }
            
            // The general category is found by case-insensitive name, and the first match is used.
            var generalCatPrints = catsToPrint.Where(cp => cp.Name.Equals(generalCategoryName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

            // without a general category there is nothing to aggregate
            if (generalCatPrints == null) return catsToPrint;

            // Only the general category and the individually listed categories go into the result.
            // Any other category is left out of the listing.
            var result = new List<CategoryPrints>();

            // set general category first
            result.Add(generalCatPrints);
            categoryNamesById.Add(generalCatPrints.CategoryId, generalCatPrints.Name);

            // then aggregate all participants to this general category
            var otherCatsToBeInGeneralCategory = catsToPrint.Where(cat => categoryNamesWhichBelongToGeneralClass.Any(name => name.Equals(cat.Name, StringComparison.OrdinalIgnoreCase) && !name.Equals(generalCategoryName, StringComparison.OrdinalIgnoreCase)));
            foreach (var other in otherCatsToBeInGeneralCategory)
            {
                // Adds the other category's persons with a CheckingStatus other than 0, together
                // with its results, into the general category's lists.
                generalCatPrints.AddRange(other.GetAll().Where(p => p.CheckingStatus != 0), other.Results);
            }

            // finally process categories which are to be printed individually
            foreach (var catName in categoryNamesWhichAreToBePrintedIndividually)
            {
                // Names not found among the categories are skipped, and the order of the list
                // decides print order. A category id already in the map makes Dictionary.Add
                // throw.
                var cat = catsToPrint.FirstOrDefault(c => c.Name.Equals(catName, StringComparison.InvariantCultureIgnoreCase));
                if (cat == null) continue;
                result.Add(cat);
                categoryNamesById.Add(cat.CategoryId, cat.Name);
            }

            return result.ToArray();
        }
        
        
    }
}
