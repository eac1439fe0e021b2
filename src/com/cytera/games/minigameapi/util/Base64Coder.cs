using System;

// StringCrypt.cs imports this namespace; the coders it uses live in the namespaces below.
namespace mx.utils
{
}

namespace com.cytera.games.minigameapi.util.Base64Encoder
{
	/// <summary>
	/// Encodes bytes as base64 characters, the encoding of the messages sent to the web page.
	/// </summary>
	public class Base64Encoder
	{
		private byte[] source;

		public Base64Encoder(byte[] input)
		{
			source = input;
		}

		public char[] GetEncoded()
		{
			return Convert.ToBase64String(source).ToCharArray();
		}
	}
}

namespace com.cytera.games.minigameapi.util.Base64Decoder
{
	/// <summary>
	/// Decodes base64 characters back into bytes.
	/// </summary>
	public class Base64Decoder
	{
		private char[] source;

		public Base64Decoder(char[] input)
		{
			source = input;
		}

		public byte[] GetDecoded()
		{
			return Convert.FromBase64CharArray(source, 0, source.Length);
		}
	}
}
