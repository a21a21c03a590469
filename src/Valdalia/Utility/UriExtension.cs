/*
 * Replaces a URI's query string with the dictionary's entries as key=value pairs joined by '&', in
 * the dictionary's enumeration order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valdalia.Utility
{
    public static class UriExtension
    {
        public static Uri SetQuery(this Uri uri, Dictionary<string, string> parameters)
        {
            var builder = new UriBuilder(uri);
            builder.Query = string.Join("&", parameters.Select(x => x.Key + "=" + x.Value).ToArray());

            return builder.Uri;
        }
    }
}
