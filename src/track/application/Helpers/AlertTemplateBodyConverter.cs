using System.Net;
using System.Text.RegularExpressions;

namespace track.application.Helpers
{
    /// <summary>
    /// Conversions of alert template bodies:
    ///   1. Detect whether a stored template is html or plain text.
    ///   2. Build the html to be input in the editor.
    ///   3. Convert templates to plain text for SMS.
    ///   4. Replace placeholders in a template.
    /// </summary>
    public static class AlertTemplateBodyConverter
    {  
        /// <summary>
        /// Html detection.
        /// </summary>
        private static readonly Regex HtmlTagRegex = new Regex(@"<\/?[a-zA-Z][^>]*>", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// Matches &lt;br&gt;, &lt;br/&gt; and &lt;BR /&gt;, but not mixed case such as &lt;Br&gt;.
        /// </summary>
        private static readonly Regex BreakTagRegex = new Regex(@"<(br|BR)\s*/?>", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// Only closing p and div tags become line breaks. Opening tags are removed later like any
        /// other tag.
        /// </summary>
        private static readonly Regex BlockCloseRegex = new Regex(@"</(p|div|P|DIV)\s*>", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private static readonly Regex AnyTagRegex = new Regex(@"<[^>]+>", RegexOptions.Compiled | RegexOptions.CultureInvariant);




        /// <summary>
        /// Determines whether a stored template body contains html markup, or if it is a plain text (or a empty).
        /// </summary>
        public static bool LooksLikeHtml(string text)
        {
            // Any "<" followed directly by a letter counts as html. "a < b" stays plain text,
            // while "<b>" makes it html.
            return !string.IsNullOrWhiteSpace(text) && HtmlTagRegex.IsMatch(text);
        }


        /// <summary>
        /// Converts the stored templates to html (to go to the editor).
        /// html templates pass through untouched. Plain text keeps its original layout as typed.
        /// </summary>
        public static string ToEditorHtml(string text)
        {
            // Only null and empty return early. Whitespace-only text continues to the line break
            // conversion.
            if (text == null
                || text.Length == 0)
            {
                return string.Empty;
            }

            if (LooksLikeHtml(text))
            {
                return text;
            }

            // CRLF is folded first so each line break yields exactly one <br> with no stray \r. A
            // lone \r is left as is.
            return text.Replace("\r\n", "\n")
                .Replace("\n", "<br>");
        }


        /// <summary>
        /// Converts html templates to plain text (for SMS).
        /// Treats <br> and closing paragraphs as newlines, removes the remaining tags and decodes entities.
        /// Output should contain the same tokens (placeholders) and line breaks.
        /// </summary>
        public static string ToPlainText(string text)
        {
            if (text == null
                || text.Length == 0)
            {
                return string.Empty;
            }

            // Plain text is returned untouched, keeping its own line breaks and spacing.
            if (!LooksLikeHtml(text))
            {
                return text;
            }

            // The break and block rules must run before AnyTagRegex; otherwise those tags would be
            // removed without leaving a newline.
            string plain = BreakTagRegex.Replace(text, "\n");
            plain = BlockCloseRegex.Replace(plain, "\n");
            plain = AnyTagRegex.Replace(plain, string.Empty);
            // Entities are decoded after tag removal, so an encoded "&lt;b&gt;" survives as
            // literal text. Trim drops the newline left by a final closing paragraph.
            return WebUtility.HtmlDecode(plain).Trim();
        }

        /// <summary>
        /// SMS-ready body: explicit SmsTemplate (already plain text) wins, otherwise the plain
        /// text derived from the e-mail template, which may be html.
        /// </summary>
        public static string ResolveSmsTemplate(string smsTemplate, string emailTemplate)
        {
            // A whitespace-only SMS template counts as absent.
            if (!string.IsNullOrWhiteSpace(smsTemplate))
            {
                return smsTemplate;
            }

            return ToPlainText(emailTemplate);
        }



        /// <summary>
        /// Replaces a placeholder in the template, written either as %token% or as {{token}}.
        /// </summary>
        public static string Replace(string text, string token, string value)
        {
            // Null text gives an empty string, and an empty token leaves the text unchanged. Both
            // syntaxes are replaced in one call: token "name" replaces "%name%" and "{{name}}".
            if (string.IsNullOrEmpty(text)
                ||
                string.IsNullOrEmpty(token))
            {
                return text ?? string.Empty;
            }

            if (value == null)
            {
                value = string.Empty;
            }

            return text
                .Replace("%" + token + "%", value)
                .Replace("{{" + token + "}}", value);
        }
    }
}
