// Marker interface of the live API model classes: the request and reply bodies exchanged with the live server.
namespace ObriRioLive.API.Models
{
    public interface IModelClass
    {
    }
}
