using System.IO;
using System.Text;

namespace HTTP
{
    // HTTPレスポンス
    public class Response
    {
        public int status = 200;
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

        /// <summary>
        /// Reads the status line, skips the headers and takes the rest of the stream as the body
        /// (the request asks the server to close the connection after it).
        /// </summary>
        internal void ReadFromStream(Stream stream)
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
            while (!string.IsNullOrEmpty(ReadLine(stream)))
            {
            }

            MemoryStream body = new MemoryStream();
            stream.CopyTo(body);
            bytes = body.ToArray();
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
    }
}
