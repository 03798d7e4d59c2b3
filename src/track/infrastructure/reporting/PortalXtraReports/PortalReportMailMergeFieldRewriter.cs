/*
 * Rewrites bracketed field placeholders inside the Text and Expression attributes of a report
 * layout XML. It uses the public properties of the given data source types as a catalog. A
 * placeholder is rebuilt only when its name is not already a catalog property but can be mapped to
 * one, by dropping a "DataReport." prefix and/or a trailing "1" after a letter. The format part is
 * then kept, defaulted or dropped according to the property type. All other text is left byte for
 * byte as it was.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace track.infrastructure.reporting.PortalXtraReports
{
    /// <summary>
    /// Upgrades legacy legible mail-merge placeholders (<c>[PropertyName]</c>) in report layout
    /// XML to DevExpress 24 typed placeholders (<c>[PropertyName!format]</c>).
    /// </summary>
    public static class PortalReportMailMergeFieldRewriter
    {
        /// <summary>
        /// Works on the raw attribute text as written in the XML, with entities not decoded. The
        /// value stops at the first double quote.
        /// </summary>
        private static readonly Regex AttributeRegex = new Regex(
            @"(?<name>Text|Expression)=""(?<value>[^""]*)""",
            RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// Captures [Field] or [Field!Format]. The field part cannot contain ] or !, so [Total!N2]
        /// splits into Total and N2.
        /// </summary>
        private static readonly Regex FieldRegex = new Regex(
            @"\[(?<field>[^\]!]+)(?:!(?<format>[^\]]+))?\]",
            RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// Returns an empty array for null input and the input itself when there are no types. When
        /// rewriting changes nothing, it returns the same array instance, so reference equality
        /// shows that nothing changed.
        /// </summary>
        public static byte[] RewriteLayoutBytes(byte[] layoutBytes, IReadOnlyList<Type> dataSourceTypes)
        {
            if (layoutBytes == null || layoutBytes.Length == 0 || dataSourceTypes == null || dataSourceTypes.Count == 0)
            {
                return layoutBytes ?? Array.Empty<byte>();
            }

            string layoutXml = Encoding.UTF8.GetString(layoutBytes);
            string rewritten = RewriteLayoutXml(layoutXml, dataSourceTypes);
            if (string.Equals(layoutXml, rewritten, StringComparison.Ordinal))
            {
                return layoutBytes;
            }

            return Encoding.UTF8.GetBytes(rewritten);
        }

        public static string RewriteLayoutXml(string layoutXml, IReadOnlyList<Type> dataSourceTypes)
        {
            if (string.IsNullOrEmpty(layoutXml) || dataSourceTypes == null || dataSourceTypes.Count == 0)
            {
                return layoutXml;
            }

            FieldCatalog catalog = FieldCatalog.Create(dataSourceTypes);
            if (catalog.IsEmpty)
            {
                return layoutXml;
            }

            // Each matched attribute value is rewritten placeholder by placeholder. If no
            // placeholder changed, the attribute text is returned exactly as matched.
            return AttributeRegex.Replace(layoutXml, match =>
            {
                string originalValue = match.Groups["value"].Value;
                string rewrittenValue = FieldRegex.Replace(originalValue, fieldMatch =>
                    RewriteField(fieldMatch, catalog));
                if (string.Equals(originalValue, rewrittenValue, StringComparison.Ordinal))
                {
                    return match.Value;
                }

                return match.Groups["name"].Value + "=\"" + rewrittenValue + "\"";
            });
        }

        private static string RewriteField(Match fieldMatch, FieldCatalog catalog)
        {
            // A field that already names a catalog property, in any letter case, makes TryCorrect
            // return false. The original placeholder, including its spaces and format, is then
            // returned unchanged.
            string field = fieldMatch.Groups["field"].Value.Trim();
            if (!catalog.TryCorrect(field, out PropertyInfo property))
            {
                return fieldMatch.Value;
            }

            string format = fieldMatch.Groups["format"].Success ? fieldMatch.Groups["format"].Value : string.Empty;
            format = NormalizeFormat(property.PropertyType, format);

            if (string.IsNullOrEmpty(format))
            {
                return "[" + property.Name + "]";
            }

            return "[" + property.Name + "!" + format + "]";
        }

        /// <summary>
        /// Nullable types are unwrapped first. A DateTime with no format gets dd-MM-yyyy, so
        /// [DataReport.Created] becomes [Created!dd-MM-yyyy]. A TimeSpan or numeric type keeps its
        /// format. A string, or any other type such as bool, loses its format.
        /// </summary>
        private static string NormalizeFormat(Type propertyType, string format)
        {
            Type type = Nullable.GetUnderlyingType(propertyType) ?? propertyType;
            if (type == typeof(string))
            {
                return string.Empty;
            }

            if (type == typeof(DateTime))
            {
                return string.IsNullOrEmpty(format) ? "dd-MM-yyyy" : format;
            }

            if (type == typeof(TimeSpan) || IsNumeric(type))
            {
                return format;
            }

            return string.Empty;
        }

        /// <summary>
        /// Only these seven types count as numeric here. Any other value type falls through and
        /// loses its format.
        /// </summary>
        private static bool IsNumeric(Type type)
        {
            return type == typeof(byte) || type == typeof(short) || type == typeof(int) || type == typeof(long)
                || type == typeof(float) || type == typeof(double) || type == typeof(decimal);
        }

        private sealed class FieldCatalog
        {
            private readonly Dictionary<string, PropertyInfo> _properties;

            private FieldCatalog(Dictionary<string, PropertyInfo> properties)
            {
                _properties = properties;
            }

            public bool IsEmpty
            {
                get { return _properties.Count == 0; }
            }

            /// <summary>
            /// Null entries, DataTable and DataSet are skipped. Only public, non-indexed instance
            /// properties are collected. The map ignores case, so when two types share a name, the
            /// first type's property wins.
            /// </summary>
            public static FieldCatalog Create(IReadOnlyList<Type> dataSourceTypes)
            {
                var properties = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
                foreach (Type type in dataSourceTypes)
                {
                    if (type == null || type == typeof(DataTable) || type == typeof(DataSet))
                    {
                        continue;
                    }

                    foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
                    {
                        if (property.GetIndexParameters().Length != 0 || properties.ContainsKey(property.Name))
                        {
                            continue;
                        }

                        properties[property.Name] = property;
                    }
                }

                return new FieldCatalog(properties);
            }

            /// <summary>
            /// For example, DataReport.Amount1 becomes Amount1. If Amount1 is not in the catalog,
            /// it becomes Amount, and the match returns that property. If neither step changes the
            /// name, the result is false, even when the name is unknown.
            /// </summary>
            public bool TryCorrect(string field, out PropertyInfo property)
            {
                property = null;
                if (string.IsNullOrWhiteSpace(field) || _properties.ContainsKey(field))
                {
                    return false;
                }

                string candidate = field;
                if (candidate.StartsWith("DataReport.", StringComparison.OrdinalIgnoreCase))
                {
                    candidate = candidate.Substring("DataReport.".Length);
                }

                if (!_properties.ContainsKey(candidate) && EndsWithDuplicateSuffix(candidate))
                {
                    candidate = candidate.Substring(0, candidate.Length - 1);
                }

                if (string.Equals(candidate, field, StringComparison.Ordinal) || !_properties.TryGetValue(candidate, out property))
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Qty1 matches, while Item21 and a single "1" do not, because the character before the
            /// final 1 must be a letter.
            /// </summary>
            private static bool EndsWithDuplicateSuffix(string name)
            {
                return name.Length >= 2 && name[name.Length - 1] == '1' && char.IsLetter(name[name.Length - 2]);
            }
        }
    }
}
