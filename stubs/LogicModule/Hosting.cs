// Stand-in for the logic engine's side of the node SDK: an in-memory node context with a type service,
// a datapoint service keyed by address, and a scheduler that runs the actions that are due.
using System;
using System.Collections.Generic;
using System.Linq;
using LogicModule.Nodes.ValueObjects;
using LogicModule.ObjectModel.TypeSystem;

namespace LogicModule.ObjectModel
{
    public class NodeContext : INodeContext
    {
        public TypeService TypeService { get; } = new TypeService();
        public DataPointService DataPoints { get; } = new DataPointService();
        public SchedulerService Scheduler { get; } = new SchedulerService();

        public T GetService<T>()
        {
            foreach (object service in new object[] { TypeService, DataPoints, Scheduler })
                if (service is T found)
                    return found;
            return default;
        }
    }

    public class TypeService : ITypeService
    {
        public StringValueObject CreateString(string type, string name, string defaultValue = null) => new StringValueObject(type, name, defaultValue);

        public IntValueObject CreateInt(string type, string name, int defaultValue) => new IntValueObject(type, name, defaultValue);

        public BoolValueObject CreateBool(string type, string name, bool defaultValue) => new BoolValueObject(type, name, defaultValue);

        public IValueObject CreateValueObject(string type, string name, object defaultValue = null)
        {
            switch (type)
            {
                case "STRING": return CreateString(type, name, (string)defaultValue);
                case "INTEGER": return CreateInt(type, name, (int)(defaultValue ?? 0));
                case "BOOL": return CreateBool(type, name, (bool)(defaultValue ?? false));
                case "DATAPOINT": return new DataPointValueObject(type, name);
                default: return new AnyValueObject(type, name, defaultValue);
            }
        }
    }

    public class DataPointService : IDataPointService
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly List<KeyValuePair<string, IValueObject>> registrations = new List<KeyValuePair<string, IValueObject>>();

        public object GetValue(string address, PortType portType) => values.TryGetValue(address, out var value) ? value : null;

        public void SetValue(string address, IValueObject value) => SetValue(address, value.Value, value);

        /// <summary>A value arrives on the bus: kept, and set on every value object registered for the address.</summary>
        public void SetValue(string address, object value, IValueObject source = null)
        {
            values[address] = value;
            foreach (var registration in registrations.Where(r => r.Key == address && r.Value != source).ToList())
                registration.Value.Value = value;
        }

        public void RegisterEvent(string address, IValueObject valueObject) => registrations.Add(new KeyValuePair<string, IValueObject>(address, valueObject));

        public void UnregisterEvent(IValueObject valueObject) => registrations.RemoveAll(r => r.Value == valueObject);
    }

    public class SchedulerService : ISchedulerService
    {
        private readonly List<SchedulerToken> queue = new List<SchedulerToken>();

        public IReadOnlyList<SchedulerToken> Pending => queue;

        /// <summary>
        /// Queuing here only records the action and nothing fires it on its own; it runs only when
        /// RunDueActions is called with a time at or past its DueUtc. A live engine's scheduler, by
        /// contrast, calls the action itself once it is due.
        /// </summary>
        public SchedulerToken InvokeIn(TimeSpan delay, Action action) => InvokeAt(DateTime.UtcNow + delay, action);

        public SchedulerToken InvokeAt(DateTime timeUtc, Action action)
        {
            var token = new SchedulerToken(timeUtc, action);
            queue.Add(token);
            return token;
        }

        public void Remove(SchedulerToken token) => queue.Remove(token);

        /// <summary>Runs, in order, the actions that are due at the given time.</summary>
        public void RunDueActions(DateTime utcNow)
        {
            foreach (var token in queue.Where(t => t.DueUtc <= utcNow).OrderBy(t => t.DueUtc).ToList())
            {
                if (queue.Remove(token))
                    token.Action();
            }
        }
    }
}
