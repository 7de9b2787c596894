/*
 * Hashes the UTF-8 bytes of a string with MD5 and passes the 16-byte digest to
 * AnalyticsTracker.Instance.ToHexString to get the returned text.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;


namespace Achievements
{
    public class Md5Hasher
    {


        public static string ComputeMd5Hex(string text)
        {
            byte[] source = Encoding.UTF8.GetBytes(text);

            MD5 md5 = MD5.Create();
            byte[] bytes = md5.ComputeHash(source);

            return AnalyticsTracker.Instance.ToHexString(bytes,false);
        }
    }

}
