using System.Text;

namespace Ralvania.CloudStorage.Utilities
{
    /// <summary>
    /// Text to and from the bytes kept in the cloud storage (UTF-8).
    /// </summary>
    public static class EncodingUtility
    {
        public static byte[] GetBytes(string text) => Encoding.UTF8.GetBytes(text);

        public static string GetString(byte[] bytes) => Encoding.UTF8.GetString(bytes);
    }
}
