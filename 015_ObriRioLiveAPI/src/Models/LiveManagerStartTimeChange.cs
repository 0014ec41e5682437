/*
 * Start time change given as an int count of seconds and a bool Forward. The class has no logic,
 * so applying the change is left to the caller.
 */
namespace ObriRioLive.API.Models
{
    public class LiveManagerStartTimeChange : IModelClass
    {
        public int ChangeSeconds { get; set; }
        public bool Forward { get; set; }
        public LiveManagerStartTimeChange(){}
    }
}
