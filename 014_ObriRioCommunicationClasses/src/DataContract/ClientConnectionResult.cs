/*
 * The answer Connect returns: success, the name is already connected, or the version is invalid.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ObriRio.CommunicationClasses.DataContract
{
    public enum ClientConnectionResult
    {
        ConnectionSucceeded = 0,
        ClientWithSameNameAlreadyConnected = 1,
        ClientHasInvalidVersion = 2
    }
}
