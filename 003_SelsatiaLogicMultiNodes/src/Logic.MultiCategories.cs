/*
 * Builds a node that takes up to ten category definitions, each a JSON object text, plus optional
 * display names, and renders them as one JSON configuration string. Execute sets the inherited
 * update flag to whether every active category slot holds text. GetConfig then parses each filled
 * slot, stamps it with a per-slot id and a name, and sums badge counts when the counter expression
 * is an aggregate. It emits the node id, the categories, the badge and the update flag.
 */
using System;
using System.Collections.Generic;

using LogicModule.Nodes.Helpers;
using LogicModule.ObjectModel;
using LogicModule.ObjectModel.TypeSystem;
using Newtonsoft.Json.Linq;

namespace Selsatia.Logic.MultiNodes {
    // Do not change the name of the node class
    public class MultiCategories : OutputBase {
        /// <summary>
        /// Sized from MaxCategoryCount even though that field is declared below: static
        /// initializers run before any instance initializer, so the array always has ten slots.
        /// </summary>
        private readonly string[] categoryIds = new string[MaxCategoryCount];
        private static readonly int MaxCategoryCount = 10;

        public MultiCategories(INodeContext context) : base(context) {
            for (int i = 0; i < MaxCategoryCount; i++) {
                // Every possible slot gets its id up front, so a slot's id stays the same for this
                // instance's lifetime whatever CategoryCount later becomes.
                categoryIds[i] = ShortId.NewShortId();
            }

            CategoryCount = typeService.CreateInt("INTEGER", nameof(CategoryCount), 1);
            CategoryCount.MinValue = 1;
            CategoryCount.MaxValue = MaxCategoryCount;

            Categories = new List<StringValueObject>();
            Names = new List<StringValueObject>();

            // Both lists follow CategoryCount, so index i in Categories, Names and categoryIds
            // refers to the same slot; the 1..10 range on CategoryCount keeps every index inside
            // categoryIds.
            Categories.ConnectListToCounter(CategoryCount, typeService.GetValueObjectCreator("STRING", "Category", string.Empty));
            Names.ConnectListToCounter(CategoryCount, typeService.GetValueObjectCreator("STRING", "Name", string.Empty));
        }

        [Parameter(DisplayOrder = 1, InitOrder = 1, IsDefaultShown = true, IsRequired = true)]
        public IntValueObject CategoryCount { get; }

        [Input(DisplayOrder = 10, InitOrder = 10, IsDefaultShown = false, IsRequired = true)]
        public IList<StringValueObject> Categories { get; }

        [Parameter(DisplayOrder = 20, InitOrder = 20, IsDefaultShown = false, IsRequired = false)]
        public IList<StringValueObject> Names { get; }

        public override void Execute() {
            try {
                bool missingData = false;
                // Only the first CategoryCount slots are checked; one empty or whitespace slot is
                // enough to make update false.
                for (int i = 0; i < CategoryCount; i++) {
                    if (!Categories[i].HasValue || String.IsNullOrWhiteSpace(Categories[i].Value)) {
                        missingData = true;
                    }
                }

                base.Execute();

                // Assigned only after base.Execute returns; if anything above throws, the catch
                // sets update to false instead.
                update = !missingData;
            } catch (Exception e) {
                update = false;
                Console.WriteLine("Exception in Execute() '" + e.Message + "'.");
                Console.WriteLine(e.ToString());
            }
        }

        public override string GetConfig() {
            JObject json = new JObject();
            JArray categoryArray = new JArray();

            // Parse resets the badge count to zero, so an aggregate total is rebuilt on every call
            // while a counter expression is set; an invalid expression is only logged and the
            // config is still built.
            if (Counter.HasValue && !string.IsNullOrWhiteSpace(Counter.Value) && !badge.Parse(Counter.Value)) {
                Console.WriteLine("Invalid counter definition: " + Counter.Value);
            }

            for (int i = 0; i < CategoryCount; i++) {
                if (Categories[i].HasValue && !string.IsNullOrWhiteSpace(Categories[i].Value)) {
                    // Each filled slot must hold a JSON object text; JObject.Parse throws on
                    // anything else, and GetConfig does not catch it.
                    JObject categoryObject = new JObject(JObject.Parse(Categories[i].Value));
                    // AddFirst runs for name and then for id, so the object starts with id, then
                    // name, then the parsed properties; slot 0 without a Name gets the name "1".
                    categoryObject.AddFirst(new JProperty("name", Names[i].HasValue ? Names[i].Value : (i + 1).ToString()));
                    categoryObject.AddFirst(new JProperty("id", categoryIds[i]));
                    categoryArray.Add(categoryObject);

                    var badgeToken = categoryObject["badge"];
                    if (badgeToken != null && badge.BadgeType == CounterBadge.Type.Aggregate) {
                        // A badge without a count adds 0; for example, badges with counts 3 and 4
                        // give an aggregate count of 7.
                        badge.Count += badgeToken["count"]?.Value<int>() ?? 0;
                    }
                }
            }

            json.Add("id", nodeId);
            json.Add("categories", categoryArray);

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
