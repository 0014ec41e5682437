/*
 * Base of the relay course distributors. CreateDistributor picks the distribution method. Execute
 * runs on a background thread and, for each chosen category in turn, asks the subclass to check the
 * category (DoCheck, which also counts the progress steps) and then to hand out the courses
 * (Distribute). A non-empty text from either is a failure that goes to the observer, which decides
 * whether the remaining categories are still done. The helpers read and write through the
 * competition database given to Execute.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ObriRio.UtilityClasses;
using ObriRio.DataAccessLayer;

namespace ObriRio.PreRaceClient
{
    abstract class CourseDistributor
    {
        public enum DistributeTypes
        {
            EVannes,
            EMotala
        }

        protected ILanguageProvider _language;
        private CompetitionDatabase _db;
        private ICourseDistributorObserver _observer;
        private List<Category> _categories;

        protected CourseDistributor( ILanguageProvider language )
        {
            _language = language;
        }

        public static CourseDistributor CreateDistributor( DistributeTypes type, ILanguageProvider language )
        {
            switch ( type )
            {
                case DistributeTypes.EMotala:
                    return new MotalaCourseDistributor( language );
                default:
                    // No Vannes distributor exists in this program; the caller reports the
                    // exception as an error.
                    throw new NotSupportedException( "CourseDistributor::CreateDistributor() " + type.ToString( ) );
            }
        }

        /// <summary>
        /// Returns at once; the distribution runs on a background thread and reports through the
        /// observer, ending with Finished unless the observer stops it after an error.
        /// </summary>
        public void Execute( List<Category> categories, CompetitionDatabase db, ICourseDistributorObserver observer )
        {
            _categories = categories;
            _db = db;
            _observer = observer;

            Thread thread = new Thread( new ThreadStart( Run ) );
            thread.IsBackground = true;
            thread.Start( );
        }

        private void Run( )
        {
            try
            {
                foreach ( Category cat in _categories )
                {
                    int steps;
                    string error = DoCheck( cat, out steps );

                    if ( error == "" )
                    {
                        _observer.SetProgress( cat.Name, steps );
                        error = Distribute( cat );
                    }

                    if ( error != "" && !_observer.Error( error ) )
                        return;
                }

                _observer.Finished( );
            }
            catch ( Exception err )
            {
                _observer.Error( "CourseDistributor::Execute() " + err.Message );
            }
        }

        /// <summary>
        /// Checks that the category can be distributed and returns the number of progress steps.
        /// Returns "" when it can, otherwise the text to show.
        /// </summary>
        protected abstract string DoCheck( Category cat, out int steps );

        /// <summary>
        /// Distributes the courses of a category that passed DoCheck. Returns "" on success,
        /// otherwise the text to show.
        /// </summary>
        protected abstract string Distribute( Category cat );

        protected Course[] GetCoursesOfSubcategory( int subCategoryId )
        {
            return _db.GetCoursesOfSubcategory( subCategoryId );
        }

        protected List<Team> GetTeams( int categoryId )
        {
            return _db.GetTeams( categoryId, "" );
        }

        protected List<Person> GetPersonsOfTeam( int teamId )
        {
            return _db.GetPersonsOfTeam( teamId );
        }

        protected bool ModifyPersons( List<Person> persons )
        {
            return _db.ModifyPersons( persons.ToArray( ) );
        }

        protected void Step( )
        {
            _observer.Step( );
        }

        /// <summary>
        /// Draws through the observer, so min is included and max is not.
        /// </summary>
        protected int Random( int min, int max )
        {
            return _observer.Random( min, max );
        }
    }
}
