/*
 * Tests for the multi-value nodes, which format values, count them into badges and write a JSON
 * description plus visualisation markup. Each test builds nodes on a shared NodeContext, calls
 * Execute or Startup, and reads the JSON from the Output port or from the string the node writes
 * to a datapoint. Nested nodes are chained by copying one node's Output string into the next
 * node's input port. Timing tests wait on the context's scheduler and then run its due actions by
 * hand. The last tests call CounterBadge, Format and Localize directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using LogicModule.ObjectModel;
using LogicModule.ObjectModel.TypeSystem;
using Newtonsoft.Json.Linq;
using Selsatia.Logic.MultiNodes;
using Selsatia.Logic.NoteNodes;
using Xunit;

namespace Selsatia.Logic.Tests
{
    public class MultiNodesTests
    {
        /// <summary>
        /// xUnit creates a new class instance for every test, so each test starts with an empty
        /// datapoint store and scheduler.
        /// </summary>
        private readonly NodeContext context = new NodeContext();

        /// <summary>
        /// Builds an executed-ready MultiValues node with one value per argument; counter may be
        /// null, and the category and output tests pass null.
        /// </summary>
        private MultiValues CreateValues(string counter, params object[] values)
        {
            var node = new MultiValues(context);
            // The count is set before the loop writes Values[i] for indexes up to values.Length -
            // 1.
            node.ValueCount.Value = values.Length;
            for (var i = 0; i < values.Length; i++)
                node.Values[i].Value = values[i];
            node.Counter.Value = counter;
            return node;
        }

        /// <summary>
        /// Reads back the string a node wrote to a datapoint and parses it as JSON; the cast
        /// expects a string value at that address.
        /// </summary>
        private static JObject Visu(NodeContext context, string address) => JObject.Parse((string)context.DataPoints.GetValue(address, null));

        [Fact]
        public void MultiValuesRendersGroupVisuAndCounter()
        {
            // "N>20" counts numbers above 20, so only 21.456 counts, giving the badge count of 1
            // checked below.
            var node = CreateValues("N>20", 21.456, true, "open");
            node.GroupName.Value = "Living";
            node.Names[0].Value = "Temperature";
            // The "F1" format rounds 21.456 to "21.5" and the unit is appended, giving "21.5 °C".
            node.Units[0].Value = "°C:F1";
            // For true the test expects text "On", icon 2 and colour "green", read from the
            // "On:2.g" entry.
            node.Units[1].Value = "Off:1.r;On:2.g";
            node.Icons[2].Value = 5;
            node.VisuDataPoint.Value = new DataPoint("1/1/1", "STRING", DataPointAccess.Write);

            node.Execute();

            var values = (JArray)JObject.Parse(node.Output.Value)["group"]["values"];
            Assert.Equal("Living", (string)JObject.Parse(node.Output.Value)["group"]["name"]);
            Assert.Equal(new[] { "21.5 °C", "On", "open" }, values.Select(v => (string)v["value"]));
            // The third icon is the 5 set explicitly on Icons[2].
            Assert.Equal(new[] { 108, 2, 5 }, values.Select(v => (int)v["icon"]));
            Assert.Equal("green", (string)values[1]["color"]);
            Assert.Equal(1, (int)JObject.Parse(node.Output.Value)["badge"]["count"]);
            var visu = Visu(context, "1/1/1")["visu"];
            Assert.Contains("<legend>Living</legend>", (string)visu["detail"]);
            Assert.Contains(">1</span>", (string)visu["badge"]);
            Assert.True(node.Badge.Value);                  // the first, full render sets the badge outputs too
            Assert.Equal(1, node.BadgeCounter.Value);
        }

        [Fact]
        public void MultiValuesReportsInvalidCounterAndShowsNoBadge()
        {
            // Console output is captured because the invalid counter is reported by writing to the
            // console rather than by throwing.
            var log = new StringWriter();
            var console = Console.Out;
            Console.SetOut(log);
            try
            {
                var node = CreateValues("X5", 1.0);
                node.Execute();
                // An unparseable counter leaves the badge object out of the JSON entirely.
                Assert.Null(JObject.Parse(node.Output.Value)["badge"]);
            }
            finally
            {
                // Restored in finally so a failing assertion does not leave the process console
                // redirected.
                Console.SetOut(console);
            }
            Assert.Contains("Invalid counter definition: X5", log.ToString());
        }

        [Fact]
        public void ExecuteWithinTenSecondsRunsLaterThroughTheScheduler()
        {
            // "B1" counts true booleans, so false gives no count on the first run.
            var node = CreateValues("B1", false);
            node.Execute();
            node.Values[0].Value = true;
            // The second Execute comes right after the first, so per the test name the render is
            // deferred instead of done now.
            node.Execute();

            Assert.Contains("\"hide\": false", node.Output.Value);
            // The deferred run leaves the output showing the old value "0" until the scheduler
            // runs it.
            Assert.Equal("0", (string)JObject.Parse(node.Output.Value)["group"]["values"][0]["value"]);
            // Single asserts exactly one scheduled action; the test sleeps until its due time plus
            // a 50 ms margin before running it.
            var due = context.Scheduler.Pending.Single().DueUtc;
            Thread.Sleep(due - DateTime.UtcNow + TimeSpan.FromMilliseconds(50));
            context.Scheduler.RunDueActions(DateTime.UtcNow);

            Assert.Equal("1", (string)JObject.Parse(node.Output.Value)["group"]["values"][0]["value"]);
            Assert.True(node.Badge.Value);
            Assert.Equal(1, node.BadgeCounter.Value);
        }

        [Fact]
        public void MultiGroupsCombinesGroupsAndAggregatesBadges()
        {
            var first = CreateValues("B1", true, true);
            // "B0" counts false booleans, so this group counts 1 while the first, with two true
            // values under "B1", counts 2.
            var second = CreateValues("B0", true, false);
            first.Execute();
            second.Execute();

            var node = new MultiGroups(context);
            node.GroupCount.Value = 2;
            node.Groups[0].Value = first.Output.Value;
            node.Groups[1].Value = second.Output.Value;
            // With counter "A" the badge adds up the child badges: 2 + 1 gives the 3 asserted
            // below.
            node.Counter.Value = "A";
            node.Execute();

            var json = JObject.Parse(node.Output.Value);
            Assert.Equal(2, ((JArray)json["groups"]).Count);
            Assert.Equal(3, (int)json["badge"]["count"]);
        }

        [Fact]
        public void MultiCategoriesNamesItsCategoriesAndRendersFilterButtons()
        {
            var first = CreateValues(null, 1.0);
            var second = CreateValues(null, 2.0);
            first.Execute();
            second.Execute();

            var node = new MultiCategories(context);
            node.CategoryCount.Value = 2;
            node.Categories[0].Value = first.Output.Value;
            node.Categories[1].Value = second.Output.Value;
            // These names replace the child groups' own names in the categories array.
            node.Names[0].Value = "Ground floor";
            node.Names[1].Value = "Upstairs";
            node.VisuDataPoint.Value = new DataPoint("1/1/2", "STRING", DataPointAccess.Write);
            // With this preview setting the test expects the small view to show the category count
            // 2.
            node.Preview.Value = "C2:V1";
            node.Execute();

            var categories = (JArray)JObject.Parse(node.Output.Value)["categories"];
            Assert.Equal(new[] { "Ground floor", "Upstairs" }, categories.Select(c => (string)c["name"]));
            var detail = (string)Visu(context, "1/1/2")["visu"]["detail"];
            Assert.Contains("Upstairs</div>", detail);
            // Splitting on "<fieldset" yields one more piece than occurrences, so this checks
            // exactly two fieldsets, one per category.
            Assert.Equal(2, detail.Split(new[] { "<fieldset" }, StringSplitOptions.None).Length - 1);
            Assert.Contains(">2</span>", (string)Visu(context, "1/1/2")["visu"]["small"]);
        }

        [Fact]
        public void MultiOutputRendersTheGivenConfiguration()
        {
            var source = CreateValues(null, "closed");
            source.Execute();

            var node = new MultiOutput(context);
            // MultiOutput takes a finished JSON string and only renders it to the visualisation
            // datapoint.
            node.Input.Value = source.Output.Value;
            node.VisuDataPoint.Value = new DataPoint("1/1/3", "STRING", DataPointAccess.Write);
            node.Execute();

            Assert.Contains(">closed</div>", (string)Visu(context, "1/1/3")["visu"]["detail"]);
        }

        [Fact]
        public void MultiInputsReadsDatapointsAtStartupAndFollowsTheirChanges()
        {
            // Written before Startup so the first read finds 22.25; 2/1/2 is never set and renders
            // as null.
            context.DataPoints.SetValue("2/1/1", 22.25);
            var node = new MultiInputs(context);
            node.InputCount.Value = 2;
            node.Inputs[0].Value = new DataPoint("2/1/1", "TEMPERATURE", DataPointAccess.Read | DataPointAccess.Write);
            node.Inputs[1].Value = new DataPoint("2/1/2", "BOOL", DataPointAccess.Read | DataPointAccess.Write);
            node.Units[0].Value = "°C";

            node.Startup();
            var values = JObject.Parse(node.Output.Value)["group"]["values"];
            Assert.Equal("22.25 °C", (string)values[0]["value"]);
            Assert.Equal(JTokenType.Null, values[1]["value"].Type);

            // Re-pointing the port means the node must follow 2/1/3 instead of 2/1/1.
            node.Inputs[0].Value = new DataPoint("2/1/3", "TEMPERATURE", DataPointAccess.Read | DataPointAccess.Write);   // moved to another datapoint
            context.DataPoints.SetValue("2/1/3", 18.5);
            context.DataPoints.SetValue("2/1/2", true);
            // Runs every action due within the next two seconds, after which exactly one later
            // action is expected to remain.
            context.Scheduler.RunDueActions(DateTime.UtcNow.AddSeconds(2));
            var due = context.Scheduler.Pending.Single().DueUtc;
            Thread.Sleep(due - DateTime.UtcNow + TimeSpan.FromMilliseconds(50));
            context.Scheduler.RunDueActions(DateTime.UtcNow);

            Assert.Equal("1", (string)JObject.Parse(node.Output.Value)["group"]["values"][1]["value"]);
            Assert.Equal("18.5 °C", (string)JObject.Parse(node.Output.Value)["group"]["values"][0]["value"]);
        }

        [Fact]
        public void CounterBadgeParsesAndCountsItsExpressions()
        {
            var badge = new MultiBase.CounterBadge();
            // The decimal comma makes the threshold 2.5, so 2.4 fails and 2.5m passes; the ":f"
            // suffix sets Filter.
            Assert.True(badge.Parse("N>=2,5:f"));
            Assert.True(badge.Filter);
            Assert.False(badge.Evaluate(2.4));
            Assert.True(badge.Evaluate(2.5m));
            Assert.True(badge.Parse("T!off"));
            Assert.True(badge.Evaluate("on"));
            Assert.False(badge.Evaluate("off"));
            // Two evaluations so far returned true, yet Count is 1, so Parse restarts the count.
            Assert.Equal(1, badge.Count);
            Assert.False(badge.Parse("N~3"));
            Assert.False(badge.Parse("Q"));
            // After the failed parses the badge type is reset to None.
            Assert.Equal(MultiBase.CounterBadge.Type.None, badge.BadgeType);
        }

        [Fact]
        public void FormatAppliesUnitFormatColourAndCulture()
        {
            var node = new MultiValues(context);
            // N2 with the de-DE culture uses dot grouping and comma decimals: 1234.567 becomes
            // "1.234,57".
            Assert.Equal("1.234,57 kWh", node.Format(1234.567, "NUMBER", "kWh:N2|de-DE", null, out _, out _, out _));
            // The test expects the padded input trimmed and upper-cased, with ".b" giving the
            // colour blue.
            Assert.Equal("HELLO u", node.Format("  Hello ", "STRING", "u:UT.b", null, out _, out var color, out _));
            Assert.Equal("blue", color);
            Assert.Equal("Aus", node.Format("false", "BOOL", "Aus:1.r;An:2.g", null, out var icon, out color, out var real));
            // The real output carries the value as a bool, false here, not the displayed text.
            Assert.Equal((1, "red", (object)false), (icon, color, real));
            // 3725 seconds is 1 h 2 min 5 s, so "01:02:05".
            Assert.Equal("01:02:05", node.Format("3725", "TIMESPAN", null, null, out _, out _, out _));
            Assert.Equal("7 W", node.Format(7.0, "ANY", "W", null, out _, out _, out real));
            Assert.Equal(7.0, real);
        }

        [Fact]
        public void LocalizeGivesPortTextsWithNumberedFallback()
        {
            var node = new MultiValues(context);
            Assert.Equal("Badge counter", node.Localize("en", "BadgeCounter"));
            // An unknown culture and a numbered port name fall back to the English text plus the
            // number, so "Value3" becomes "Value 3".
            Assert.Equal("Value 3", node.Localize("de-XX", "Value3"));
            Assert.Null(node.Localize("en", "Unknown"));
        }

        [Fact]
        public void NoteNodeIsCreatedByTheEngineWithoutPorts()
        {
            var node = new NoteNode(context);
            // Checks that no public property carries any custom attribute.
            Assert.DoesNotContain(node.GetType().GetProperties(), p => p.GetCustomAttributes(true).Any());
            Assert.Throws<ArgumentNullException>(() => new NoteNode(null));
        }
    }
}
