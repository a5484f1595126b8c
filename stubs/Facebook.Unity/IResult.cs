// Stand-in for the Facebook SDK for Unity's result interfaces (what each call hands its callback).
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public interface IResult
    {
        /// <summary>
        /// Null on success.
        /// </summary>
        string Error { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
        bool Cancelled { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
    }
}
