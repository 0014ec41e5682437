/*
 * Gives each relay team member a course, so that every team runs all of the category's courses in
 * a different leg order. DoCheck checks that the first subcategory has exactly one course per leg
 * and at least two courses, then stores the courses and teams in fields. Distribute uses those
 * fields, so it depends on an earlier successful DoCheck. It builds every leg order as a list of
 * course numbers, sorts the teams by club and team number, and hands the orders out to the teams
 * in turn. The changed persons are then saved in a single ModifyPersons call.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;

namespace ObriRio.PreRaceClient
{
    class MotalaCourseDistributor : CourseDistributor
    {
        private List<Team> _teams;
        private List<Course> _courses;

        public MotalaCourseDistributor( ILanguageProvider language )
            : base( language )
        {
        }

        protected override string DoCheck( Category cat, out int steps )
        {
            steps = 0;

            try
            {
                // Only the first subcategory's courses are looked at.
                SubCategory sc = cat.SubCategories.Values[ 0 ];
                Course[] courses = GetCoursesOfSubcategory( sc.Id );

                if ( courses == null || courses.Length != cat.RelayLegAmount || courses.Length < 2 )
                {
                    return _language.GetString( "MOTALA_ERROR.Text" );
                }

                _courses = courses.ToList( );
                _teams = GetTeams( cat.Id );

                // Example: 12 teams in a 3-leg category give 36 steps, one for each Step call in
                // Distribute.
                steps = _teams.Count * cat.RelayLegAmount;

                return "";
            }
            catch( Exception err )
            {
                // Exceptions are turned into a message text, like the other failures, and are not
                // thrown on.
                return "MotalaCourseDistributor::DoCheck() " + err.Message;
            }
        }

        protected override string Distribute( Category cat )
        {
            try
            {
                var variations = ResolveAllAvailableVariations( );

                List<Person> persons = new List<Person>( );

                // The order is by club name and then team number, so teams of one club get
                // neighbouring leg orders.
                var teams = _teams.OrderBy( t => t.ClubName ).ThenBy( t => t.TeamNo );

                int currentVariationIndex = 0;

                foreach ( var team in teams )
                {
                    var variation = variations.ElementAt( currentVariationIndex );

                    List<Person> teamPersons = GetPersonsOfTeam( team.Id );

                    int i = 0;
                    foreach ( var teamPerson in teamPersons )
                    {
                        // The variation holds 1-based course numbers; with variation [2, 3, 1] the
                        // persons, in the order GetPersonsOfTeam returns them, get _courses[1],
                        // _courses[2] and _courses[0].
                        int courseIndex =  variation.ElementAt( i ) - 1;

                        teamPerson.CourseId = _courses.ElementAt( courseIndex ).Id;

                        persons.Add( teamPerson );

                        ++i;
                        Step( );
                    }

                    currentVariationIndex++;
                    // The index wraps, so with 6 orders the seventh team gets the same order as
                    // the first.
                    if ( currentVariationIndex >= variations.Count )
                        currentVariationIndex = 0;
                }

                ModifyPersons( persons );

                return "";
            }
            catch ( Exception err )
            {
                return "MotalaCourseDistributor::Distribute() " + err.Message;
            }
        }

        /// <summary>
        /// Builds every leg order as a list of course numbers, then arranges them so that their
        /// first courses take turns.
        /// </summary>
        private List<List<int>> ResolveAllAvailableVariations( )
        {
            int nCourses = _courses.Count;

            List<List<int>> availableVariations = new List<List<int>>( );
            List<List<int>> actualVariations = new List<List<int>>( );

            string minTemp = "";
            string maxTemp = "";
            for ( int i = 1; i <= nCourses; i++ )
            {
                minTemp += i.ToString( );
                // For 3 courses this builds "123" and "321", the smallest and largest number whose
                // digits are a leg order.
                maxTemp += ( nCourses + 1 - i ).ToString( );
            }

            int min = int.Parse( minTemp );
            int max = int.Parse( maxTemp );

            availableVariations = new List<List<int>>( );

            // Every number in the range is tested, and only those made of 1..nCourses each exactly
            // once are kept; for 3 courses these are 123, 132, 213, 231, 312 and 321.
            for ( int x = min; x <= max; x++ )
            {
                if ( AllNumbersAreDifferentAndInRange( x, 1, nCourses ) )
                {
                    List<int> tempVariation = new List<int>( );

                    string temp = x.ToString( );
                    foreach ( char c in temp )
                        tempVariation.Add( Convert.ToInt32( c.ToString( ) ) );

                    availableVariations.Add( tempVariation );
                }
            }

            actualVariations = new List<List<int>>( );
            int currentIndex = 1;
            // Each pass picks, using Random, one of the remaining orders that start with
            // currentIndex. Each first course heads the same number of orders, so for 3 courses
            // the result runs 1xx, 2xx, 3xx, then 1xx, 2xx, 3xx.
            while ( availableVariations.Any() )
            {
                var variations = availableVariations.Where( ( variations2 ) => variations2[ 0 ] == currentIndex );

                int randomIndex = Random( 0, variations.Count( ) );

                var variationToUse = variations.ElementAt( randomIndex );

                actualVariations.Add( variationToUse );
                availableVariations.Remove( variationToUse );

                currentIndex++;

                if ( currentIndex > nCourses )
                    currentIndex = 1;
            }

            return actualVariations;
        }

        /// <summary>
        /// Checks the number's decimal digits one by one: 122 fails on the repeated 2, and 140
        /// fails because 0 is below minValue.
        /// </summary>
        private bool AllNumbersAreDifferentAndInRange( int number, int minValue, int maxValue )
        {
            List<int> digits = new List<int>( );
            string tempStr = number.ToString( );

            for ( int i = 0; i < tempStr.Length; i++ )
            {
                char digit = tempStr[ i ];

                int digit_int = Convert.ToInt32( digit.ToString( ) );

                if ( digit_int < minValue || digit_int > maxValue )
                {
                    return false;
                }

                if ( digits.Contains( digit_int ) )
                {
                    return false;
                }

                digits.Add( digit_int );
            }

            return true;
        }
    }
}
