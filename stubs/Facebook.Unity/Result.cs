// Stand-in for the Facebook SDK for Unity's result classes: one plain class behind all the result interfaces.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// A single class implements every result interface, so a login result also exposes Texture and
    /// RequestID; in the SDK these are separate classes, and RawResult comes from the network
    /// rather than being built from the dictionary.
    /// </summary>
    internal class Result : IGraphResult, ILoginResult, IAppRequestResult
    {
        public string Error { get; private set; }
        public string RawResult { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public Texture2D Texture { get; set; }
        public AccessToken AccessToken { get; set; }
        public bool Cancelled { get; set; }
        public string RequestID { get; set; }

        public static Result Failed(string error)
        {
            return new Result { Error = error, RawResult = Json(new Dictionary<string, object> { { "error", error } }) };
        }

        public static Result Of(IDictionary<string, object> dictionary)
        {
            return new Result { ResultDictionary = dictionary, RawResult = Json(dictionary) };
        }

        /// <summary>
        /// The JSON text the network would have sent for the dictionary.
        /// </summary>
        private static string Json(object value)
        {
            var text = new StringBuilder();
            Write(text, value);
            return text.ToString();
        }

        private static void Write(StringBuilder text, object value)
        {
            if (value == null)
                text.Append("null");
            else if (value is string s)
                text.Append('"').Append(s.Replace("\\", "\\\\").Replace("\"", "\\\"")).Append('"');
            else if (value is bool b)
                text.Append(b ? "true" : "false");
            else if (value is IDictionary<string, object> dictionary)
            {
                text.Append('{');
                bool first = true;
                foreach (var pair in dictionary)
                {
                    if (!first) text.Append(',');
                    first = false;
                    Write(text, pair.Key);
                    text.Append(':');
                    Write(text, pair.Value);
                }
                text.Append('}');
            }
            else if (value is IEnumerable<object> list)
            {
                text.Append('[');
                bool first = true;
                foreach (var item in list)
                {
                    if (!first) text.Append(',');
                    first = false;
                    Write(text, item);
                }
                text.Append(']');
            }
            else
                text.Append(System.Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }
}
