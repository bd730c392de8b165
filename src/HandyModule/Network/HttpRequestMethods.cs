/*
 * Sends GET and POST requests through HttpWebRequest and returns the whole reply body, decoded as
 * UTF-8. The public methods only shape the body and the content type; everything else goes to
 * Send. Send sets the method, timeout, cookies and headers, writes any body, then reads the
 * response. Form posts URL-encode each key and value and join the pairs with '&', while string
 * posts send the text as given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace HandyModule.Network
{
    /// <summary>
    /// Plain HTTP requests with a timeout (ms) and headers, returning the reply's text.
    /// </summary>
    internal static class HttpRequestMethods
    {
        /// <summary>
        /// Posts form fields, URL-encoded.
        /// </summary>
        public static string PostMethod(string url, int timeout, Dictionary<string, string> fields, Dictionary<string, string> headers, CookieContainer cookieContainer)
        {
            // For example, fields {a: "x y", b: "1&2"} give "a=x+y&b=1%262". An empty dictionary
            // gives an empty body, and null fields throws.
            string body = string.Join("&", fields.Select(field => WebUtility.UrlEncode(field.Key) + "=" + WebUtility.UrlEncode(field.Value)));
            return Send("POST", url, timeout, headers, Encoding.UTF8.GetBytes(body), Require.ContentType, cookieContainer);
        }

        /// <summary>
        /// Posts a text, as JSON unless the headers give another Content-Type.
        /// </summary>
        public static string PostString(string url, int timeout, Dictionary<string, string> headers, string body)
        {
            // A header named exactly "Content-Type" overrides this default inside Send, because
            // the header loop runs after the content type is set.
            return Send("POST", url, timeout, headers, Encoding.UTF8.GetBytes(body), "application/json", null);
        }

        public static string GetString(string url, int timeout, Dictionary<string, string> headers)
        {
            // A null body makes Send skip the request stream, so no Content-Length is set.
            return Send("GET", url, timeout, headers, null, null, null);
        }

        private static string Send(string method, string url, int timeout, Dictionary<string, string> headers, byte[] body, string contentType, CookieContainer cookieContainer)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            // The timeout is in milliseconds and applies to both GetRequestStream and GetResponse.
            request.Timeout = timeout;
            request.CookieContainer = cookieContainer;
            request.ContentType = contentType;
            // Content-Type and Date have their own properties; HttpWebRequest refuses them as
            // plain headers.
            foreach (KeyValuePair<string, string> header in headers ?? new Dictionary<string, string>())
            {
                // Keys are compared case-sensitively, so "content-type" falls through to Headers.
                // A Date value is parsed with the invariant culture and adjusted to UTC, and a
                // value that does not parse throws FormatException.
                if (header.Key == "Content-Type")
                    request.ContentType = header.Value;
                else if (header.Key == "Date")
                    request.Date = DateTime.Parse(header.Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                else
                    request.Headers[header.Key] = header.Value;
            }
            // ContentLength has to be set before the request stream is opened, because it can't be
            // changed once writing starts.
            if (body != null)
            {
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }
            // A 4xx or 5xx status makes GetResponse throw WebException, so only a success body is
            // returned. The response and the reader are disposed even when reading fails.
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
