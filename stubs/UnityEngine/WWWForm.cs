// Stand-in for the Unity engine (UnityEngine): WWWForm, string fields only, encoded as
// application/x-www-form-urlencoded (each name and value percent-encoded, so base64 '+', '/' and
// '=' arrive as %2B, %2F and %3D). Not the real engine.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> mFields = new List<KeyValuePair<string, string>>();

		public WWWForm()
		{
		}

		public void AddField(string fieldName, string value)
		{
			mFields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
		}

		/// <summary>The encoded body: name=value pairs joined with '&amp;'.</summary>
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in mFields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
				}
				return Encoding.ASCII.GetBytes(sb.ToString());
			}
		}

		/// <summary>The headers a request sending this form needs.</summary>
		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = "application/x-www-form-urlencoded";
				return h;
			}
		}
	}
}
