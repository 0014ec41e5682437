/*
 * Static helpers that build RestSharp requests for the live results API. Each request targets the
 * base address from the "LiveApiAddress" application setting (the hosted service when not set),
 * uses JSON and carries the API key in the x-functions-key header. Extension
 * methods chain bodies, plain parameters and URL segments onto a request.
 */
using RestSharp;

namespace ObriRio.LiveManager.ServerCommunication
{
    public static class Rest
    {
        public static RestClient Client()
        {
            // A new client is created on every call, so no client state is shared between
            // requests.
            return new RestClient(System.Configuration.ConfigurationManager.AppSettings["LiveApiAddress"] ?? "https://live-api.example/api");
        }

        public static RestRequest Request(string resource, Method method, string apiKey)
        {
            var request = new RestRequest(resource, method)
            {
                RequestFormat = DataFormat.Json
            };
            request.AddHeader("x-functions-key", apiKey);
            return request;
        }

        public static RestRequest GetRequest(string resource, string apiKey)
        {
            return Request(resource, Method.GET, apiKey);
        }

        public static RestRequest PostRequest(string resource, string apiKey)
        {
            return Request(resource, Method.POST, apiKey);
        }
        public static RestRequest PutRequest(string resource, string apiKey)
        {
            return Request(resource, Method.PUT, apiKey);
        }
        public static RestRequest DeleteRequest(string resource, string apiKey)
        {
            return Request(resource, Method.DELETE, apiKey);
        }

        public static RestRequest WithBody<T>(this RestRequest request, T body)
        {
            // AddBody serializes according to the request's RequestFormat, so it relies on Request
            // having set JSON first.
            request.AddBody(body);
            return request;
        }

        public static RestRequest WithParameter(this RestRequest request, string parameter, string value)
        {
            // This is the default parameter type; on a GET, as in CheckVersion, it is sent in the
            // query string.
            request.AddParameter(parameter, value);
            return request;
        }

        public static RestRequest WithUrlSegment(this RestRequest request, string parameter, string value)
        {
            // Fills a matching {parameter} placeholder in the resource, e.g. {md5} in
            // competitions/{md5}/banners.
            request.AddParameter(parameter, value, ParameterType.UrlSegment);
            return request;
        }
    }
}
