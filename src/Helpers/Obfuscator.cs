using System;

public class Obfuscator
{
    public Obfuscator() { }

    public static string Decode(String arg)
    {
        int len = arg.Length;
        char[] _onstack = new char[len];
        for (int i = 0; i < _onstack.Length; ++i)
        {
            char __s = arg[i];
            byte s12 = (byte)(__s ^ (len - i));
            byte s34 = (byte)((__s >> 8) ^ i);
            _onstack[i] = (char)((s34 << 8) | s12);
        }

        return String.Intern(new string(_onstack));
    }
}
