/*
 * Builds a node that takes up to twenty group definitions, each a JSON object text, and renders
 * them as one JSON configuration string. Execute sets the inherited update flag to whether every
 * active group slot is filled. GetConfig parses the filled slots and sums their badge counts when
 * the counter expression is an aggregate. It emits the node id under groupsId, the groups, the
 * badge and the update flag.
 */
using System;
using System.Collections.Generic;

using LogicModule.Nodes.Helpers;
using LogicModule.ObjectModel;
using LogicModule.ObjectModel.TypeSystem;
using Newtonsoft.Json.Linq;

namespace Selsatia.Logic.MultiNodes {
    // Do not change the name of the node class
    public class MultiGroups : OutputBase {
        private static readonly int MaxGroupCount = 20;

        public MultiGroups(INodeContext context) : base(context) {
            GroupCount = typeService.CreateInt("INTEGER", nameof(GroupCount), 1);
            GroupCount.MinValue = 1;
            GroupCount.MaxValue = MaxGroupCount;

            Groups = new List<StringValueObject>();
            // Groups is kept at GroupCount entries, so indexes 0 to GroupCount-1 are valid in the
            // loops below.
            Groups.ConnectListToCounter(GroupCount, typeService.GetValueObjectCreator("STRING", "Group"));
        }

        [Parameter(DisplayOrder = 1, InitOrder = 1, IsDefaultShown = true, IsRequired = true)]
        public IntValueObject GroupCount { get; }

        [Input(DisplayOrder = 10, InitOrder = 10, IsDefaultShown = false, IsRequired = true)]
        public IList<StringValueObject> Groups { get; }

        public override void Execute() {
            try {
                bool missingData = false;
                // One empty or whitespace slot among the first GroupCount is enough to make update
                // false.
                for (int i = 0; i < GroupCount; i++) {
                    if (!Groups[i].HasValue || String.IsNullOrWhiteSpace(Groups[i].Value)) {
                        missingData = true;
                    }
                }

                base.Execute();

                // Set only after base.Execute returns; an exception anywhere above makes the catch
                // set it to false instead.
                update = !missingData;
            } catch (Exception e) {
                update = false;
                Console.WriteLine("Exception in Execute() '" + e.Message + "'.");
                Console.WriteLine(e.ToString());
            }
        }

        public override string GetConfig() {
            JObject json = new JObject();
            JArray array = new JArray();

            // Reparsing resets the badge count to zero before the loop sums it again; an invalid
            // expression is logged and the config is still built.
            if (Counter.HasValue && !string.IsNullOrWhiteSpace(Counter.Value) && !badge.Parse(Counter.Value)) {
                Console.WriteLine("Invalid counter definition: " + Counter.Value);
            }

            for (int i = 0; i < GroupCount; i++) {
                if (Groups[i].HasValue && !String.IsNullOrWhiteSpace(Groups[i].Value)) {
                    // Unlike categories, groups pass through without an added id or name; text
                    // that is not a JSON object makes JObject.Parse throw out of GetConfig.
                    JObject groupObject = JObject.Parse(Groups[i].Value);
                    array.Add(new JObject(groupObject));

                    var badgeToken = groupObject["badge"];
                    if (badgeToken != null && badge.BadgeType == CounterBadge.Type.Aggregate) {
                        // The badge is read from the parsed object, not from the copy added to the
                        // array; a badge without a count adds 0.
                        badge.Count += badgeToken["count"]?.Value<int>() ?? 0;
                    }
                }
            }

            json.Add("groupsId", nodeId);
            json.Add("groups", array);

            if (badge.BadgeType == CounterBadge.Type.Aggregate) {
                JObject badgeObj = new JObject {
                    { "id", badge.Id },
                    { "count", badge.Count }
                };
                json.Add("badge", badgeObj);
            }
            json.Add("update", update);

            return json.ToString();
        }
    }
}
