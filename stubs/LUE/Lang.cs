// Stand-in for the LUE framework's localization: texts from the calling assembly's embedded
// Resources/Lang.txt, one "Key=Text" a line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using LUE.IO;

namespace LUE.Localization
{
    public static class Lang
    {
        private static Dictionary<string, string> texts;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Get(object key, params object[] args)
        {
            texts = texts ?? Resource.AsString(Assembly.GetCallingAssembly(), @"Resources/Lang.txt")
                .Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(line => line.Split(new[] { '=' }, 2))
                .ToDictionary(pair => pair[0], pair => pair[1]);
            return string.Format(texts[key.ToString()], args);
        }
    }
}
