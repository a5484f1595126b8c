// Stand-in for the Facebook SDK for Unity's HttpMethod (the verb of a Graph API call).
namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }
}
