/*
 * Builds a JSON group description of up to twenty configured data points, with a name, formatted
 * value, icon, color and hide flag for each entry. Each slot i pairs the datapoint parameter
 * Inputs[i] with a hidden value object ValueObjects[i], and the datapoint service writes into that
 * value object once Startup has registered it. Startup first seeds the value objects from the
 * current datapoint values, then registers them, then enables Execute and clears the startup flag,
 * so value changes that arrive before that are ignored. Later changes pass through a one-second
 * debounce before Execute runs. Dispose cancels any pending run and unregisters every value
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LogicModule.ObjectModel;
using LogicModule.ObjectModel.TypeSystem;
using LogicModule.Nodes.Helpers;
using LogicModule.Nodes.ValueObjects;
using Newtonsoft.Json.Linq;

namespace Selsatia.Logic.MultiNodes
{
     public class MultiInputs : OutputBase, IDisposable
     {
          /// <summary>
          /// Upper bound for InputCount and the number of hidden value objects built in the
          /// constructor; slots at or beyond InputCount still exist but are never registered by
          /// Startup.
          /// </summary>
          private static readonly int MaxInputCount = 20;
          /// <summary>
          /// Length of the debounce window: a change schedules Execute this many seconds later
          /// unless another change replaces it.
          /// </summary>
          private static readonly int DelayInSeconds = 1;
          /// <summary>
          /// Number of times a pending run may be replaced before the next change forces Execute to
          /// run at once.
          /// </summary>
          private static readonly int MaxDelays = 10;

          /// <summary>
          /// Stays false until Startup has registered the inputs, so Execute does nothing before
          /// then.
          /// </summary>
          private bool execute;
          /// <summary>
          /// True until the end of Startup; while it is set, ValueObjectValueSet schedules nothing,
          /// so seeding values during Startup queues no delayed run.
          /// </summary>
          private bool startup = true;

          /// <summary>
          /// Counts how many pending runs have been cancelled in the current debounce cycle; reset
          /// to 0 whenever the delayed run fires.
          /// </summary>
          private int DelayCount { get; set; }

          /// <summary>
          /// Handle of the pending scheduled run, or null when none is queued; kept so the next
          /// change or Dispose can cancel it.
          /// </summary>
          private SchedulerToken Token { get; set; }

          /// <summary>
          /// Indexed like Inputs, so entry i holds the value read for Inputs[i]; after startup an
          /// entry is replaced when Inputs[i] is pointed at another datapoint.
          /// </summary>
          private IList<IValueObject> ValueObjects { get; }
          [Parameter(DisplayOrder = 1, InitOrder = 1, IsDefaultShown = true, IsRequired = false)]
          public StringValueObject GroupName { get; }
          [Parameter(DisplayOrder = 2, InitOrder = 2, IsDefaultShown = false, IsRequired = false)]
          public StringValueObject DefaultUnit { get; }
          [Parameter(DisplayOrder = 3, InitOrder = 3, IsDefaultShown = false, IsRequired = false)]
          public IntValueObject DefaultIcon { get; }
          [Parameter(DisplayOrder = 5, InitOrder = 5, IsDefaultShown = true, IsRequired = true)]
          public IntValueObject InputCount { get; }

          [Parameter(DisplayOrder = 10, InitOrder = 10, IsDefaultShown = false, IsRequired = true)]
          public IList<DataPointValueObject> Inputs { get; }
          [Parameter(DisplayOrder = 30, InitOrder = 30, IsDefaultShown = false, IsRequired = false)]
          public IList<StringValueObject> Names { get; }
          [Parameter(DisplayOrder = 50, InitOrder = 50, IsDefaultShown = false, IsRequired = false)]
          public IList<StringValueObject> Units { get; }
          [Parameter(DisplayOrder = 70, InitOrder = 70, IsDefaultShown = false, IsRequired = false)]
          public IList<IntValueObject> Icons { get; }

          public MultiInputs(INodeContext context)
               : base(context)
          {
               // All twenty value objects are created up front and hooked to the debounce handler,
               // so every index stays valid whatever InputCount is later set to.
               ValueObjects = new List<IValueObject>();
               for (var i = 1; i <= MaxInputCount; i++)
               {
                    ValueObjects.Add(typeService.CreateValueObject("ANY", $"ValueObject{i}", default));
                    ValueObjects[i - 1].ValueSet += ValueObjectValueSet;
               }

               GroupName = typeService.CreateString("STRING", "GroupName", string.Empty);

               DefaultUnit = typeService.CreateString("STRING", "DefaultUnit", string.Empty);

               DefaultIcon = typeService.CreateInt("INTEGER", "DefaultIcon", MultiBase.DefaultIconNumber);

               // Clamping to 1..MaxInputCount keeps every list index within the twenty prebuilt
               // value objects.
               InputCount = typeService.CreateInt("INTEGER", "InputCount", 1);
               InputCount.MinValue = 1;
               InputCount.MaxValue = MaxInputCount;

               Inputs = new List<DataPointValueObject>();
               Names = new List<StringValueObject>();
               Units = new List<StringValueObject>();
               Icons = new List<IntValueObject>();

               // Each list grows and shrinks with InputCount; only Inputs gets a change handler.
               Inputs.ConnectListToCounter(InputCount, ListHelpers.GetValueObjectCreator(typeService, "DATAPOINT", "Input"), InputsValueChanged);
               Names.ConnectListToCounter(InputCount, ListHelpers.GetValueObjectCreator(typeService, "STRING", "InputName", string.Empty));
               Units.ConnectListToCounter(InputCount, ListHelpers.GetValueObjectCreator(typeService, "STRING", "InputUnit", string.Empty));
               Icons.ConnectListToCounter(InputCount, ListHelpers.GetValueObjectCreator(typeService, "INTEGER", "InputIcon", 0));
          }

          /// <summary>
          /// Runs when the Inputs list changes; it lets every active slot accept readable and
          /// writable datapoints and sets update to false, so GetConfig reports false until Execute
          /// next succeeds.
          /// </summary>
          private void InputsValueChanged(object sender, ValueChangedEventArgs e)
          {
               if (InputCount.HasValue)
                    for (var i = 0; i < InputCount.Value; i++)
                         Inputs[i].AcceptedAccessTypes = DataPointAccess.Read | DataPointAccess.Write;

               update = false;
          }

          /// <summary>
          /// Ends a debounce cycle by forgetting the token, resetting DelayCount and running
          /// Execute; the scheduler calls it, or ValueObjectValueSet calls it directly once
          /// MaxDelays is reached.
          /// </summary>
          protected void ValueSetDelayed()
          {
               Token = null;
               DelayCount = 0;
               Execute();
          }
          /// <summary>
          /// Each change cancels any pending run, counts that cancellation, and schedules a new run
          /// DelayInSeconds later. For example, with changes every half second, the first change
          /// schedules a run with DelayCount 0 and each later change cancels and reschedules it.
          /// The eleventh change finds DelayCount at 10 and runs Execute at once, so a steady
          /// stream of changes cannot put Execute off for ever.
          /// </summary>
          private void ValueObjectValueSet(object sender, ValueChangedEventArgs e)
          {
               if (!startup)
               {
                    if (Token != null)
                    {
                         schedulerService.Remove(Token);
                         Token = null;

                         DelayCount++;
                    }

                    if (DelayCount >= MaxDelays)
                    {
                         ValueSetDelayed();
                         return;
                    }

                    Token = schedulerService.InvokeIn(new TimeSpan(0, 0, DelayInSeconds), () => { ValueSetDelayed(); });
               }
          }

          public override void Startup()
          {
               try
               {
                    // Seeds each active slot with the datapoint's current value, only for readable
                    // datapoints, and only when the slot has no value or was not set, so a value
                    // that was already set is kept.
                    for (var i = 0; i < InputCount.Value; i++)
                    {
                         if (Inputs[i].HasValue)
                         {
                              var address = Inputs[i].Value.Address;
                              if ((Inputs[i].Value.AccessType & DataPointAccess.Read) == DataPointAccess.Read)
                              {
                                   try
                                   {
                                        var init = datapointService.GetValue(address, ValueObjects[i].PortType);

                                        if (init != null)
                                             if (!ValueObjects[i].HasValue || !ValueObjects[i].WasSet)
                                                  ValueObjects[i].Value = init;
                                   }
                                   catch (Exception ex)
                                   {
                                        Console.WriteLine($"Failed to read data point value '{address}'.");
                                        Console.WriteLine(ex.ToString());
                                   }
                              }
                         }
                    }

                    // Runs after seeding, so the value objects already hold the current datapoint
                    // values at this point.
                    base.Startup();

                    for (var i = 0; i < InputCount.Value; i++)
                    {
                         // idx holds a fresh copy of i for the lambda; C# for-loop variables are
                         // shared, so capturing i would give every handler the final value of i.
                         var idx = i;
                         // When slot idx is pointed at another datapoint, the old value object is
                         // unregistered and unhooked. A new one typed after the new datapoint
                         // replaces it, is hooked to the debounce handler, and is registered for
                         // the new address if one is set.
                         Inputs[i].ValueSet += (s, e) =>
                         {
                              datapointService.UnregisterEvent(ValueObjects[idx]);
                              ValueObjects[idx].ValueSet -= ValueObjectValueSet;
                              ValueObjects[idx] = DatapointHelpers.CreateValueObjectFromDatapoint(context, Inputs[idx], "Output");
                              ValueObjects[idx].ValueSet += ValueObjectValueSet;
                              if (Inputs[idx].HasValue)
                                   datapointService.RegisterEvent(Inputs[idx].Value.Address, ValueObjects[idx]);
                         };

                         // Lets the datapoint service write later changes of this address into
                         // ValueObjects[i]; an exception anywhere in this block is logged by the
                         // outer catch.
                         datapointService.RegisterEvent(Inputs[i].Value.Address, ValueObjects[i]);
                    }
               }
               catch (Exception ex)
               {
                    Console.WriteLine($"Exception in Startup() '{ex.Message}'.");
                    Console.WriteLine(ex.ToString());
               }

               // Execute is enabled and run once even when the block above threw; clearing startup
               // afterwards routes later value changes through the debounce.
               execute = true;
               Execute();

               startup = false;
          }
          /// <summary>
          /// Does nothing before Startup; otherwise runs the base logic and sets update to true on
          /// success or to false when it throws, and GetConfig reports that flag.
          /// </summary>
          public override void Execute()
          {
               if (execute)
               {
                    try
                    {
                         base.Execute();

                         update = true;
                    }
                    catch (Exception ex)
                    {
                         Console.WriteLine($"Exception in Execute() '{ex.Message}'.");
                         Console.WriteLine(ex.ToString());
                         update = false;
                    }
               }
          }

          /// <summary>
          /// Cancels a pending debounced run and unregisters all twenty value objects, including
          /// unused slots.
          /// </summary>
          public void Dispose()
          {
               if (Token != null)
               {
                    schedulerService.Remove(Token);
                    Token = null;
               }

               DelayCount = 0;

               ValueObjects.ToList().ForEach(vo =>
               {
                    datapointService.UnregisterEvent(vo);
               });
          }

          /// <summary>
          /// Returns JSON text shaped {group:{id,name,values}, badge?, update}; blank text settings
          /// become null, and a DefaultIcon of 0 or less becomes null.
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
                         hasBadge = true;
               }

               var values = new JArray();

               for (var i = 0; i < InputCount; i++)
               {
                    var hide = false;

                    string name = null;
                    if (Names[i].HasValue && !string.IsNullOrWhiteSpace(Names[i].Value))
                    {
                         name = Names[i].Value;
                    }

                    // Entry ids are the node id plus the slot index, so the third entry of node
                    // "n1" gets "n1-2".
                    var jInput = new JObject
                    {
                         {"name", name },
                         {"id", $"{nodeId}-{i}" }
                    };

                    if (!ValueObjects[i].HasValue)
                    {
                         jInput.Add("value", null);
                         // A positive per-entry icon wins, a negative one gives null, and 0 or
                         // unset falls back to defaultIcon; for example 5 gives 5, -1 gives null
                         // and 0 gives defaultIcon.
                         jInput.Add("icon", Icons[i].HasValue && Icons[i].Value > 0 ? Icons[i].Value : (Icons[i].HasValue && Icons[i].Value < 0) ? default : defaultIcon);
                    }
                    else
                    {
                         // A non-empty unit is used as it is, whitespace-only suppresses the
                         // default (null), and empty or unset falls back to defaultUnit; for
                         // example "°C" gives "°C", " " gives null and "" gives defaultUnit.
                         var unit = (Units[i].HasValue && !string.IsNullOrEmpty(Units[i].Value)) ? (!string.IsNullOrWhiteSpace(Units[i].Value) ? Units[i].Value : null) : defaultUnit;

                         jInput.Add("value", Format(ValueObjects[i].Value, Inputs[i].Value.PortType, unit, defaultUnit, out var i1, out var color, out var status));

                         // A positive icon returned by Format takes precedence over the per-entry
                         // rule.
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

               json.Add("update", update);

               return json.ToString();
          }
     }
}
