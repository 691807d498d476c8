/*
 * Supplies the shared base for the multi nodes: it fetches the type, data point and scheduler
 * services once, holds the update flag, a node id and a counter badge, and localizes keys from
 * embedded resources. ShortId hands out process-wide letter ids that the nodes use for node, slot
 * and badge ids. CounterBadge turns a short counter expression into a type, an operator and a
 * comparison value with Parse. Evaluate then counts the values that match; Parse must run first,
 * since it resets the count and the operator. Localize falls back from keys with a numeric suffix
 * to the base key followed by the number.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

using LogicModule.Nodes.Helpers;
using LogicModule.ObjectModel;
using LogicModule.ObjectModel.TypeSystem;
using Newtonsoft.Json.Linq;

namespace Selsatia.Logic.MultiNodes {
    public class MultiBase : LogicNodeBase {
        public static readonly int DefaultIconNumber = 108;

        internal readonly INodeContext context;
        internal readonly ITypeService typeService;
        internal readonly IDataPointService datapointService;
        internal readonly ISchedulerService schedulerService;

        internal bool update;

        /// <summary>
        /// Drawn from the shared ShortId counter when the instance is created, so each node
        /// instance gets a different id.
        /// </summary>
        protected readonly string nodeId = ShortId.NewShortId();

        internal CounterBadge badge = new CounterBadge();

        public static class ShortId {
            private static int id;

            /// <summary>
            /// Encodes a zero-based sequence number as base-26 letters, least significant first: 0
            /// gives "a", 25 gives "z", and 26 gives "ab" (26 % 26 = 0 gives 'a', then 26 / 26 = 1
            /// gives 'b').
            /// </summary>
            public static string NewShortId() {
                string shortID = string.Empty;
                // Interlocked.Increment keeps concurrent callers from receiving the same number;
                // subtracting 1 makes the first id come from 0.
                int remainId = Interlocked.Increment(ref id) - 1;

                // The do-while emits at least one letter, so 0 yields "a" rather than an empty
                // string.
                do {
                    shortID += ((char)('a' + remainId % 26)).ToString();
                    remainId /= 26;
                } while (remainId > 0);

                return shortID;
            }
        }

        public class CounterBadge {
            /// <summary>
            /// Each badge takes its id from the same ShortId sequence as nodes and slots, so it
            /// differs from all of them.
            /// </summary>
            public string Id { get; } = ShortId.NewShortId();

            public enum Type {
                None,
                Binary,
                Number,
                Text,
                Aggregate,
            }

            private enum Operator {
                Equal,
                NotEqual,
                LessThan,
                GreaterThan,
                LessOrEqual,
                GreaterOrEqual,
            }

            private Type type;
            public Type BadgeType {
                get { return type; }
                set { type = value; }
            }

            /// <summary>
            /// Comparison values used by Evaluate; Parse resets boolCompare and op, while
            /// numberCompare and textCompare are written only when an N or T expression is parsed.
            /// </summary>
            bool boolCompare = true;
            Operator op = Operator.Equal;
            decimal numberCompare = 0;
            string textCompare = string.Empty;

            int count;
            public int Count {
                get { return count; }
                set { count = value; }
            }

            /// <summary>
            /// Set by Parse from a ':filter' or ':f' suffix; this class only stores it.
            /// </summary>
            public bool Filter { get; set; }

            /// <summary>
            /// Grammar: an optional case-insensitive ':filter' or ':f' suffix, then a type letter:
            /// A for aggregate, B with an optional 0 or 1, N with a required operator and number,
            /// or T with an optional operator and text. Examples: "B0" matches false, "N&gt;=5"
            /// matches values of at least 5, and "T!=off" matches any text except "off". An empty
            /// or whitespace expression returns true with type None.
            /// </summary>
            public bool Parse(string expression) {
                // State is reset first so nothing from a previous expression survives, including
                // the running count.
                type = Type.None;
                op = Operator.Equal;
                boolCompare = true;
                count = 0;
                Filter = false;

                expression = expression.Trim();
                if (expression.Length > 0) {
                    if (expression.Contains(":")) {
                        // Everything after the first ':' is the suffix; an unrecognized suffix is
                        // ignored and the part before ':' is still parsed, while ':f' alone leaves
                        // nothing before it and fails.
                        string filter = expression.Substring(expression.IndexOf(":") + 1);
                        if (!string.IsNullOrEmpty(filter)) {
                            if (filter.ToLowerInvariant() == "filter" || filter.ToLowerInvariant() == "f") {
                                Filter = true;
                            }
                        }
                        expression = expression.Substring(0, expression.IndexOf(":"));
                        if (expression.Length == 0) {
                            return false;
                        }
                    }

                    // The type letter is case-insensitive, and any characters after A are ignored.
                    if (char.ToUpperInvariant(expression[0]) == 'A') {
                        type = Type.Aggregate;
                    } else if (char.ToUpperInvariant(expression[0]) == 'B') {
                        type = Type.Binary;
                        // B alone means true; only the second character is checked, so "B1x" is
                        // accepted as true while "B2" fails.
                        if (expression.Length > 1) {
                            if (expression[1] == '0') {
                                boolCompare = false;
                            } else if (expression[1] == '1') {
                                boolCompare = true;
                            } else {
                                return false;
                            }
                        }
                    } else if (char.ToUpperInvariant(expression[0]) == 'N') {
                        type = Type.Number;
                        // An operator is mandatory: "N5" fails because '5' is not an operator,
                        // while "N=5" parses.
                        if (!TryParseNumericOperator(expression, 1, out Operator numericOperator, out int numericLength)) {
                            return false;
                        }

                        op = numericOperator;
                        int index = 1 + numericLength;
                        if (expression.Length > index) {
                            // The value after the operator goes through the separator-agnostic
                            // parser, so "N<2,5" and "N<2.5" both compare against 2.5.
                            if (!TryParseDecimalLocaleAgnostic(expression.Substring(index), out numberCompare)) {
                                return false;
                            }
                        } else {
                            return false;
                        }
                    } else if (char.ToUpperInvariant(expression[0]) == 'T') {
                        type = Type.Text;
                        // Without a recognized operator the whole rest is the text and op stays
                        // Equal from the reset: "Ton" equals "on", and "T" alone equals the empty
                        // string.
                        if (TryParseTextOperator(expression, 1, out Operator textOperator, out int textLength)) {
                            op = textOperator;
                            textCompare = expression.Substring(1 + textLength);
                        } else {
                            textCompare = expression.Substring(1);
                        }
                    } else {
                        // Unknown type letters fail; type may already be set when a later check
                        // fails, for example "Bx" leaves type Binary and returns false.
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Returns true and increments Count only when the value's runtime type fits the parsed
            /// type and the comparison holds. None and Aggregate badges, and values of other types,
            /// never match. Count therefore accumulates matches until the next Parse.
            /// </summary>
            public bool Evaluate(object value) {
                try {
                    if (type == Type.Binary) {
                        if (value is bool) {
                            bool boolValue = (bool)value;
                            if (boolValue == boolCompare) {
                                count++;
                                return true;
                            }
                        }
                    } else if (type == Type.Number) {
                        decimal? decValue = null;

                        // Only these boxed numeric types are converted; any other type, such as a
                        // numeric string, leaves decValue null and never matches.
                        if (value is decimal) {
                            decimal decNumber = (decimal)value;
                            decValue = decNumber;
                        } else if (value is int) {
                            int intNumber = (int)value;
                            decValue = intNumber;
                        } else if (value is long) {
                            long longNumber = (long)value;
                            decValue = longNumber;
                        } else if (value is float) {
                            float floatNumber = (float)value;
                            // Casting a float or double to decimal throws OverflowException for
                            // NaN, infinity or values outside decimal's range; the catch below
                            // then returns false without counting.
                            decValue = (decimal)floatNumber;
                        } else if (value is double) {
                            double doubleNumber = (double)value;
                            decValue = (decimal)doubleNumber;
                        } else if (value is byte) {
                            byte byteNumber = (byte)value;
                            decValue = byteNumber;
                        } else if (value is short) {
                            short shortNumber = (short)value;
                            decValue = shortNumber;
                        } else if (value is uint) {
                            uint uintNumber = (uint)value;
                            decValue = uintNumber;
                        } else if (value is ulong) {
                            ulong ulongNumber = (ulong)value;
                            decValue = ulongNumber;
                        } else if (value is ushort) {
                            ushort ushortNumber = (ushort)value;
                            decValue = ushortNumber;
                        }

                        if (decValue != null) {
                            // Only the branch for the single stored operator can apply; with
                            // GreaterOrEqual and numberCompare 5, the values 5 and 7 are counted
                            // but 4.9 is not.
                            if (op == Operator.Equal && decValue == numberCompare) {
                                count++;
                                return true;
                            } else if (op == Operator.NotEqual && decValue != numberCompare) {
                                count++;
                                return true;
                            } else if (op == Operator.LessThan && decValue < numberCompare) {
                                count++;
                                return true;
                            } else if (op == Operator.LessOrEqual && decValue <= numberCompare) {
                                count++;
                                return true;
                            } else if (op == Operator.GreaterThan && decValue > numberCompare) {
                                count++;
                                return true;
                            } else if (op == Operator.GreaterOrEqual && decValue >= numberCompare) {
                                count++;
                                return true;
                            }
                        }
                    } else if (type == Type.Text) {
                        if (value is string text) {
                            // Text comparison is ordinal and case-sensitive, and only Equal and
                            // NotEqual exist for text.
                            if (op == Operator.Equal && text == textCompare) {
                                count++;
                                return true;
                            } else if (op == Operator.NotEqual && text != textCompare) {
                                count++;
                                return true;
                            }
                        }
                    }
                } catch (Exception) {
                }
                return false;
            }

            /// <summary>
            /// Treats the last '.' or ',' as the decimal mark and drops every other separator, so
            /// "1.234,5" and "1,234.5" both give 1234.5, while "1,234" gives 1.234. Only a leading
            /// sign and a decimal point are allowed, so exponents and inner spaces fail.
            /// </summary>
            private static bool TryParseDecimalLocaleAgnostic(string text, out decimal value) {
                value = 0m;
                if (string.IsNullOrEmpty(text)) {
                    return false;
                }

                // Normalize decimal/thousands separators to invariant '.' for parsing.
                string trimmed = text.Trim();
                if (trimmed.Length == 0) {
                    return false;
                }

                int lastDot = trimmed.LastIndexOf('.');
                int lastComma = trimmed.LastIndexOf(',');
                // decimalPos is -1 when neither separator occurs, and then no character is turned
                // into '.'.
                int decimalPos = Math.Max(lastDot, lastComma);

                // Build normalized number string: keep only the last separator as decimal mark,
                // remove thousands separators and convert decimal separator to '.'
                char[] normalized = new char[trimmed.Length];
                int normPos = 0;
                for (int i = 0; i < trimmed.Length; i++) {
                    char ch = trimmed[i];
                    if (i == decimalPos) {
                        normalized[normPos++] = '.';
                    } else if (ch != '.' && ch != ',') {
                        normalized[normPos++] = ch;
                    }
                }

                // The invariant culture makes '.' the decimal mark regardless of the machine's
                // locale.
                return decimal.TryParse(
                    new string(normalized, 0, normPos),
                    NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign,
                    CultureInfo.InvariantCulture,
                    out value);
            }

            /// <summary>
            /// length tells Parse how many characters the operator used, so the number is read from
            /// right after it.
            /// </summary>
            private static bool TryParseNumericOperator(string expression, int start, out Operator op, out int length) {
                op = Operator.Equal;
                length = 0;
                if (expression == null || start >= expression.Length) {
                    return false;
                }

                // two-character operators first
                if (start + 1 < expression.Length) {
                    // Two-character forms are tried first so that "<=" is not read as "<" followed
                    // by "=5". Both orders are accepted, so "=<" and "<=" both mean LessOrEqual,
                    // and "<>" and "><" both mean NotEqual.
                    char c0 = expression[start];
                    char c1 = expression[start + 1];

                    if ((c0 == '<' && c1 == '=') || (c0 == '=' && c1 == '<')) {
                        op = Operator.LessOrEqual;
                        length = 2;
                        return true;
                    }

                    if ((c0 == '>' && c1 == '=') || (c0 == '=' && c1 == '>')) {
                        op = Operator.GreaterOrEqual;
                        length = 2;
                        return true;
                    }

                    if ((c0 == '<' && c1 == '>') || (c0 == '>' && c1 == '<')) {
                        op = Operator.NotEqual;
                        length = 2;
                        return true;
                    }

                    if (c0 == '!' && c1 == '=') {
                        op = Operator.NotEqual;
                        length = 2;
                        return true;
                    }

                    if (c0 == '=' && c1 == '=') {
                        op = Operator.Equal;
                        length = 2;
                        return true;
                    }
                }

                // single-character operators
                switch (expression[start]) {
                    // A single '!' means NotEqual, so "N!5" parses like "N!=5".
                    case '=':
                        op = Operator.Equal;
                        length = 1;
                        return true;
                    case '!':
                        op = Operator.NotEqual;
                        length = 1;
                        return true;
                    case '<':
                        op = Operator.LessThan;
                        length = 1;
                        return true;
                    case '>':
                        op = Operator.GreaterThan;
                        length = 1;
                        return true;
                }

                // Any other character, such as a digit or '-', means no operator, which makes the
                // N expression fail.
                return false;
            }

            /// <summary>
            /// Works like TryParseNumericOperator but knows only Equal and NotEqual, so '&lt;' or
            /// '&gt;' alone is not an operator and "T&lt;abc" compares against "&lt;abc", while
            /// "T&lt;&gt;x" means NotEqual "x".
            /// </summary>
            private static bool TryParseTextOperator(string expression, int start, out Operator op, out int length) {
                op = Operator.Equal;
                length = 0;
                if (expression == null || start >= expression.Length) {
                    return false;
                }

                // two-character operators first
                if (start + 1 < expression.Length) {
                    char c0 = expression[start];
                    char c1 = expression[start + 1];

                    if ((c0 == '<' && c1 == '>') || (c0 == '>' && c1 == '<')) {
                        op = Operator.NotEqual;
                        length = 2;
                        return true;
                    }

                    if (c0 == '!' && c1 == '=') {
                        op = Operator.NotEqual;
                        length = 2;
                        return true;
                    }

                    if (c0 == '=' && c1 == '=') {
                        op = Operator.Equal;
                        length = 2;
                        return true;
                    }
                }

                // single-character operators
                switch (expression[start]) {
                    case '!':
                        op = Operator.NotEqual;
                        length = 1;
                        return true;
                    case '=':
                        op = Operator.Equal;
                        length = 1;
                        return true;
                }

                // Returning false lets Parse treat the whole remainder as literal text.
                return false;
            }
        }

        /// <summary>
        /// The services are fetched once here and kept in fields for the nodes built on this class.
        /// </summary>
        public MultiBase(INodeContext context) : base(context) {
            context.ThrowIfNull(nameof(context));

            this.context = context;

            typeService = context.GetService<ITypeService>();
            typeService.ThrowIfNull(nameof(typeService));

            datapointService = context.GetService<IDataPointService>();
            datapointService.ThrowIfNull(nameof(datapointService));

            schedulerService = context.GetService<ISchedulerService>();
            schedulerService.ThrowIfNull(nameof(schedulerService));
        }

        /// <summary>
        /// Looks the key up in the embedded resources for the requested culture; an unknown culture
        /// name falls back to the invariant culture instead of failing.
        /// </summary>
        public override string Localize(string language, string key) {
            language.ThrowIfNull(nameof(language));
            key.ThrowIfNull(nameof(key));

            CultureInfo languageCulture;
            try {
                // GetCultureInfo throws CultureNotFoundException for names it does not know, which
                // the catch maps to the invariant culture.
                languageCulture = CultureInfo.GetCultureInfo(language);
            } catch (CultureNotFoundException) {
                languageCulture = CultureInfo.InvariantCulture;
            }

            try {
                ResourceManager resourceManager = Selsatia.Logic.MultiNodes.Properties.Resources.ResourceManager;
                string value = resourceManager.GetString(key, languageCulture);

                // For compatibility with older versions, append count (e.g. "Gruppe 1")
                if (string.IsNullOrWhiteSpace(value)) {
                    // Takes the first run of letters followed by digits, for example splitting
                    // "Group3" into "Group" and "3", and retries the lookup with the letters
                    // alone.
                    Regex regex = new Regex(@"([a-zA-Z]+)(\d+)");
                    Match match = regex.Match(key);
                    if (match.Success && match.Groups.Count == 3) {
                        string baseKey = match.Groups[1].Value;
                        string translation = resourceManager.GetString(baseKey, languageCulture);
                        if (!string.IsNullOrWhiteSpace(translation)) {
                            // Subtracting and re-adding 1 yields the parsed number itself, so
                            // "Category10" becomes the Category translation followed by " 10", and
                            // leading zeros are dropped ("Group03" gives 3).
                            int index = Int32.Parse(match.Groups[2].Value) - 1;
                            value = string.Format("{0} {1}", translation, index + 1);
                        }
                    }
                }
                // Null when neither the key nor its letter prefix has a resource, since
                // ResourceManager.GetString returns null for missing names.
                return value;
            } catch (Exception e) {
                Console.WriteLine("Exception in Localize() '" + e.Message + "'.");
                Console.WriteLine(e.ToString());
                // Any failure, including a digit run too long for Int32.Parse, is logged and
                // yields null.
                return null;
            }
        }
    }
}
