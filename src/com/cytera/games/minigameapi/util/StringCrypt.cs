/*
 * XORs strings with a repeating key, with an optional Base64 stage and an optional millisecond
 * timestamp prefix. encrypt prefixes the time and a '|', XORs the text, then encodes the bytes
 * from S2b. decrypt decodes the input and reads the bytes as UTF-8, XORs them, then on request
 * splits off the timestamp and returns null when it is too old.
 */
using System;
using System.Text;
using System.Linq;
using mx.utils;

namespace com.cytera.games.minigameapi.util
{
    public class StringCrypt
    {

        public static string encrypt(string unencryptedString, string key, bool base64EncodeFlag = false, bool addTimestamp = false)
        {

            if (addTimestamp)
            {
                // With a time of 1000 and the text abc, the XOR input becomes 1000|abc.
                unencryptedString = GetTime() + "|" + unencryptedString;
            }


            String encryptedString = xor(unencryptedString, key);

            if (base64EncodeFlag)
            {
                Base64Encoder.Base64Encoder encoder = new Base64Encoder.Base64Encoder(S2b(encryptedString));
                char[] encoder_chars = encoder.GetEncoded();
                encryptedString = new string(encoder_chars);

            }

            return (encryptedString);
        }

        public static string decrypt(String encryptedString, String key, bool base64EncodeFlag = false, bool removeTimestamp = false, int deltaTimestamp = 5000)
        {
            String returnString;
            if (base64EncodeFlag)
            {
                Base64Decoder.Base64Decoder decoder = new Base64Decoder.Base64Decoder(encryptedString.ToCharArray());
                returnString = xor(System.Text.Encoding.UTF8.GetString(decoder.GetDecoded()), key);
            }
            else
            {
                returnString = xor(encryptedString, key);
            }


            if (removeTimestamp)
            {
                //parse timestamp
                int index = returnString.IndexOf("|", 0);
                // Everything before the first '|' is the timestamp. A stamp of 1000 read at 4000
                // is 3000 ms old, under the default 5000, so the text after the '|' is kept; read
                // at 7000, the result is null.
                double timeStamp = double.Parse(returnString.Substring(0, index));
                //check timestamp
                if (GetTime() - timeStamp < deltaTimestamp)
                {
                    //remove timestamp
                    returnString = returnString.Substring(index + 1);

                }
                else
                {
                    returnString = null;
                }
            }

            return (returnString);
        }

        private static String xor(String source, String key)
        {
            StringBuilder textb = new StringBuilder();
            for (int i = 0; i < source.Length; i++)
            {
                // Each output char is (source char − 32) XOR the key char, since the −32 and +32
                // on the key cancel. For example, A (65) with key B (66) gives 33 XOR 66 = 99,
                // which is c.
                textb.Append((char)((source[i] - 32) ^ (key[i % key.Length] - 32 + 32)));
            }
            return textb.ToString();
        }

        public static byte[] S2b(string value)
        {
            var valueBytes = new byte[value.Length];
            for (int i = 0; i < valueBytes.Length; ++i)
            {
                valueBytes[i] = C2b(value[i]);
            }
            return valueBytes;
        }

        /// <summary>
        /// Chars up to 255 map to one byte; any higher char throws.
        /// </summary>
        public static byte C2b(char c)
        {
            if (c < 256)
                return (byte)c;

            throw new Exception("character overflows a byte");
        }

        /// <summary>
        /// Milliseconds since the Unix epoch in UTC, floored to a whole number.
        /// </summary>
        public static double GetTime()
        {
            DateTime _epochBegin = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            TimeSpan _timeSpan = DateTime.Now.ToUniversalTime() - _epochBegin;
            return System.Math.Floor(_timeSpan.TotalMilliseconds);
        }
    }
}
