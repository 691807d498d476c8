/*
 * Turns a JSON status configuration, supplied by a subclass through GetConfig, into a
 * visualization object of HTML fragments and writes it to the datapoint bound to VisuDataPoint.
 * Execute limits itself to one run per 10 seconds and defers extra calls through the scheduler;
 * each run calls GetConfig, then GetUi. GetUi builds the detail HTML from a "categories", "groups"
 * or "group" root, plus preview and badge fragments, and in update mode adds a data array of
 * per-id patches from GetUiData. The patches find their targets through data-id values that
 * GetGroupUi and GetPreviewUi put on the HTML elements. The fields executeScheduled, lastUpdate
 * and needsFullRender carry state between runs. The public Format and FormatValue helpers turn
 * typed values into display text, an icon number and a color, guided by a unit specification
 * string.
 */
namespace Selsatia.Logic.MultiNodes
{
    using global::Selsatia.Logic.MultiNodes;
    using LogicModule.Nodes.Helpers;
    using LogicModule.ObjectModel;
    using LogicModule.ObjectModel.TypeSystem;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;

    /// <summary>
    /// User interface node enabling the display of independent multi status in a visualization application.
    /// </summary>
    public abstract class OutputBase : MultiBase
    {
        /// <summary>
        /// Supplies the configuration JSON on every run of Execute; GetUi and GetUiData parse it as
        /// a JSON object, and a null or whitespace result makes Execute publish the empty visu
        /// object instead.
        /// </summary>
        public abstract string GetConfig();

        /// <summary>
        /// The multi status configuration.
        /// </summary>
        [Output(DisplayOrder = 100, IsDefaultShown = false, IsRequired = false)]
        public StringValueObject Output { get; set; }

        /// <summary>
        /// Datapoint receiving the visualization object of the widget.
        /// </summary>
        [Parameter(DisplayOrder = 101, InitOrder = 101, IsDefaultShown = false, IsRequired = false)]
        public DataPointValueObject VisuDataPoint { get; set; }

        /// <summary>
        /// Preview information to display in small and wide widgets: C[category nb]:G[group nb]:V[value nb]
        /// </summary>
        [Parameter(DisplayOrder = 102, InitOrder = 102, IsDefaultShown = false, IsRequired = false)]
        public StringValueObject Preview { get; set; }

        /// <summary>
        /// Counter definition; when set, the counter badge is displayed.
        /// </summary>
        [Parameter(DisplayOrder = 103, InitOrder = 103, IsDefaultShown = false, IsRequired = false)]
        public StringValueObject Counter { get; set; }

        /// <summary>
        /// Counter label
        /// </summary>
        [Parameter(DisplayOrder = 104, InitOrder = 104, IsDefaultShown = false, IsRequired = false)]
        public StringValueObject CounterLabel { get; set; }

        /// <summary>
        /// If counter is defined, return if the counter is not zero (i.e. needs attention!) for the multistatus.
        /// </summary>
        [Output(DisplayOrder = 110, IsDefaultShown = false, IsRequired = false)]
        public BoolValueObject Badge { get; set; }

        /// <summary>
        /// If counter is defined, impacted item count for the multistatus.
        /// </summary>
        [Output(DisplayOrder = 111, IsDefaultShown = false, IsRequired = false)]
        public IntValueObject BadgeCounter { get; set; }

        /// <summary>
        /// The JSON ui/data object.
        /// </summary>
        public IValueObject VisuDataPointValue { get; set; }

        /// <summary>
        /// Visu object holding only an empty detail div; Execute publishes it when GetConfig
        /// returns nothing usable or GetUi produces no UI.
        /// </summary>
        private static readonly string EmptyVisuObject = "{  \"visu\": { \"detail\": \"<div></div>\" } }";

        /// <summary>
        /// Visu object published when Execute catches an exception; its text is the same as
        /// EmptyVisuObject.
        /// </summary>
        private static readonly string ErrorVisuObject = "{  \"visu\": { \"detail\": \"<div></div>\" } }";

        /// <summary>
        /// Attribute that ties rendered elements to patch entries: for a value id X, the row
        /// carries X-s, the icon X-c, the value text X and preview spans X-pv, and GetUiData emits
        /// entries under those same ids.
        /// </summary>
        private const string DataId = "data-id";
        /// <summary>
        /// Caps the spans in the small tile preview; preview entries past this count are still
        /// resolved but not rendered there.
        /// </summary>
        private const int MaxTileRows = 3;
        /// <summary>
        /// Caps the spans in the list preview, so with seven preview entries the tile shows three,
        /// the list five and the last two show nowhere.
        /// </summary>
        private const int MaxListRows = 5;

        /// <summary>
        /// Creates every port and parameter value object, then subscribes to VisuDataPoint so that
        /// binding a datapoint replaces the placeholder VisuDataPointValue.
        /// </summary>
        protected OutputBase(INodeContext context)
              : base(context)
        {
            this.Output = this.typeService.CreateString("STRING", "Output");
            this.VisuDataPoint = (DataPointValueObject)this.typeService.CreateValueObject("DATAPOINT", "VisuDataPoint");
            this.VisuDataPoint.AcceptedAccessTypes = DataPointAccess.PartialWrite;
            // Placeholder string object; VisuDataPointValueSet swaps it for one created from the
            // bound datapoint, and Execute writes its result into whichever object is current.
            this.VisuDataPointValue = typeService.CreateString("STRING", "VisuDataPointValue");
            this.VisuDataPoint.ValueSet += this.VisuDataPointValueSet;
            this.Preview = this.typeService.CreateString("STRING", "Preview", string.Empty);
            this.Counter = this.typeService.CreateString("STRING", "Counter", string.Empty);
            this.CounterLabel = this.typeService.CreateString("STRING", "CounterLabel", string.Empty);
            this.Badge = this.typeService.CreateBool("BOOL", "Badge", false);
            this.BadgeCounter = this.typeService.CreateInt("INTEGER", "BadgeCounter", 0);
        }

        /// <summary>
        /// True while a deferred run is pending; Execute then returns at once, so a burst of calls
        /// inside the interval collapses into the single scheduled run.
        /// </summary>
        private bool executeScheduled = false;
        /// <summary>
        /// Set on every failure path in Execute; GetUi reads it once to force a full render instead
        /// of a data-only update, then clears it.
        /// </summary>
        private bool needsFullRender = false;

        /// <summary>
        /// Scheduler callback; the flag must be cleared first, otherwise Execute would return at
        /// its first check and the deferred run would be lost.
        /// </summary>
        protected void ExecuteDelayed()
        {
            this.executeScheduled = false;
            this.Execute();
        }

        /// <summary>
        /// Starting at MinValue makes the first Execute run immediately, because the elapsed time
        /// is far larger than the interval.
        /// </summary>
        private DateTime lastUpdate = DateTime.MinValue;

        private readonly TimeSpan updateInterval = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Called by the framework when it is time for the logic to execute.
        /// </summary>
        public override void Execute()
        {
            // A run is already queued, so this call adds nothing; the queued run will read the
            // current inputs when it fires.
            if (this.executeScheduled)
            {
                return;
            }

            // Example: last run at 12:00:00 and a call at 12:00:04 gives 4 s < 10 s, so a run is
            // scheduled for 12:00:10 and this call returns; calls before then return at the check
            // above.
            var time = DateTime.UtcNow;
            if (!this.executeScheduled && time - this.lastUpdate < this.updateInterval)
            {
                this.executeScheduled = true;
                this.schedulerService.InvokeAt(this.lastUpdate + this.updateInterval, this.ExecuteDelayed);
                return;
            }

            // The timestamp is taken before the work, so a run that throws still opens a new 10
            // second window.
            this.lastUpdate = time;

            try
            {
                base.Execute();

                // Output always shows the newest configuration text, even when building the UI
                // from it fails afterwards.
                this.Output.Value = this.GetConfig();
                if (!string.IsNullOrWhiteSpace(this.Output.Value))
                {
                    // GetUi returns null when the configuration has none of the known root keys;
                    // the HasValue check below turns a missing UI into the empty object and forces
                    // a full render next time.
                    this.VisuDataPointValue.Value = this.GetUi(this.Output.Value, out int badgeCounter);
                    if (!this.VisuDataPointValue.HasValue)
                    {
                        this.VisuDataPointValue.Value = EmptyVisuObject;
                        this.update = false;
                        this.needsFullRender = true;
                        Console.WriteLine("Failed to get UI from configuration.");
                    }

                    // GetUi leaves badgeCounter at -1 when the configuration has no badge, which
                    // keeps both badge outputs unchanged; a count of 0 sets Badge false, and a
                    // count of 3 sets Badge true and BadgeCounter 3.
                    if (badgeCounter >= 0)
                    {
                        this.Badge.Value = badgeCounter != 0;
                        this.BadgeCounter.Value = badgeCounter;
                    }
                }
                else
                {
                    this.VisuDataPointValue.Value = EmptyVisuObject;
                    this.update = false;
                    this.needsFullRender = true;
                    Console.WriteLine("Failed to get configuration.");
                }
            }
            catch (Exception ex)
            {
                // Reached for malformed JSON, a values token that is not an array, a group without
                // values, or a badge count that cannot be cast to int; the badge outputs keep
                // their old values in that case.
                this.VisuDataPointValue.Value = ErrorVisuObject;
                this.update = false;
                this.needsFullRender = true;
                Console.WriteLine("Exception in Execute() '" + ex.Message + "'.");
                Console.WriteLine(ex);
            }
            finally
            {
                // Runs on every path, so the UI, empty or error object is published, but only
                // while a datapoint is bound.
                if (this.VisuDataPointValue.HasValue && this.VisuDataPoint.HasValue)
                {
                    this.datapointService.SetValue(this.VisuDataPoint.Value.Address, this.VisuDataPointValue);
                }
            }
        }

        /// <summary>
        /// Chooses a concrete port type (inferred from the runtime type when it is "ANY"), coerces
        /// the value to that type from its native form or by parsing a string, and formats it with
        /// FormatValue. realValue returns the coerced value, or null when nothing could be coerced;
        /// in that case the raw value is formatted instead.
        /// </summary>
        public string Format(object value, string portType, string unit, string defaultUnit, out int icon, out string color, out object realValue)
        {
            icon = 0;
            color = string.Empty;
            realValue = null;
            string result = null;
            if (value != null)
            {
                // An empty unit falls back to defaultUnit, and both empty give an empty string, so
                // FormatValue never receives null from here.
                unit = string.IsNullOrEmpty(unit) ? (string.IsNullOrEmpty(defaultUnit) ? string.Empty : defaultUnit) : unit;
                // Carries the culture suffix over from defaultUnit when unit has none: unit
                // "kWh:F2" with defaultUnit "W|de-DE" becomes "kWh:F2|de-DE"; only the text after
                // the first '|' of defaultUnit is taken.
                unit += !string.IsNullOrEmpty(unit) && !unit.Contains("|") && !string.IsNullOrEmpty(defaultUnit) && defaultUnit.Contains("|") ? "|" + defaultUnit.Split('|')[1] : string.Empty;

                // Maps the runtime type to a port type name; float, double and decimal all map to
                // NUMBER, and unknown types are treated as STRING.
                if (portType == "ANY")
                {
                    if (value is string)
                    {
                        portType = "STRING";
                    }
                    else if (value is bool)
                    {
                        portType = "BOOL";
                    }
                    else if (value is byte)
                    {
                        portType = "BYTE";
                    }
                    else if (value is ushort)
                    {
                        portType = "WORD";
                    }
                    else if (value is uint)
                    {
                        portType = "DWORD";
                    }
                    else if (value is int)
                    {
                        portType = "INTEGER";
                    }
                    else if (value is long)
                    {
                        portType = "INT64";
                    }
                    else if (value is ulong)
                    {
                        portType = "QWORD";
                    }
                    else if (value is float || value is double || value is decimal)
                    {
                        portType = "NUMBER";
                    }
                    else if (value is TimeSpan)
                    {
                        portType = "TIMESPAN";
                    }
                    else if (value is DateTime)
                    {
                        // Midnight values are DATE; otherwise a date part of 0001-01-01 means
                        // TIME; everything else is DATETIME. Midnight on 0001-01-01 is therefore
                        // DATE, because that check comes first.
                        portType = ((DateTime)value).TimeOfDay == TimeSpan.Zero ? "DATE" : (((DateTime)value).Date == DateTime.MinValue.Date ? "TIME" : "DATETIME");
                    }
                    else
                    {
                        portType = "STRING";
                    }
                }

                switch (portType)
                {
                    case "BINARY":
                    case "BOOL":
                    case "SWITCH":
                    case "UPDOWN":
                        // Strings are read first as "true" or "false" and then as integers, where
                        // nonzero means true: "2" gives true, "0" false, and "abc" leaves the
                        // value null.
                        bool? boolValue = null;
                        if (value is bool)
                        {
                            boolValue = (bool)value;
                        }
                        else if (value is string str)
                        {
                            if (bool.TryParse(str, out bool temp))
                            {
                                boolValue = temp;
                            }
                            else if (int.TryParse(str, out int temp2))
                            {
                                boolValue = temp2 != 0;
                            }
                        }
                        // A null boolValue does not reach FormatValue's label branch, because null
                        // does not match the bool pattern there.
                        result = FormatValue(boolValue, unit, out icon, out color);
                        realValue = boolValue;
                        break;

                    case "NUMBER":
                    case "FLOAT":
                    case "TEMPERATURE":
                    case "PERCENT":
                    case "DEGREE":
                        // Only double, float, decimal or a string parsed with invariant culture
                        // fill this; '.' is the decimal separator whatever the system culture.
                        double? doubleValue = null;
                        if (value is double)
                        {
                            doubleValue = (double)value;
                        }
                        else if (value is float)
                        {
                            doubleValue = (float)value;
                        }
                        else if (value is decimal)
                        {
                            doubleValue = (double)(decimal)value;
                        }
                        else if (value is string str && double.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out double temp))
                        {
                            doubleValue = temp;
                        }
                        result = FormatValue(doubleValue, unit, out icon, out color);
                        realValue = doubleValue;
                        break;

                    // Each integer type below takes its own CLR type or an invariant-culture
                    // string within that type's range; a string out of range, such as "300" for
                    // BYTE, leaves the value null.
                    case "INTEGER":
                        int? intValue = null;
                        if (value is int)
                        {
                            intValue = (int)value;
                        }
                        else if (value is string str && int.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out int temp))
                        {
                            intValue = temp;
                        }
                        result = FormatValue(intValue, unit, out icon, out color);
                        realValue = intValue;
                        break;

                    case "BYTE":
                        byte? byteValue = null;
                        if (value is byte)
                        {
                            byteValue = (byte)value;
                        }
                        else if (value is string str && byte.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out byte temp))
                        {
                            byteValue = temp;
                        }
                        result = FormatValue(byteValue, unit, out icon, out color);
                        realValue = byteValue;
                        break;

                    case "WORD":
                        ushort? ushortValue = null;
                        if (value is ushort)
                        {
                            ushortValue = (ushort)value;
                        }
                        else if (value is string str && ushort.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out ushort temp))
                        {
                            ushortValue = temp;
                        }
                        result = FormatValue(ushortValue, unit, out icon, out color);
                        realValue = ushortValue;
                        break;

                    case "DWORD":
                        uint? uintValue = null;
                        if (value is uint)
                        {
                            uintValue = (uint)value;
                        }
                        else if (value is string str && uint.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out uint temp))
                        {
                            uintValue = temp;
                        }
                        result = FormatValue(uintValue, unit, out icon, out color);
                        realValue = uintValue;
                        break;

                    case "INT64":
                        long? longValue = null;
                        if (value is long)
                        {
                            longValue = (long)value;
                        }
                        else if (value is string str && long.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out long temp))
                        {
                            longValue = temp;
                        }
                        result = FormatValue(longValue, unit, out icon, out color);
                        realValue = longValue;
                        break;

                    case "QWORD":
                        ulong? ulongValue = null;
                        if (value is ulong)
                        {
                            ulongValue = (ulong)value;
                        }
                        else if (value is string str && ulong.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out ulong temp))
                        {
                            ulongValue = temp;
                        }
                        result = FormatValue(ulongValue, unit, out icon, out color);
                        realValue = ulongValue;
                        break;

                    // A string of whole seconds is tried first, so "90" becomes 00:01:30;
                    // otherwise TimeSpan syntax such as "01:30:00" is parsed. If both fail, result
                    // stays null and the raw string is formatted below.
                    case "TIMESPAN":
                        if (value is TimeSpan)
                        {
                            var timeSpanValue = (TimeSpan)value;
                            result = FormatValue(timeSpanValue, unit, out icon, out color);
                            realValue = timeSpanValue;
                        }
                        else if (value is string)
                        {
                            string str = (string)value;
                            if (int.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out int temp))
                            {
                                var timespanValue = TimeSpan.FromSeconds(temp);
                                result = FormatValue(timespanValue, unit, out icon, out color);
                                realValue = timespanValue;
                            }
                            else if (TimeSpan.TryParse(str, CultureInfo.InvariantCulture, out TimeSpan temp2))
                            {
                                result = FormatValue(temp2, unit, out icon, out color);
                                realValue = temp2;
                            }
                        }
                        break;

                    case "DATE":
                        if (value is DateTime)
                        {
                            var dateValue = (DateTime)value;
                            result = FormatValue(dateValue, unit, out icon, out color);
                            realValue = dateValue;
                        }
                        else if (value is string && DateTime.TryParse((string)value, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime temp))
                        {
                            result = FormatValue(temp, unit, out icon, out color);
                            realValue = temp;
                        }
                        break;

                    case "TIME":
                        if (value is DateTime)
                        {
                            var timeValue = (DateTime)value;
                            result = FormatValue(timeValue, unit, out icon, out color);
                            realValue = timeValue;
                        }
                        else if (value is string && DateTime.TryParse((string)value, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime temp))
                        {
                            // Keeps only the time of day on 0001-01-01, so FormatValue's default
                            // format choice treats the value as a time.
                            temp = DateTime.MinValue.Date.Add(temp.TimeOfDay);
                            result = FormatValue(temp, unit, out icon, out color);
                            realValue = temp;
                        }
                        break;

                    case "DATETIME":
                        if (value is DateTime)
                        {
                            var dateTimeValue = (DateTime)value;
                            result = FormatValue(dateTimeValue, unit, out icon, out color);
                            realValue = dateTimeValue;
                        }
                        else if (value is string && DateTime.TryParse((string)value, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime temp))
                        {
                            result = FormatValue(temp, unit, out icon, out color);
                            realValue = temp;
                        }
                        break;

                    // Any value is accepted here through ToString, so this case always produces a
                    // result.
                    case "STRING":
                        result = FormatValue(value.ToString(), unit, out icon, out color);
                        realValue = value.ToString();
                        break;

                    // result stays null, so the fallback below formats the raw value.
                    case "DATAPOINT":
                        Console.WriteLine("DataPoint type encountered which should never happen!");
                        break;
                }
            }

            // Reached for an unknown port type, DATAPOINT, or a TIMESPAN, DATE, TIME or DATETIME
            // value that could not be converted; realValue stays null.
            if (result == null)
            {
                result = FormatValue(value, unit, out icon, out color);
            }

            return result;
        }

        /// <summary>
        /// Formats in three ways: a bool with a "false;true" label spec, a string with text-case
        /// and trim flags, and any other value through IFormattable with a .NET format string and
        /// culture. In all three, a color letter R, G or B (any case) becomes red, green or blue,
        /// and any other letter gives an empty color.
        /// </summary>
        public string FormatValue(object obj, string unit, out int icon, out string color)
        {
            icon = 0;
            color = string.Empty;

            if (obj is bool boolValue)
            {
                // unit must be non-null here because Contains is called on it; Format ensures
                // that, but direct callers must too.
                if (unit.Contains(";"))
                {
                    // Example: "Off:12.r;On:7.green" gives true → label "On", icon 7, color green,
                    // and false → label "Off", icon 12, color red. Only the first letter after '.'
                    // counts, and a trailing "|culture" or further ";..." parts are ignored.
                    var regex = new Regex(@"^(?<falseLabel>[^:;|]*)(?::(?<falseIcon>[^.;]*)(?:\.(?<falseColor>.)[^;]*)?)?;(?<trueLabel>[^:;|]*)(?::(?<trueIcon>[^.;]*)(?:\.(?<trueColor>.)[^;]*)?)?(?:\|[^;]*)?(?:;.*)?$");
                    var match = regex.Match(unit);
                    var label = string.Empty;
                    var colorName = string.Empty;
                    if (boolValue)
                    {
                        label = match.Groups["trueLabel"].Value;
                        if (int.TryParse(match.Groups["trueIcon"].Value, out int iconValue))
                        {
                            icon = iconValue;
                        }

                        colorName = match.Groups["trueColor"].Value.ToUpperInvariant();
                    }
                    else
                    {
                        label = match.Groups["falseLabel"].Value;
                        if (int.TryParse(match.Groups["falseIcon"].Value, out int iconValue))
                        {
                            icon = iconValue;
                        }

                        colorName = match.Groups["falseColor"].Value.ToUpperInvariant();
                    }

                    color = colorName == "R" ? "red" : (colorName == "G" ? "green" : (colorName == "B" ? "blue" : string.Empty));
                    return label;
                }

                // Without a label spec a bool shows as "1" or "0", with no unit or color.
                return boolValue ? "1" : "0";
            }
            else if (obj is string stringValue)
            {
                // An empty unit returns the string unchanged, with no color.
                if (string.IsNullOrEmpty(unit))
                {
                    return stringValue;
                }

                // Spec layout "unit:format.color|culture". Example: value " on " with "kW:UT.b" →
                // U upper-cases to " ON ", T trims to "ON", color blue, result "ON kW". U wins
                // over L when both appear; the culture is ignored for strings.
                var regex = new Regex(@"^(?<unit>[^:.|]*)?(?::(?<format>[^.|]*))?(?:\.(?<color>.))?(?:\|(?<culture>.*))?.*$");
                var match = regex.Match(unit);

                var format = match.Groups["format"].Value.ToUpperInvariant();
                var colorName = match.Groups["color"].Value.ToUpperInvariant();

                var text = stringValue;
                if (format.Contains("U"))
                {
                    text = text.ToUpperInvariant();
                }
                else if (format.Contains("L"))
                {
                    text = text.ToLowerInvariant();
                }

                if (format.Contains("T"))
                {
                    text = text.Trim();
                }

                color = colorName == "R" ? "red" : (colorName == "G" ? "green" : (colorName == "B" ? "blue" : string.Empty));
                // A space is inserted only when the unit part is non-empty.
                return text + (string.IsNullOrEmpty(match.Groups["unit"].Value) ? string.Empty : " ") + match.Groups["unit"].Value;
            }

            // All remaining types, including null, use the same spec layout, and here the format
            // part is a .NET format string.
            string format2 = string.Empty;
            string u = string.Empty;
            CultureInfo culture = CultureInfo.InvariantCulture;
            if (!string.IsNullOrEmpty(unit))
            {
                // Example: "°:F1.R|de-DE" with 21.456 → unit "°", format "F1", color red and
                // German culture, giving "21,5°".
                var regex = new Regex(@"^(?<unit>[^:.|]*)?(?::(?<format>[^.|]*))?(?:\.(?<color>.))?(?:\|(?<culture>.*))?.*$");
                var match = regex.Match(unit);
                u = match.Groups["unit"].Value;
                format2 = match.Groups["format"].Value;
                var colorValue = match.Groups["color"].Value.ToUpperInvariant();
                var cultureValue = match.Groups["culture"].Value;
                color = colorValue == "R" ? "red" : (colorValue == "G" ? "green" : (colorValue == "B" ? "blue" : string.Empty));
                if (!string.IsNullOrEmpty(cultureValue))
                {
                    try
                    {
                        // Unknown culture names throw CultureNotFoundException; the value is then
                        // formatted in invariant culture and the problem is logged.
                        culture = CultureInfo.GetCultureInfo(cultureValue);
                    }
                    catch (CultureNotFoundException)
                    {
                        Console.WriteLine("Invalid culture '" + cultureValue + "' in unit definition '" + unit + "'. Using invariant culture instead.");
                        culture = CultureInfo.InvariantCulture;
                    }
                }
            }

            if (obj is DateTime dateTimeValue)
            {
                // Without an explicit format, dates use the same midnight and 0001-01-01 rules as
                // Format's type inference: 2024-05-01 00:00 gives "yyyy-MM-dd".
                if (string.IsNullOrEmpty(format2))
                {
                    if (dateTimeValue.TimeOfDay == TimeSpan.Zero)
                    {
                        format2 = "yyyy-MM-dd";
                    }
                    else if (dateTimeValue.Date == DateTime.MinValue.Date)
                    {
                        format2 = "HH:mm:ss";
                    }
                    else
                    {
                        format2 = "yyyy-MM-dd HH:mm:ss";
                    }
                }
            }

            string value = string.Empty;
            try
            {
                // Numbers, DateTime and TimeSpan take the format and culture here; other objects
                // fall back to ToString, and null becomes an empty string.
                if (obj is IFormattable formattableObj)
                {
                    value = formattableObj.ToString(format2, culture);
                }
                else
                {
                    value = obj?.ToString() ?? string.Empty;
                }
            }
            catch (Exception)
            {
                // An invalid format specifier for the value's type throws during ToString; the
                // value is then shown with plain ToString and the format is ignored.
                Console.WriteLine(string.Format("Invalid format '{0}' for value '{1}'.", format2, obj));
                value = obj?.ToString() ?? string.Empty;
            }

            // No space is placed before "°", so 21 with "°" gives "21°" and 5 with "kWh" gives "5
            // kWh".
            return value + (string.IsNullOrEmpty(u) ? string.Empty : (u == "°" ? string.Empty : " ")) + u;
        }

        private void VisuDataPointValueSet(object sender, ValueChangedEventArgs ea)
        {
            // Creates the value object through DatapointHelpers from the newly bound datapoint; it
            // replaces the constructor's placeholder, and Execute writes every later result into
            // it.
            this.VisuDataPointValue = DatapointHelpers.CreateValueObjectFromDatapoint(this.context, this.VisuDataPoint, "VisuDataPointValue");
        }

        /// <summary>
        /// Builds the patch list used in update mode. It walks every "values" array anywhere in the
        /// configuration (JSONPath recursive descent) and, for each entry, emits objects of the
        /// form {id, values:[{type, value}]} keyed by the same ids that GetGroupUi and GetPreviewUi
        /// rendered. badgeCounter stays -1 unless a top-level badge exists.
        /// </summary>
        private JArray GetUiData(string configuration, out int badgeCounter)
        {
            badgeCounter = -1;

            var data = new JArray();

            var configObject = JObject.Parse(configuration);
            // Each token found must be an array, since the loop variable is cast to JArray; any
            // other "values" token throws, and Execute catches it.
            foreach (JArray valuesArray in configObject.SelectTokens("$..values"))
            {
                foreach (JToken val in valuesArray)
                {
                    var id = val["id"];
                    var icon = (int?)val["icon"];
                    var color = (string)val["color"];
                    var value = (string)val["value"];
                    var unit = (string)val["unit"];
                    bool? hide = (bool?)val["hide"];

                    var values = new JArray();
                    var configObj = new JObject
                    {
                        { "id", id },
                        { "values", values }
                    };

                    // The value text gets its unit with a space, except after "°": "21.5" with
                    // "°C" gives "21.5 °C". It is emitted twice, once under id-pv for the preview
                    // span and once within the main entry for the value div.
                    if (value != null)
                    {
                        if (unit != null)
                        {
                            value += (unit == "°" ? string.Empty : " ") + unit;
                        }

                        var valueObj = new JObject {
                            { "type", "value" },
                            { "value", value }
                        };
                        values.Add(valueObj);

                        var valueValuesObj = new JObject
                        {
                            { "id", id + "-pv" },
                            { "values", new JArray { valueObj } }
                        };
                        data.Add(valueValuesObj);
                    }

                    data.Add(configObj);

                    // The main entry always gets a "text <color>" class, matching the class
                    // GetGroupUi renders; an id-c entry carrying the icon class is added only for
                    // a positive icon.
                    var colorValues = new JArray();
                    var colorValuesObj = new JObject
                    {
                        { "id", id + "-c" },
                        { "values", colorValues }
                    };
                    var classValueObj = new JObject {
                        { "type", "class" },
                        { "value", "text " + (color ?? string.Empty) }
                    };
                    values.Add(classValueObj);
                    if (icon != null && icon > 0)
                    {
                        var iconValueObj = new JObject {
                            { "type", "class" },
                            { "value", string.Format("left-icon gc4_icons_grid_{0}", icon.Value) }
                        };
                        colorValues.Add(iconValueObj);
                        data.Add(colorValuesObj);
                    }

                    // An explicit hide produces a style entry under id-s, "display : none;" or
                    // empty, matching the row style from GetGroupUi; without hide no id-s entry is
                    // emitted.
                    if (hide != null)
                    {
                        var hideValues = new JArray();
                        var hideValuesObj = new JObject
                        {
                            { "id", id + "-s" },
                            { "values", hideValues }
                        };
                        var hideValueObj = new JObject {
                            { "type", "style" },
                            { "value", hide.Value ? "display : none;" : string.Empty }
                        };
                        hideValues.Add(hideValueObj);
                        data.Add(hideValuesObj);
                    }
                }
            }

            // The badge patch targets the badge's own id with its count as text; the cast to int
            // throws for a non-integer count, and Execute catches it.
            var badge = configObject["badge"];
            if (badge != null)
            {
                var badgeValues = new JArray();
                var badgeValuesObj = new JObject
                {
                    { "id", badge["id"] },
                    { "values", badgeValues }
                };
                var badgeValueObj = new JObject {
                    { "type", "value" },
                    { "value", badge["count"]?.ToString() }
                };
                badgeValues.Add(badgeValueObj);

                data.Add(badgeValuesObj);

                badgeCounter = (int)badge["count"];
            }

            return data;
        }

        /// <summary>
        /// Returns the visu JSON {visu:{detail, small?, list?, badge?}, update, data?} as a string,
        /// or null for blank configuration or one without a known root key. The detail HTML is
        /// rebuilt on every call; update mode only adds the data patches.
        /// </summary>
        private string GetUi(string configuration, out int badgeCounter)
        {
            badgeCounter = -1;

            if (!string.IsNullOrWhiteSpace(configuration))
            {
                var elements = new List<XElement>();

                JObject config = JObject.Parse(configuration);
                // A missing update key, or one that cannot convert to bool, means a full render.
                bool update = false;
                try
                {
                    update = config["update"] != null && config["update"].ToObject<bool>();
                }
                catch
                {
                    update = false;
                }

                // After a failure the next UI is sent as a full render even if the configuration
                // asks for an update; the flag is then cleared so later runs can send patches
                // again.
                if (this.needsFullRender)
                {
                    update = false;
                    this.needsFullRender = false;
                }

                // Root keys are tried in the order categories, groups, group, and only the first
                // one present is rendered.
                if (config["categories"] != null)
                {
                    elements = new List<XElement>(this.GetCategoriesUi(config["categories"].ToObject<JArray>()));
                }
                else if (config["groups"] != null)
                {
                    // An empty button-group-container comes first, followed by the scrollable
                    // status container, the same two top-level elements that the categories layout
                    // produces.
                    var groupContainer = new XElement("div", new XAttribute("class", "button-group-container"), string.Empty);
                    elements.Add(groupContainer);
                    var groupStatus = new XElement("div", new XAttribute("id", "multiStatus-container"), new XAttribute("class", "multiStatus-container"), string.Empty);
                    var groupScroll = new XElement("selsatia-scroll", new XAttribute("class", "selsatia-scroll"), string.Empty);
                    var groupInnerDiv = new XElement("div", string.Empty);
                    groupStatus.Add(groupScroll);
                    groupScroll.Add(groupInnerDiv);
                    elements.Add(groupStatus);
                    groupInnerDiv.Add(this.GetGroupsUi(config["groups"].ToObject<JArray>()));
                }
                else if (config["group"] != null)
                {
                    var groupContainer = new XElement("div", new XAttribute("class", "button-group-container"), string.Empty);
                    elements.Add(groupContainer);
                    var groupStatus = new XElement("div", new XAttribute("id", "multiStatus-container"), new XAttribute("class", "multiStatus-container"), string.Empty);
                    var groupScroll = new XElement("selsatia-scroll", new XAttribute("class", "selsatia-scroll"), string.Empty);
                    var groupInnerDiv = new XElement("div", string.Empty);
                    groupStatus.Add(groupScroll);
                    groupScroll.Add(groupInnerDiv);
                    elements.Add(groupStatus);
                    groupInnerDiv.Add(this.GetGroupUi(config["group"].ToObject<JObject>()));
                }
                else
                {
                    Console.WriteLine($"Invalid configuration. Failed to create user interface: {configuration}");
                    return null;
                }

                // The elements are joined without indentation to form the detail HTML string.
                var sb = new StringBuilder();
                foreach (var element in elements)
                {
                    sb.Append(element.ToString(SaveOptions.DisableFormatting));
                }

                var result = new JObject
                {
                    { "detail", sb.ToString() }
                };
                // Preview fragments are added only when the Preview parameter is set; both outputs
                // are then non-null.
                if (this.GetPreviewUi(config, out XElement tileUi, out XElement listUi))
                {
                    if (tileUi != null)
                    {
                        result.Add("small", tileUi.ToString(SaveOptions.DisableFormatting));
                    }

                    if (listUi != null)
                    {
                        result.Add("list", listUi.ToString(SaveOptions.DisableFormatting));
                    }
                }

                // The badge fragment is added only when the Counter parameter is non-blank.
                if (this.GetBadgeUi(config, out XElement badgeUi))
                {
                    result.Add("badge", badgeUi.ToString(SaveOptions.DisableFormatting));
                }

                var visuObject = new JObject
                {
                    { "visu", result },
                    { "update", update }
                };

                // In update mode the patches also yield the badge count; otherwise it is read
                // straight from badge.count, and -1 is used when there is no badge.
                if(update)
                {
                    var data = this.GetUiData(configuration, out badgeCounter);
                    visuObject.Add("data", data);
                }
                else
                {
                    badgeCounter = (int?)config["badge"]?["count"] ?? -1;
                }

                return visuObject.ToString();
            }

            Console.WriteLine("Missing or empty configuration. Cannot generate user interface.");
            return null;
        }

        /// <summary>
        /// Renders one fieldset per group: a legend with the group name, then one detail-row per
        /// value holding an icon div, a label and a right-box with the value text. categoryId is
        /// written as data-category so that the rows belong to the filter button carrying the same
        /// catN.
        /// </summary>
        private IList<XElement> GetGroupUi(JObject group, string categoryId = null)
        {
            var elements = new List<XElement>();

            string nameI18n = group["i18n"] != null ? (string)group["i18n"] : string.Empty;

            var nameElement = new XElement("legend", (string)group["name"]);
            var divGroup = new XElement("fieldset", new XAttribute("class", "group-header"), nameElement);
            if (!string.IsNullOrWhiteSpace(nameI18n))
            {
                nameElement.Add(new XAttribute("data-i18n", nameI18n));
            }

            elements.Add(divGroup);
            if (!string.IsNullOrWhiteSpace(categoryId))
            {
                divGroup.Add(new XAttribute("data-category", categoryId));
            }

            // The group must have a values array; a missing one throws during iteration, and
            // Execute catches it.
            foreach (JToken value in group["values"])
            {
                JObject vals = value.ToObject<JObject>();
                // Absent keys become defaults: hide false, and icon, color, name, i18n, id, value
                // and unit null.
                bool hide = vals["hide"] != null ? (bool)vals["hide"] : false;
                int? icon = vals["icon"] != null ? (int?)vals["icon"] : null;
                string color = vals["color"] != null ? (string)vals["color"] : null;
                string valueName = vals["name"] != null ? (string)vals["name"] : null;
                string valueNameI18n = vals["i18n"] != null ? (string)vals["i18n"] : null;
                string id = vals["id"] != null ? (string)vals["id"] : null;
                string theValue = vals["value"] != null ? (string)vals["value"] : null;
                string valueUnit = vals["unit"] != null ? (string)vals["unit"] : null;

                var rowDiv = new XElement("div", new XAttribute("class", "detail-row"), new XAttribute(DataId, id + "-s"), new XAttribute("style", hide ? "display : none;" : string.Empty));
                divGroup.Add(rowDiv);

                // The id-c div is always rendered, with or without an icon class, so GetUiData's
                // id-c patch always has a target.
                if (icon != null && icon.Value > 0)
                {
                    rowDiv.Add(new XElement("div", new XAttribute(DataId, id + "-c"), new XAttribute("class", string.Format("left-icon gc4_icons_grid_{0}", icon.Value)), string.Empty));
                }
                else
                {
                    rowDiv.Add(new XElement("div", new XAttribute(DataId, id + "-c"), new XAttribute("class", "left-icon"), string.Empty));
                }

                var theNameElement = new XElement("div", new XAttribute("class", "label"), valueName);
                rowDiv.Add(theNameElement);
                if (valueNameI18n != null)
                {
                    theNameElement.Add(new XAttribute("data-i18n", valueNameI18n));
                }

                var val = new XElement("div", new XAttribute("class", "right-box"), string.Empty);
                rowDiv.Add(val);

                // Same unit rule as GetUiData: a space only when the unit is non-blank and not
                // "°".
                var formattedValue = theValue + ((string.IsNullOrWhiteSpace(valueUnit) || valueUnit == "°") ? string.Empty : " ") + (valueUnit ?? string.Empty);

                // The value div carries data-id equal to the bare id, which is the target of the
                // main patch entry; a null color leaves the class as "text ".
                val.Add(new XElement("div", new XAttribute("class", "text " + color), new XAttribute(DataId, id), formattedValue));

                val.Add(new XElement("div", new XAttribute("class", "sub-text"), string.Empty));
            }

            return elements;
        }

        /// <summary>
        /// Each array item wraps its group under a "group" key; items whose group is missing, JSON
        /// null or empty are skipped without error.
        /// </summary>
        private IList<XElement> GetGroupsUi(JArray groups, string categoryId = null)
        {
            var elements = new List<XElement>();
            foreach (var g in groups)
            {
                var grp = g["group"];
                if (grp != null && grp.Type != JTokenType.Null && grp.HasValues)
                {
                    elements.AddRange(this.GetGroupUi(grp.ToObject<JObject>(), categoryId));
                }
            }

            return elements;
        }

        /// <summary>
        /// Makes two passes over the categories with the same 1-based index. The first pass builds
        /// filter buttons button1, button2, … with data-category cat1, cat2, …, and the first is
        /// marked active. The second renders each category's groups tagged with the matching catN.
        /// With three categories, cat1 is active and every row is tagged with one of cat1 to cat3.
        /// </summary>
        private IList<XElement> GetCategoriesUi(JArray categories)
        {
            var elements = new List<XElement>();

            var groupContainer = new XElement("div", new XAttribute("class", "button-group-container"), string.Empty);
            var groupContainer2 = new XElement("div", new XAttribute("class", "button-group"), string.Empty);
            var scrollbar = new XElement("selsatia-scroll", new XAttribute("class", "selsatia-scroll"), new XAttribute("scrollDirection", "horizontal"), string.Empty);
            var buttonGroup = new XElement("div", new XAttribute("id", "filter-buttons"), new XAttribute("class", "filter-buttons"), string.Empty);
            elements.Add(groupContainer);
            groupContainer.Add(groupContainer2);
            groupContainer2.Add(scrollbar);
            scrollbar.Add(buttonGroup);

            int index = 1;
            foreach (var cat in categories)
            {
                string name = cat["name"] != null ? (string)cat["name"] : string.Empty;
                var buttonName = name;
                string buttonNameI18n = cat["i18n"] != null ? (string)cat["i18n"] : string.Empty;
                var button = new XElement("div", new XAttribute("id", string.Format("button{0}", index)), new XAttribute("data-category", string.Format("cat{0}", index)), new XAttribute("class", "button" + (index == 1 ? " active" : string.Empty)), buttonName);
                if (!string.IsNullOrWhiteSpace(buttonNameI18n))
                {
                    button.Add(new XAttribute("data-i18n", buttonNameI18n));
                }

                buttonGroup.Add(button);
                index++;
            }

            var innerDiv1 = new XElement("div", new XAttribute("id", "multiStatus-container"), new XAttribute("class", "multiStatus-container"), string.Empty);
            var scrollbar2 = new XElement("selsatia-scroll", new XAttribute("class", "selsatia-scroll"), string.Empty);
            var innerDiv2 = new XElement("div", string.Empty);
            innerDiv1.Add(scrollbar2);
            scrollbar2.Add(innerDiv2);
            elements.Add(innerDiv1);

            index = 1;
            foreach (var cat in categories)
            {
                // A category holding a single group is tried before one holding a groups array; an
                // entry with neither still gets its button but no content, and the index advances
                // either way.
                if ((cat as JObject)?["group"] != null)
                {
                    innerDiv2.Add(this.GetGroupUi(cat["group"]?.ToObject<JObject>(), string.Format("cat{0}", index)));
                }
                else if ((cat as JObject)?["groups"] != null)
                {
                    innerDiv2.Add(this.GetGroupsUi(cat["groups"]?.ToObject<JArray>(), string.Format("cat{0}", index)));
                }

                index++;
            }

            return elements;
        }

        /// <summary>
        /// Resolves each ';'-separated Preview reference to a value object in the configuration and
        /// renders its value text into tile and list spans. Returns true whenever Preview is set,
        /// even if every reference failed; returns false when Preview is blank or the whole parse
        /// throws.
        /// </summary>
        private bool GetPreviewUi(JObject config, out XElement tileUi, out XElement listUi)
        {
            tileUi = new XElement("div", new XAttribute("class", "tile-status-text"));
            listUi = new XElement("div", new XAttribute("class", "tile-status-text"));

            try
            {
                if (this.Preview.HasValue && !string.IsNullOrWhiteSpace(this.Preview.Value))
                {
                    var preview = this.Preview.Value.Split(';');
                    int previewCount = 0;
                    foreach (var p in preview)
                    {
                        // C - category nb, G - group nb, V - value nb
                        // C1:G1:V1;C2:G2:V2;C3:G3:V3
                        JObject previewValue = null;
                        // C and G are optional and the V prefix may be left out, so "3" means
                        // value 3 of the top-level group and "C2:G1:V4" means
                        // categories[1].groups[0].group.values[3]; all numbers are 1-based.
                        var regex = new Regex(@"(?:C(?'C'\d+)?:)?(?:G(?'G'\d+)?:)?V?(?'V'\d+)");
                        var match = regex.Match(p);
                        if (match.Success)
                        {
                            try
                            {
                                var categoryPart = match.Groups["C"].Value;
                                var groupPart = match.Groups["G"].Value;
                                var valuePart = match.Groups["V"].Value;
                                if (!string.IsNullOrEmpty(valuePart))
                                {
                                    if (!string.IsNullOrEmpty(categoryPart))
                                    {
                                        if (!string.IsNullOrEmpty(groupPart))
                                        {
                                            // Which JSON path is used depends on which parts are
                                            // present: C with G, C alone, G alone, or neither. An
                                            // index of 0 or one out of range throws, and the catch
                                            // below logs it and leaves previewValue null.
                                            previewValue = config["categories"]?[int.Parse(categoryPart) - 1]?["groups"]?[int.Parse(groupPart) - 1]?["group"]?["values"]?[int.Parse(valuePart) - 1] as JObject;
                                        }
                                        else
                                        {
                                            previewValue = config["categories"]?[int.Parse(categoryPart) - 1]?["group"]?["values"]?[int.Parse(valuePart) - 1] as JObject;
                                        }
                                    }
                                    else if (!string.IsNullOrEmpty(groupPart))
                                    {
                                        previewValue = config["groups"]?[int.Parse(groupPart) - 1]?["group"]?["values"]?[int.Parse(valuePart) - 1] as JObject;
                                    }
                                    else
                                    {
                                        previewValue = config["group"]?["values"]?[int.Parse(valuePart) - 1] as JObject;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("Cannot resolve preview value: " + p + " (" + ex.Message + "): " + ex + ".");
                            }
                        }
                        else
                        {
                            Console.WriteLine("Invalid preview value: " + p);
                        }

                        // A reference that did not resolve still produces an empty span, so span
                        // positions always follow the order of the Preview entries.
                        var sb = new StringBuilder();
                        var previewValueId = string.Empty;
                        if (previewValue != null)
                        {
                            var valuePart = previewValue["value"] != null ? (string)previewValue["value"] : null;
                            var unitPart = previewValue["unit"] != null ? (string)previewValue["unit"] : null;

                            // The span's data-id is id-pv, the key GetUiData uses to patch the
                            // preview text; a value without an id gets an empty data-id.
                            previewValueId = previewValue["id"] != null ? (string)previewValue["id"] + "-pv" : string.Empty;
                            if (valuePart != null)
                            {
                                sb.Append(valuePart);
                            }

                            if (unitPart != null)
                            {
                                sb.Append(unitPart == "°" ? string.Empty : " ");
                                sb.Append(unitPart);
                            }
                        }

                        string valueString = sb.ToString();
                        // Spans after the first are preceded by a span holding one space; example:
                        // four entries give three tile spans and four list spans.
                        if (previewCount < MaxTileRows)
                        {
                            if(previewCount > 0)
                            {
                                tileUi.Add(new XElement("span", " "));
                            }

                            tileUi.Add(new XElement("span", new XAttribute(DataId, previewValueId), valueString));
                        }

                        if (previewCount < MaxListRows)
                        {
                            if(previewCount > 0)
                            {
                                listUi.Add(new XElement("span", " "));
                            }

                            listUi.Add(new XElement("span", new XAttribute(DataId, previewValueId), valueString));
                        }

                        previewCount++;
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Invalid preview configuration '" + this.Preview.Value + "' (" + ex.Message + "): " + ex + ".");
            }

            return false;
        }

        /// <summary>
        /// Builds the badge fragment when the Counter parameter is non-blank; Counter's text is
        /// only tested for presence. With a top-level badge in the configuration, it adds an
        /// optional CounterLabel span and a count span whose data-id is the badge id, the target of
        /// GetUiData's badge patch. Returns true even without a badge, leaving an empty div.
        /// </summary>
        private bool GetBadgeUi(JObject config, out XElement badgeUi)
        {
            badgeUi = new XElement("div");

            try
            {
                if (this.Counter.HasValue && !string.IsNullOrWhiteSpace(this.Counter.Value))
                {
                    var counterData = config["badge"];
                    // The pattern fails when badge is absent, so no spans are added and only the
                    // empty div is returned.
                    if (counterData is JToken counterToken)
                    {
                        if (this.CounterLabel.HasValue && !string.IsNullOrWhiteSpace(this.CounterLabel.Value))
                        {
                            badgeUi.Add(new XElement("span", this.CounterLabel.Value));
                        }

                        badgeUi.Add(new XElement("span", new XAttribute(DataId, (string)counterToken["id"] ?? string.Empty), counterToken["count"]?.ToString() ?? string.Empty));
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Invalid counter configuration '" + this.Counter.Value + "' (" + ex.Message + "): " + ex + ".");
            }

            return false;
        }
    }
}
