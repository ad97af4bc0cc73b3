/*
 * Checks both conversions of every code {#1} to {#166}, and checks that malformed or out-of-range
 * codes pass through unchanged.
 */
using Xunit;

namespace MobileMailService3.Tests
{
	public class ConverterTests
	{
		private readonly EmojiConverter converter = new EmojiConverter();

		[Fact]
		public void EveryCodeMapsToItsPictogramCharacter()
		{
			for (int n = 1; n <= 166; n++)
			{
				// Four runs of code points: n=1 gives 0xE63E, n=105 gives 0xE6CE, n=135 alone
				// gives 0xE70B, and n=136 gives 0xE6EC.
				int expected = n <= 104 ? 0xE63E + n - 1
					: n <= 134 ? 0xE6CE + n - 105
					: n == 135 ? 0xE70B
					: 0xE6EC + n - 136;
				Assert.Equal(((char)expected).ToString(), converter.text2Emoji("{#" + n + "}"));
				Assert.Equal("<IMG src=\"" + n + ".gif\">", converter.text2html("{#" + n + "}"));
			}
		}

		[Fact]
		public void CodesOutsideTheTableAreLeftAlone()
		{
			string text = "{#0}{#167}{#01}{# 1}{#1";
			Assert.Equal(text, converter.text2Emoji(text));
			Assert.Equal(text, converter.text2html(text));
		}
	}
}
