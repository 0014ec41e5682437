/*
 * Describes an attached document by caption, file name and description.
 * LiveManagerCompetition.Documents holds a list of these.
 */
namespace ObriRioLive.API.Models
{
    public class Document : IModelClass
    {
        public string Caption { get; set; }
        public string Filename { get; set; }
        public string Description { get; set; }
        public Document() { }
    }
}
