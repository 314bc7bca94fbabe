using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace HTTP
{
    // HTTPレスポンス
    public class Response
    {
        public int status = 200;
        private Headers headers = new Headers();
        private byte[] bytes = new byte[0];

        // 本文 (UTF-8)
        public string Text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        // 本文 (バイト列)
        public byte[] Bytes
        {
            get { return bytes; }
        }

        internal Headers Headers
        {
            get { return headers; }
        }

        /// <summary>
        /// Reads the status line, the headers and the body (Content-Length, chunked, or up to the
        /// end of the stream), and undoes a gzip Content-Encoding.
        /// </summary>
        internal void ReadFromStream(Stream stream, string method)
        {
            // 100 Continue は読み飛ばす
            do
            {
                string line = ReadLine(stream);
                if (line == null)
                {
                    throw new HTTPException("Connection closed before the status line");
                }
                string[] parts = line.Split(new char[] { ' ' }, 3);
                if (parts.Length < 2 || !parts[0].StartsWith("HTTP/"))
                {
                    throw new HTTPException("Bad status line: " + line);
                }
                status = int.Parse(parts[1]);
                headers.Clear();
                while (true)
                {
                    line = ReadLine(stream);
                    if (line == null || line.Length == 0)
                    {
                        break;
                    }
                    int colon = line.IndexOf(':');
                    if (colon > 0)
                    {
                        headers.Add(line.Substring(0, colon).Trim(), line.Substring(colon + 1).Trim());
                    }
                }
            } while (status == 100);

            MemoryStream body = new MemoryStream();
            if (method.ToUpper() == "HEAD" || status == 204 || status == 304)
            {
                // 本文なし
            }
            else if (headers.Get("Transfer-Encoding").ToLower().Contains("chunked"))
            {
                while (true)
                {
                    string line = ReadLine(stream);
                    if (line == null)
                    {
                        throw new HTTPException("Connection closed inside a chunked body");
                    }
                    int semi = line.IndexOf(';');
                    int size = Convert.ToInt32((semi >= 0) ? line.Substring(0, semi).Trim() : line.Trim(), 16);
                    if (size == 0)
                    {
                        // トレーラーを読み捨てる
                        while (!string.IsNullOrEmpty(ReadLine(stream)))
                        {
                        }
                        break;
                    }
                    Copy(stream, body, size);
                    ReadLine(stream);
                }
            }
            else if (headers.Contains("Content-Length"))
            {
                Copy(stream, body, int.Parse(headers.Get("Content-Length")));
            }
            else
            {
                stream.CopyTo(body);
            }
            bytes = body.ToArray();

            if (headers.Get("Content-Encoding").ToLower().Contains("gzip"))
            {
                MemoryStream plain = new MemoryStream();
                using (GZipStream gz = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
                {
                    gz.CopyTo(plain);
                }
                bytes = plain.ToArray();
            }
        }

        // 1行読む (CRLF または LF まで)。終端なら null
        private static string ReadLine(Stream stream)
        {
            StringBuilder sb = new StringBuilder();
            while (true)
            {
                int c = stream.ReadByte();
                if (c < 0)
                {
                    return (sb.Length > 0) ? sb.ToString() : null;
                }
                if (c == '\n')
                {
                    break;
                }
                if (c != '\r')
                {
                    sb.Append((char)c);
                }
            }
            return sb.ToString();
        }

        private static void Copy(Stream src, Stream dst, int size)
        {
            byte[] buf = new byte[8192];
            while (size > 0)
            {
                int n = src.Read(buf, 0, Math.Min(buf.Length, size));
                if (n <= 0)
                {
                    throw new HTTPException("Connection closed inside the body");
                }
                dst.Write(buf, 0, n);
                size -= n;
            }
        }
    }
}
