using System;

namespace Solrato.InstrumentCommunication {
    /// <summary>
    /// Maps typographic dashes, quotes and accents to their plain ASCII forms.
    /// </summary>
    public static class InstrumentStringExtensions {
        /// <summary>
        /// Each IndexOf check skips the Replace call when the character is absent.
        /// </summary>
        public static string ReplaceAmbigousCharacters(this string text, bool replaceTabCharacters = false) {

            if (text.IndexOf('–') > -1) text = text.Replace('–', '-'); //en-dash      \x2013   to hyphen         \x002d
            if (text.IndexOf('—') > -1) text = text.Replace('—', '-'); //em-dash      \x2014   to hyphen         \x002d
            if (text.IndexOf('―') > -1) text = text.Replace('―', '-'); //double hyphen\x2015   to hyphen         \x002d

            if (text.IndexOf('‘') > -1) text = text.Replace('‘', '\''); //left s quote \x2018  to apostroph       \x0027
            if (text.IndexOf('’') > -1) text = text.Replace('’', '\''); //right s quote\x2019  to apostroph       \x0027
            // This one maps to a comma, not an apostrophe.
            if (text.IndexOf('‚') > -1) text = text.Replace('‚', ','); //bottom 9 quotex201A  to comma           \x002c
            if (text.IndexOf('‛') > -1) text = text.Replace('‛', '\''); //highreversed 9 quote \x201B to apostroph\x0027

            if (text.IndexOf('“') > -1) text = text.Replace('“', '"'); //left d quote\x201C  to d quote         \x0022
            if (text.IndexOf('”') > -1) text = text.Replace('”', '"'); //right d quote\x201D  to d quote         \x0022
            if (text.IndexOf('‟') > -1) text = text.Replace('‟', '"'); //high rev 9 q \x201F  to d quote         \x0022

            if (text.IndexOf('′') > -1) text = text.Replace('′', '\''); //prime        \x2032  to s quote         \x0027
            if (text.IndexOf('″') > -1) text = text.Replace('″', '"'); //double prime \x2033  to d quote        \x0022
            if (text.IndexOf('`') > -1) text = text.Replace('`', '\''); //grave acute  \x0060  to s quote         \x0027
            if (text.IndexOf('´') > -1) text = text.Replace('´', '\''); //acute accent \x00B4  to s quote         \x0027

            // Tabs are left alone unless the caller asks for them to be replaced.
            if (replaceTabCharacters && text.IndexOf('\t') > -1) text = text.Replace('\t',' ');  //tab          \x0009  to space           \x0020
            return text;
        }
    }
}
