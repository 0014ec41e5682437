/*
 * Change for one person, identified by ProPersonId. It holds a new category name, a new course
 * name, a checking status as an int, and a list of new split results that starts empty.
 */
using System.Collections.Generic;

namespace ObriRioLive.API.Models
{
    public class LiveManagerCategoryOrCourseChange : IModelClass
    {
        public int ProPersonId { get; set; }
        public string NewCategoryName { get; set; }
        public int NewCheckingStatus { get; set; }
        public string NewCourseName { get; set; }

        public List<SplitResult> NewResults { get; set; }
        public LiveManagerCategoryOrCourseChange(){
            NewResults = new List<SplitResult>();
        }
    }
}
