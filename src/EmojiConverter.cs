/*
 * Rewrites numbered placeholder tokens of the form {#N}, with N from 1 to 166, into either HTML
 * image tags or single characters from the Unicode private-use range. The two methods share no
 * state, so they can be called in any order and on any instance. Each takes the text, runs one
 * String.Replace per token number, and returns the new string. All other text passes through
 * unchanged, as do tokens whose number is outside 1–166 or has leading zeros, such as {#0}, {#167}
 * or {#01}.
 */
namespace MobileMailService3
{
    using System;

    /// <summary>
    /// Holds no fields, so one instance can be reused freely, even across threads.
    /// </summary>
    public class EmojiConverter
    {
        /// <summary>
        /// Turns each token {#N} into an image tag that points at a file named N.gif. For example,
        /// "hi {#12}" becomes "hi &lt;IMG src="12.gif"&gt;". The src is a bare relative file name,
        /// so the browser resolves it against the page's base location. A null argument fails on
        /// the first Replace call, and an empty string comes back empty.
        /// </summary>
        public string text2html(string codeText)
        {
            // 0xa6 is 166, so this loop covers exactly the same token numbers as the table in
            // text2Emoji.
            for (int i = 1; i <= 0xa6; i++)
            {
                // The closing brace is part of the search text, so {#1} cannot match inside {#12}
                // or {#100}, and the order of the passes does not change the result. The inserted
                // tag contains no "{#", so a later pass cannot rewrite text an earlier one
                // produced.
                codeText = codeText.Replace("{#" + i.ToString() + "}", "<IMG src=\"" + i.ToString() + ".gif\">");
            }
            // Every Replace call makes a new string, so the caller's string is never changed. The
            // method does 166 full scans of the text even when it holds no tokens.
            return codeText;
        }

        public string text2Emoji(string codeText)
        {
            // For numbers 1 to 104 the character is 0xE63E + (N − 1). For example, 10 gives 0xE63E
            // + 9 = 0xE647, and 104 gives 0xE63E + 103 = 0xE6A5.
            codeText = codeText.Replace("{#1}", "\uE63E");
            codeText = codeText.Replace("{#2}", "\uE63F");
            codeText = codeText.Replace("{#3}", "\uE640");
            codeText = codeText.Replace("{#4}", "\uE641");
            codeText = codeText.Replace("{#5}", "\uE642");
            codeText = codeText.Replace("{#6}", "\uE643");
            codeText = codeText.Replace("{#7}", "\uE644");
            codeText = codeText.Replace("{#8}", "\uE645");
            codeText = codeText.Replace("{#9}", "\uE646");
            codeText = codeText.Replace("{#10}", "\uE647");
            codeText = codeText.Replace("{#11}", "\uE648");
            codeText = codeText.Replace("{#12}", "\uE649");
            codeText = codeText.Replace("{#13}", "\uE64A");
            codeText = codeText.Replace("{#14}", "\uE64B");
            codeText = codeText.Replace("{#15}", "\uE64C");
            codeText = codeText.Replace("{#16}", "\uE64D");
            codeText = codeText.Replace("{#17}", "\uE64E");
            codeText = codeText.Replace("{#18}", "\uE64F");
            codeText = codeText.Replace("{#19}", "\uE650");
            codeText = codeText.Replace("{#20}", "\uE651");
            codeText = codeText.Replace("{#21}", "\uE652");
            codeText = codeText.Replace("{#22}", "\uE653");
            codeText = codeText.Replace("{#23}", "\uE654");
            codeText = codeText.Replace("{#24}", "\uE655");
            codeText = codeText.Replace("{#25}", "\uE656");
            codeText = codeText.Replace("{#26}", "\uE657");
            codeText = codeText.Replace("{#27}", "\uE658");
            codeText = codeText.Replace("{#28}", "\uE659");
            codeText = codeText.Replace("{#29}", "\uE65A");
            codeText = codeText.Replace("{#30}", "\uE65B");
            codeText = codeText.Replace("{#31}", "\uE65C");
            codeText = codeText.Replace("{#32}", "\uE65D");
            codeText = codeText.Replace("{#33}", "\uE65E");
            codeText = codeText.Replace("{#34}", "\uE65F");
            codeText = codeText.Replace("{#35}", "\uE660");
            codeText = codeText.Replace("{#36}", "\uE661");
            codeText = codeText.Replace("{#37}", "\uE662");
            codeText = codeText.Replace("{#38}", "\uE663");
            codeText = codeText.Replace("{#39}", "\uE664");
            codeText = codeText.Replace("{#40}", "\uE665");
            codeText = codeText.Replace("{#41}", "\uE666");
            codeText = codeText.Replace("{#42}", "\uE667");
            codeText = codeText.Replace("{#43}", "\uE668");
            codeText = codeText.Replace("{#44}", "\uE669");
            codeText = codeText.Replace("{#45}", "\uE66A");
            codeText = codeText.Replace("{#46}", "\uE66B");
            codeText = codeText.Replace("{#47}", "\uE66C");
            codeText = codeText.Replace("{#48}", "\uE66D");
            codeText = codeText.Replace("{#49}", "\uE66E");
            codeText = codeText.Replace("{#50}", "\uE66F");
            codeText = codeText.Replace("{#51}", "\uE670");
            codeText = codeText.Replace("{#52}", "\uE671");
            codeText = codeText.Replace("{#53}", "\uE672");
            codeText = codeText.Replace("{#54}", "\uE673");
            codeText = codeText.Replace("{#55}", "\uE674");
            codeText = codeText.Replace("{#56}", "\uE675");
            codeText = codeText.Replace("{#57}", "\uE676");
            codeText = codeText.Replace("{#58}", "\uE677");
            codeText = codeText.Replace("{#59}", "\uE678");
            codeText = codeText.Replace("{#60}", "\uE679");
            codeText = codeText.Replace("{#61}", "\uE67A");
            codeText = codeText.Replace("{#62}", "\uE67B");
            codeText = codeText.Replace("{#63}", "\uE67C");
            codeText = codeText.Replace("{#64}", "\uE67D");
            codeText = codeText.Replace("{#65}", "\uE67E");
            codeText = codeText.Replace("{#66}", "\uE67F");
            codeText = codeText.Replace("{#67}", "\uE680");
            codeText = codeText.Replace("{#68}", "\uE681");
            codeText = codeText.Replace("{#69}", "\uE682");
            codeText = codeText.Replace("{#70}", "\uE683");
            codeText = codeText.Replace("{#71}", "\uE684");
            codeText = codeText.Replace("{#72}", "\uE685");
            codeText = codeText.Replace("{#73}", "\uE686");
            codeText = codeText.Replace("{#74}", "\uE687");
            codeText = codeText.Replace("{#75}", "\uE688");
            codeText = codeText.Replace("{#76}", "\uE689");
            codeText = codeText.Replace("{#77}", "\uE68A");
            codeText = codeText.Replace("{#78}", "\uE68B");
            codeText = codeText.Replace("{#79}", "\uE68C");
            codeText = codeText.Replace("{#80}", "\uE68D");
            codeText = codeText.Replace("{#81}", "\uE68E");
            codeText = codeText.Replace("{#82}", "\uE68F");
            codeText = codeText.Replace("{#83}", "\uE690");
            codeText = codeText.Replace("{#84}", "\uE691");
            codeText = codeText.Replace("{#85}", "\uE692");
            codeText = codeText.Replace("{#86}", "\uE693");
            codeText = codeText.Replace("{#87}", "\uE694");
            codeText = codeText.Replace("{#88}", "\uE695");
            codeText = codeText.Replace("{#89}", "\uE696");
            codeText = codeText.Replace("{#90}", "\uE697");
            codeText = codeText.Replace("{#91}", "\uE698");
            codeText = codeText.Replace("{#92}", "\uE699");
            codeText = codeText.Replace("{#93}", "\uE69A");
            codeText = codeText.Replace("{#94}", "\uE69B");
            codeText = codeText.Replace("{#95}", "\uE69C");
            codeText = codeText.Replace("{#96}", "\uE69D");
            codeText = codeText.Replace("{#97}", "\uE69E");
            codeText = codeText.Replace("{#98}", "\uE69F");
            codeText = codeText.Replace("{#99}", "\uE6A0");
            // Each replacement emits a single UTF-16 unit. Because of the closing brace, {#10} was
            // not touched when {#1} ran, and {#100} is not touched by the {#10} pass.
            codeText = codeText.Replace("{#100}", "\uE6A1");
            codeText = codeText.Replace("{#101}", "\uE6A2");
            codeText = codeText.Replace("{#102}", "\uE6A3");
            codeText = codeText.Replace("{#103}", "\uE6A4");
            codeText = codeText.Replace("{#104}", "\uE6A5");
            // Here the run breaks. From 105 the characters restart at 0xE6CE, skipping 0xE6A6
            // through 0xE6CD, and 105 to 134 map to 0xE6CE + (N − 105). For example, 134 gives
            // 0xE6CE + 29 = 0xE6EB.
            codeText = codeText.Replace("{#105}", "\uE6CE");
            codeText = codeText.Replace("{#106}", "\uE6CF");
            codeText = codeText.Replace("{#107}", "\uE6D0");
            codeText = codeText.Replace("{#108}", "\uE6D1");
            codeText = codeText.Replace("{#109}", "\uE6D2");
            codeText = codeText.Replace("{#110}", "\uE6D3");
            codeText = codeText.Replace("{#111}", "\uE6D4");
            codeText = codeText.Replace("{#112}", "\uE6D5");
            codeText = codeText.Replace("{#113}", "\uE6D6");
            codeText = codeText.Replace("{#114}", "\uE6D7");
            codeText = codeText.Replace("{#115}", "\uE6D8");
            codeText = codeText.Replace("{#116}", "\uE6D9");
            codeText = codeText.Replace("{#117}", "\uE6DA");
            codeText = codeText.Replace("{#118}", "\uE6DB");
            codeText = codeText.Replace("{#119}", "\uE6DC");
            codeText = codeText.Replace("{#120}", "\uE6DD");
            codeText = codeText.Replace("{#121}", "\uE6DE");
            codeText = codeText.Replace("{#122}", "\uE6DF");
            codeText = codeText.Replace("{#123}", "\uE6E0");
            codeText = codeText.Replace("{#124}", "\uE6E1");
            codeText = codeText.Replace("{#125}", "\uE6E2");
            codeText = codeText.Replace("{#126}", "\uE6E3");
            codeText = codeText.Replace("{#127}", "\uE6E4");
            codeText = codeText.Replace("{#128}", "\uE6E5");
            codeText = codeText.Replace("{#129}", "\uE6E6");
            codeText = codeText.Replace("{#130}", "\uE6E7");
            codeText = codeText.Replace("{#131}", "\uE6E8");
            codeText = codeText.Replace("{#132}", "\uE6E9");
            codeText = codeText.Replace("{#133}", "\uE6EA");
            codeText = codeText.Replace("{#134}", "\uE6EB");
            // 135 is the one entry out of sequence. It maps to 0xE70B, the value just past the end
            // of the last run, rather than to 0xE6EC.
            codeText = codeText.Replace("{#135}", "\uE70B");
            // From 136 the run continues where 134 stopped: 136 to 166 map to 0xE6EC + (N − 136).
            // For example, 150 gives 0xE6EC + 14 = 0xE6FA. Any new entry must keep a distinct
            // number, or an earlier line would consume its tokens first.
            codeText = codeText.Replace("{#136}", "\uE6EC");
            codeText = codeText.Replace("{#137}", "\uE6ED");
            codeText = codeText.Replace("{#138}", "\uE6EE");
            codeText = codeText.Replace("{#139}", "\uE6EF");
            codeText = codeText.Replace("{#140}", "\uE6F0");
            codeText = codeText.Replace("{#141}", "\uE6F1");
            codeText = codeText.Replace("{#142}", "\uE6F2");
            codeText = codeText.Replace("{#143}", "\uE6F3");
            codeText = codeText.Replace("{#144}", "\uE6F4");
            codeText = codeText.Replace("{#145}", "\uE6F5");
            codeText = codeText.Replace("{#146}", "\uE6F6");
            codeText = codeText.Replace("{#147}", "\uE6F7");
            codeText = codeText.Replace("{#148}", "\uE6F8");
            codeText = codeText.Replace("{#149}", "\uE6F9");
            codeText = codeText.Replace("{#150}", "\uE6FA");
            codeText = codeText.Replace("{#151}", "\uE6FB");
            codeText = codeText.Replace("{#152}", "\uE6FC");
            codeText = codeText.Replace("{#153}", "\uE6FD");
            codeText = codeText.Replace("{#154}", "\uE6FE");
            codeText = codeText.Replace("{#155}", "\uE6FF");
            codeText = codeText.Replace("{#156}", "\uE700");
            codeText = codeText.Replace("{#157}", "\uE701");
            codeText = codeText.Replace("{#158}", "\uE702");
            codeText = codeText.Replace("{#159}", "\uE703");
            codeText = codeText.Replace("{#160}", "\uE704");
            codeText = codeText.Replace("{#161}", "\uE705");
            codeText = codeText.Replace("{#162}", "\uE706");
            codeText = codeText.Replace("{#163}", "\uE707");
            codeText = codeText.Replace("{#164}", "\uE708");
            codeText = codeText.Replace("{#165}", "\uE709");
            // The last pass returns straight away. An emitted character cannot form a new token
            // with the text around it, because the number inside a token must be digits. So text
            // such as "{#{#1}}" leaves "{#", 0xE63E, "}" and is not rewritten again.
            return codeText.Replace("{#166}", "\uE70A");
        }
    }
}
