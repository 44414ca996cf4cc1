/*
 * Static helpers: MD5 of UTF-8 text or bytes as lower-case hex, a query-string builder, the device
 * identifier, and a depth-first child search by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Assets.Core.Helper
{
    public static class DRAVEVANHelper
    {
        public static string Md5Sum(string text)
        {
            return Md5Sum(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>Lower-case hex.</summary>
        public static string Md5Sum(byte[] data)
        {
            return Convert.ToHexString(MD5.HashData(data)).ToLowerInvariant();
        }

        /// <summary>url?k=v&amp;… with keys and values escaped.</summary>
        public static string DataToUrl(string url, Dictionary<string, string> data)
        {
            // Keys and values are escaped and a null value becomes empty: {a:"x y", b:null} gives
            // "url?a=x%20y&b=". An empty dictionary gives "url?".
            return url + "?" + string.Join("&", data.Select(pair =>
                Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value ?? string.Empty)));
        }

        public static string deviceUniqueIdentifier
        {
            get { return SystemInfo.deviceUniqueIdentifier; }
        }

        /// <summary>The child of that name at any depth, or null.</summary>
        public static Transform GetChildRecursively(GameObject root, string name)
        {
            // Depth-first: each child is compared, then its whole subtree, before the next
            // sibling, so a deep match under an earlier child beats a shallow later one. The root
            // itself is never matched.
            for (int i = 0; i < root.transform.childCount; ++i)
            {
                Transform child = root.transform.GetChild(i);
                if (child.gameObject.name == name)
                    return child;
                Transform found = GetChildRecursively(child.gameObject, name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
