/*
 * Builds a JSON group description from up to twenty values wired directly to ANY-typed inputs of
 * the node, so there is no startup seeding, datapoint registration or debounce. ValueCount sizes
 * the four parallel lists of values, names, units and icons. Execute records in update whether the
 * base run succeeded, and GetConfig reads the current inputs, formats each one and reports that
 * flag.
 */
using LogicModule.Nodes.Helpers;
using LogicModule.Nodes.ValueObjects;
using LogicModule.ObjectModel;
using LogicModule.ObjectModel.TypeSystem;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Selsatia.Logic.MultiNodes
{
     public class MultiValues : OutputBase
     {
          /// <summary>
          /// Upper bound for ValueCount and therefore for the length of every list.
          /// </summary>
          private static readonly int MaxValueCount = 20;

          [Parameter(DisplayOrder = 1, InitOrder = 1, IsDefaultShown = true, IsRequired = false)]
          public StringValueObject GroupName { get; }
          [Parameter(DisplayOrder = 2, InitOrder = 2, IsDefaultShown = false, IsRequired = false)]
          public StringValueObject DefaultUnit { get; }
          [Parameter(DisplayOrder = 3, InitOrder = 3, IsDefaultShown = false, IsRequired = false)]
          public IntValueObject DefaultIcon { get; }
          [Parameter(DisplayOrder = 5, InitOrder = 5, IsDefaultShown = true, IsRequired = true)]
          public IntValueObject ValueCount { get; }

          [Input(DisplayOrder = 10, InitOrder = 10, IsDefaultShown = false, IsRequired = true)]
          public IList<AnyValueObject> Values { get; }
          [Parameter(DisplayOrder = 30, InitOrder = 30, IsDefaultShown = false, IsRequired = false)]
          public IList<StringValueObject> Names { get; }
          [Parameter(DisplayOrder = 50, InitOrder = 50, IsDefaultShown = false, IsRequired = false)]
          public IList<StringValueObject> Units { get; }
          [Parameter(DisplayOrder = 70, InitOrder = 70, IsDefaultShown = false, IsRequired = false)]
          public IList<IntValueObject> Icons { get; }

          public MultiValues(INodeContext context)
               : base(context)
          {
               GroupName = typeService.CreateString("STRING", "GroupName", string.Empty);

               DefaultUnit = typeService.CreateString("STRING", "DefaultUnit", string.Empty);

               DefaultIcon = typeService.CreateInt("INTEGER", "DefaultIcon", MultiBase.DefaultIconNumber);

               // Clamping to 1..MaxValueCount keeps every list between one and twenty entries.
               ValueCount = typeService.CreateInt("INTEGER", "ValueCount", 1);
               ValueCount.MinValue = 1;
               ValueCount.MaxValue = MaxValueCount;

               Values = new List<AnyValueObject>();
               Names = new List<StringValueObject>();
               Units = new List<StringValueObject>();
               Icons = new List<IntValueObject>();

               // All four lists follow ValueCount, so index i refers to the same entry in each of
               // them.
               Values.ConnectListToCounter(ValueCount, ListHelpers.GetValueObjectCreator(typeService, "ANY", "Value"));
               Names.ConnectListToCounter(ValueCount, ListHelpers.GetValueObjectCreator(typeService, "STRING", "InputName", string.Empty));
               Units.ConnectListToCounter(ValueCount, ListHelpers.GetValueObjectCreator(typeService, "STRING", "InputUnit", string.Empty));
               Icons.ConnectListToCounter(ValueCount, ListHelpers.GetValueObjectCreator(typeService, "INTEGER", "InputIcon", 0));
          }

          /// <summary>
          /// Runs the base logic and sets update to true on success or to false when it throws,
          /// logging the exception instead of passing it on.
          /// </summary>
          public override void Execute()
          {
               try
               {
                    base.Execute();

                    update = true;
               }
               catch (Exception ex)
               {
                    update = false;
                    Console.WriteLine($"Exception in Execute() '{ex.Message}'.");
                    Console.WriteLine(ex.ToString());
               }
          }

          /// <summary>
          /// Returns JSON text shaped {group:{id,name,values}, badge?, update}; blank group name
          /// and default unit become null, and a DefaultIcon of 0 or less becomes null.
          /// </summary>
          public override string GetConfig()
          {
               var json = new JObject();

               var group = new JObject();
               json.Add("group", group);

               group.Add("id", nodeId);
               group.Add("name", GroupName.HasValue && !string.IsNullOrWhiteSpace(GroupName.Value) ? GroupName.Value : null);

               var defaultUnit = DefaultUnit.HasValue && !string.IsNullOrWhiteSpace(DefaultUnit.Value) ? DefaultUnit.Value : null;

               int?  defaultIcon = DefaultIcon.HasValue && DefaultIcon.Value > 0 ? DefaultIcon.Value : default(int?);

               // hasBadge becomes true only when the Counter text parses; when parsing fails, the
               // failure is logged and no entry is hidden.
               var hasBadge = false;
               if (Counter.HasValue && !string.IsNullOrWhiteSpace(Counter.Value))
               {
                    var b = badge.Parse(Counter.Value);
                    if (!b)
                         Console.WriteLine("Invalid counter definition: " + Counter.Value);
                    else
                         hasBadge = !string.IsNullOrWhiteSpace(Counter.Value);
               }

               var values = new JArray();

               for (var i = 0; i < ValueCount; i++)
               {
                    var hide = false;

                    // Entry ids are the node id plus the index, so entry 0 of node "n1" gets
                    // "n1-0"; a blank name is sent as null.
                    var jInput = new JObject
                    {
                         {"name", Names[i].HasValue && !string.IsNullOrWhiteSpace(Names[i].Value) ? Names[i].Value : null },
                         {"id", $"{nodeId}-{i}" }
                    };

                    if (!Values[i].HasValue)
                    {
                         jInput.Add("value", null);
                         // A positive per-entry icon wins, a negative one gives null, and 0 or
                         // unset falls back to defaultIcon; for example 7 gives 7, -1 gives null
                         // and 0 gives defaultIcon.
                         jInput.Add("icon", Icons[i].HasValue && Icons[i].Value > 0 ? Icons[i].Value : (Icons[i].HasValue && Icons[i].Value < 0) ? default : defaultIcon);
                    }
                    else
                    {
                         // A non-empty unit is used as it is, whitespace-only gives null and so
                         // suppresses the default, and empty or unset falls back to defaultUnit.
                         var unit = (Units[i].HasValue && !string.IsNullOrEmpty(Units[i].Value)) ? (!string.IsNullOrWhiteSpace(Units[i].Value) ? Units[i].Value : null) : defaultUnit;

                         // Format receives the name of the input's port type and returns, through
                         // out parameters, an icon, a color and a status for this value.
                         jInput.Add("value", Format(Values[i].Value, Values[i].PortType.Name, unit, defaultUnit, out var i1, out var color, out var status));

                         // A positive icon from Format takes precedence over the per-entry and
                         // default icons.
                         jInput.Add("icon", i1 > 0 ? i1 : Icons[i].HasValue && Icons[i].Value > 0 ? Icons[i].Value : (Icons[i].HasValue && Icons[i].Value < 0) ? default : defaultIcon);

                         if (!string.IsNullOrWhiteSpace(color))
                              jInput.Add("color", color);

                         // An entry is hidden only when a badge parsed, the badge's filter is on,
                         // and its status fails the badge evaluation.
                         hide = hasBadge && !badge.Evaluate(status) && badge.Filter;
                    }

                    jInput.Add("hide", hide);

                    values.Add(jInput);
               }

               group.Add("values", values);

               // The badge block is emitted whenever the badge has a type, even if this call's
               // Counter text was blank or failed to parse.
               if (badge.BadgeType != CounterBadge.Type.None)
               {
                    var b = new JObject
                    {
                         { "id", badge.Id },
                         { "count", badge.Count }
                    };
                    json.Add("badge", b);
               }

               // Reports whether the last Execute succeeded.
               json.Add("update", update);

               return json.ToString();
          }
     }
}
