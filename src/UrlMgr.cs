namespace Assets.Core.ResMgr
{
    public static class UrlMgr
    {
        /// <summary>The url with its host replaced by the ip.</summary>
        public static string ReplaceDomainByIP(string url, string ip)
        {
            int start = url.IndexOf("://") + 3;
            int end = url.IndexOfAny(new[] { '/', ':', '?' }, start);
            if (end < 0)
                end = url.Length;
            return url.Substring(0, start) + ip + url.Substring(end);
        }
    }
}
