using System;

namespace Quanonor.Mobile.Common.Utils
{
    public static class CodeHandler
    {
        // One generator for all calls, so codes made within the same tick still differ.
        static readonly Random RandomNum = new Random();

        public static string GenerateCode(int numberOfCharacters)
        {
            string characters = "ABCDEFGHJKMNPQRSTUVWXYZ23456789"; //removed i, l, 1, o, 0
            return GenerateCode(numberOfCharacters, characters);
        }

        public static string GenerateCode(int numberOfCharacters, string characters)
        {
            // A length of zero gives an empty string, and a negative length throws.
            var code = new char[numberOfCharacters];

            for (var i = 0; i < code.Length; i++)
            {
                // Next returns 0 to Length-1, so the index stays in range; an empty characters
                // string throws once a code character is needed.
                code[i] = characters[RandomNum.Next(characters.Length)];
            }
            return new String(code);
        }
    }
}
