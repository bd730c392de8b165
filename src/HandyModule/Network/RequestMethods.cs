/*
 * Sends signed HTTP requests through HttpRequestMethods. Each signed call runs the body bytes or
 * string through CreateSignature and sends the three values it yields as the ContentMD5, Date and
 * Authorization headers beside Content-Type. The file and plain post helpers read errorCode and
 * msg from the JSON reply and throw when msg is not the empty string, returning errorCode
 * otherwise. The header-taking post and both GETs return the raw reply.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace HandyModule.Network
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	[LicenseProvider(typeof(Licensing2.ComponentLicenseProvider))]
	public class RequestMethods
	{
		private static CookieContainer cookieContainer;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string HttpRequestMultipartPostMethod(string url, int timeout, string filePath)
		{
			// Uploads the caller's file, its extension as "format".
			byte[] fileBytes = Common.Tools.ReadFileToByteArray(filePath);
			Dictionary<string, string> fields = new Dictionary<string, string>();
			// The file travels inside the form as Base64 text, while the hash and signature below
			// are computed over the raw bytes.
			fields.Add("file", Convert.ToBase64String(fileBytes));
			fields.Add("format", Path.GetExtension(filePath));
			fields.Add("mask", fileBytes.ComputeHash().ToHexString());
			fileBytes.CreateSignature(out string contentMd5, out string date, out string authorization);
			string response = HttpRequestMethods.PostMethod(url, timeout, fields, new Dictionary<string, string>
			{
				{
					"ContentMD5",
					contentMd5
				},
				{
					"Content-Type",
					Require.ContentType
				},
				{
					"Date",
					date
				},
				{
					"Authorization",
					authorization
				}
			}, null);
			string value = JsonHelper.GetValue(response, "errorCode");
			string message = JsonHelper.GetValue(response, "msg");
			// For example, a reply whose msg is "" returns its errorCode as a string; any other
			// msg value becomes the Exception text.
			if (message != "")
			{
				throw new Exception(message);
			}
			return value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string HttpRequestMultipartPostMethod(string url, int timeout, Dictionary<string, string> keyValues)
		{
			string response;
			// A "file" entry is taken as a path. In the caller's own dictionary it is replaced by
			// the file's Base64 text and a "mask" entry is added, so Add throws ArgumentException
			// if "mask" is already there. Unlike the other overload, no "format" field is sent.
			if (keyValues.ContainsKey("file"))
			{
				byte[] fileBytes = Common.Tools.ReadFileToByteArray(keyValues["file"]);
				keyValues["file"] = Convert.ToBase64String(fileBytes);
				keyValues.Add("mask", fileBytes.ComputeHash().ToHexString());
				fileBytes.CreateSignature(out string contentMd5, out string date, out string authorization);
				response = HttpRequestMethods.PostMethod(url, timeout, keyValues, new Dictionary<string, string>
				{
					{
						"ContentMD5",
						contentMd5
					},
					{
						"Content-Type",
						Require.ContentType
					},
					{
						"Date",
						date
					},
					{
						"Authorization",
						authorization
					}
				}, null);
			}
			else
			{
				// Without a file, the fields go as a JSON body with no extra headers and no
				// signature.
				string json = JsonConvert.SerializeObject(keyValues);
				response = HttpRequestMethods.PostString(url, timeout, null, json);
			}
			string value = JsonHelper.GetValue(response, "errorCode");
			string message = JsonHelper.GetValue(response, "msg");
			if (message != "")
			{
				throw new Exception(message);
			}
			return value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string HttpRequestPostMethod(string url, int timeout, string contentType, string postString)
		{
			// The signature covers postString exactly as it is sent.
			postString.CreateSignature(out string contentMd5, out string date, out string authorization);
			string response = HttpRequestMethods.PostString(url, timeout, new Dictionary<string, string>
			{
				{
					"ContentMD5",
					contentMd5
				},
				{
					"Content-Type",
					contentType
				},
				{
					"Date",
					date
				},
				{
					"Authorization",
					authorization
				}
			}, postString);
			string value = JsonHelper.GetValue(response, "errorCode");
			string message = JsonHelper.GetValue(response, "msg");
			if (message != "")
			{
				throw new Exception(message);
			}
			return value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string HttpRequestPostMethod(string url, int timeout, string contentType, string postString, Dictionary<string, string> headers)
		{
			postString.CreateSignature(out string contentMd5, out string date, out string authorization);
			// A non-null headers dictionary is changed in place, and the four signed keys
			// overwrite any same-named entries. The raw reply is returned without checking
			// errorCode or msg.
			Dictionary<string, string> dictionary = headers ?? new Dictionary<string, string>();
			dictionary["ContentMD5"] = contentMd5;
			dictionary["Content-Type"] = contentType;
			dictionary["Date"] = date;
			dictionary["Authorization"] = authorization;
			return HttpRequestMethods.PostString(url, timeout, dictionary, postString);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string HttpRequestGetMethod(string url, int timeout, string contentType)
		{
			return HttpRequestMethods.GetString(url, timeout, new Dictionary<string, string>
			{
				{
					"Content-Type",
					contentType
				}
			});
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string HttpRequestGetMethod(string url, int timeout, string contentType, Dictionary<string, string> headers)
		{
			// As above, a passed dictionary is modified in place and its Content-Type overwritten.
			Dictionary<string, string> dictionary = headers ?? new Dictionary<string, string>();
			dictionary["Content-Type"] = contentType;
			return HttpRequestMethods.GetString(url, timeout, dictionary);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RequestMethods()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static RequestMethods()
		{
			LicenseManager.Validate(typeof(RequestMethods));
			RequestMethods.cookieContainer = new CookieContainer();
		}
	}
}
