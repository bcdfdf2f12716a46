/*
 * Decode rebuilds each char from its index i in a length-n string: low byte XOR (n−i), high byte
 * XOR i; the result is interned.
 */
using System;

public class Obfuscator
{
    public Obfuscator() { }

    public static string Decode(String arg)
    {
        int len = arg.Length;
        char[] decoded = new char[len];
        for (int i = 0; i < decoded.Length; ++i)
        {
            char encoded = arg[i];
            byte low = (byte)(encoded ^ (len - i));
            byte high = (byte)((encoded >> 8) ^ i);
            decoded[i] = (char)((high << 8) | low);
        }

        return String.Intern(new string(decoded));
    }
}
