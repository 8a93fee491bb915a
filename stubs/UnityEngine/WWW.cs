// Stand-in for Unity's WWW download and JsonUtility: a real HTTP GET (HttpClient, which honours
// the proxy setting) and System.Text.Json filling public fields.
using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        readonly Task download;
        byte[] bytes = new byte[0];

        public string text = "";
        public string error;

        public WWW(string url)
        {
            download = Download(url);
        }

        async Task Download(string url)
        {
            try
            {
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    HttpResponseMessage response = await client.GetAsync(url);
                    bytes = await response.Content.ReadAsByteArrayAsync();
                    text = Encoding.UTF8.GetString(bytes);
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public bool isDone
        {
            get { return download.IsCompleted; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        /// <summary>
        /// Only PNG is recognised and no pixels are decoded: width and height come from the header,
        /// and other data gives null, where Unity returns a small placeholder texture.
        /// </summary>
        public Texture2D texture
        {
            get
            {
                byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G' };
                if (bytes.Length < 24 || bytes[0] != png[0] || bytes[1] != png[1] || bytes[2] != png[2] || bytes[3] != png[3])
                {
                    return null;
                }
                return new Texture2D(BigEndian(16), BigEndian(20));
            }
        }

        int BigEndian(int at)
        {
            return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }
}
