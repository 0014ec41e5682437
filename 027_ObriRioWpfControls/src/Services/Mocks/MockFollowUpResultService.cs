/*
 * Feeds a result observer with three sample rows for the follow-up view at design time.
 * FollowPersonWithCompNo runs three tasks chained with ContinueWith, so the observer's NewResult
 * is called once per row in a fixed order, and then blocks until all three have finished.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObriRio.DataAccessLayer;
using ObriRio.WpfControls.Models;
using ObriRio.WpfControls.ViewModels;

namespace ObriRio.WpfControls.Services.Mocks
{
    public class MockFollowUpResultService : IFollowUpResultsService
    {
        /// <summary>
        /// The observer given to the constructor; the design-time view model passes itself.
        /// </summary>
        private readonly IResultObserver _observer;

        public MockFollowUpResultService(IResultObserver observer)
        {
            _observer = observer;
        }

        /// <summary>
        /// The compNo argument is not read: every call sends the same three rows with PersonIds 1,
        /// 2 and 3 and Index 0, 1 and 2, and returns true. Calling it again sends the same
        /// PersonIds, so PersonsFollowerViewModel updates its existing rows instead of adding more.
        /// </summary>
        public bool FollowPersonWithCompNo(int compNo)
        {
            var f1 = Task.Factory.StartNew(() =>
                {
                    _observer.NewResult(new FollowUpResult
                    {
                        Category = "H21",
                        Club = "Järvelän Kiitäjät",
                        CompNo = 1,
                        Difference = "-22:45",
                        PersonId = 1,
                        PersonName = "Salo-Rantala Ilkka-Juhani",
                        Position = 1,
                        ResultTime = "56:44",
                        Index = 0,
                        Now = new DateTime(2013, 11, 11, 11, 11, 11)
                    });
                });

            // ContinueWith starts this only after the first task ends, so rows reach the observer
            // in PersonId order. With default options it also runs if the first task threw;
            // Task.WaitAll then rethrows that failure as an AggregateException.
            var f2 = f1.ContinueWith(c =>
                                     _observer.NewResult(new FollowUpResult
                                         {
                                             Category = "H35",
                                             Club = "Metsälän Suunnistajat",
                                             CompNo = 345,
                                             Difference = "+12:45",
                                             PersonId = 2,
                                             PersonName = "Nurmi-Hakala Esa-Tapio",
                                             Position = 9999,
                                             ResultTime = "2:56:44",
                                             Index = 1,
                                             Now = new DateTime(2013, 11, 11, 11, 11, 12)
                                         }));

            // The third row has an empty Difference and text instead of a time in ResultTime,
            // giving the non-numeric case.
            var f3 = f2.ContinueWith(c =>
                                     _observer.NewResult(
                                         new FollowUpResult
                                             {
                                                 Category = "H35",
                                                 Club = "Metsälän Suunnistajat",
                                                 CompNo = 1201,
                                                 Difference = "",
                                                 PersonId = 3,
                                                 PersonName = "Olli",
                                                 Position = 88,
                                                 ResultTime = "Lähtee 23:44:00",
                                                 Index = 2,
                                                 Now = new DateTime(2013, 11, 11, 11, 11, 11)
                                             }));

            // Waits for all three tasks, so the caller returns only after every NewResult call has
            // run; in PersonsFollowerViewModel those calls hand their update to
            // SmartDispatcher.BeginInvoke, so the rows can appear later.
            Task.WaitAll(f1, f2, f3);

            return true;
        }

        public void RemoveFollowUpPerson(int personId)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Person> GetPersonsWithName(string name)
        {
            throw new NotImplementedException();
        }

        public void FollowPerson(Person person)
        {
            throw new NotImplementedException();
        }

        public void FollowPersonsOfCategory(string category)
        {
            throw new NotImplementedException();
        }

        public void RemoveAll()
        {
            throw new NotImplementedException();
        }
    }
}
