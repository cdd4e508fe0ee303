// Stand-in for the Facebook SDK (Facebook.Unity): the results its calls answer with.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface IAppRequestResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    internal class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
    {
        public string Error { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public bool Cancelled { get; private set; }
        public Texture2D Texture { get; private set; }

        public Result(string error)
        {
            Error = error;
            ResultDictionary = new Dictionary<string, object> { { "error", error } };
        }

        public Result(Dictionary<string, object> data, Texture2D texture = null, bool cancelled = false)
        {
            ResultDictionary = data;
            Texture = texture;
            Cancelled = cancelled;
        }
    }
}
