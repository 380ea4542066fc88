/*
 * Adds string helpers for making URL-style slugs and for cutting strings to a maximum length.
 */
using UnityEngine;
using System.Text;
using System;

public static class StringExtension
{
    /// <summary>
    /// Keeps letters and digits in lower case, turns each run of whitespace into one dash, and
    /// drops all other characters. For example, "Hello, World 2 " becomes "hello-world-2".
    /// </summary>
    public static string ToSlug(this string str)
    {
        StringBuilder sb = new StringBuilder();
        // Starts as true so that leading whitespace adds no dash.
        bool lastWasDash = true;
        foreach (char c in str)
        {
            if (char.IsLetterOrDigit(c))
            {
                sb.Append(char.ToLower(c));
                lastWasDash = false;
            }
            else if (char.IsWhiteSpace(c))
            {
                if (!lastWasDash)
                {
                    sb.Append('-');
                    lastWasDash = true;
                }
            }
        }

        // A trailing dash is removed; this flag can be true with text in the builder only right
        // after a dash was added.
        if (lastWasDash && sb.Length > 0)
            --sb.Length;

        return sb.ToString();
    }

    /// <summary>
    /// Returns the first length characters, or the string unchanged if it is already short enough;
    /// a negative length makes Substring throw.
    /// </summary>
    public static string Truncate(this string source, int length)
    {
        if (source.Length > length)
        {
            source = source.Substring(0, length);
        }

        return source;
    }
}
