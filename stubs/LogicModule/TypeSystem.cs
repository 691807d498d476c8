// Stand-in for the logic engine's node SDK (LogicModule.ObjectModel.TypeSystem): value objects, datapoints,
// and the services a node asks its context for.
using System;

namespace LogicModule.ObjectModel.TypeSystem
{
    public class PortType
    {
        public PortType(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString() => Name;
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }
        public object NewValue { get; }
    }

    public interface IValueObject
    {
        string Name { get; }
        PortType PortType { get; }
        object Value { get; set; }
        bool HasValue { get; }
        bool WasSet { get; }
        event EventHandler<ValueChangedEventArgs> ValueSet;
    }

    public abstract class ValueObject<T> : IValueObject
    {
        private T value;

        protected ValueObject(string type, string name, object defaultValue)
        {
            PortType = new PortType(type);
            Name = name;
            if (defaultValue != null)
            {
                value = (T)defaultValue;
                HasValue = true;
            }
        }

        public string Name { get; }
        public PortType PortType { get; }
        public bool HasValue { get; private set; }
        public bool WasSet { get; private set; }
        public event EventHandler<ValueChangedEventArgs> ValueSet;

        public T Value
        {
            get => value;
            set
            {
                var old = this.value;
                this.value = value;
                HasValue = value != null;
                WasSet = true;
                ValueSet?.Invoke(this, new ValueChangedEventArgs(old, value));
            }
        }

        object IValueObject.Value
        {
            get => HasValue ? (object)value : null;
            set => Value = value == null ? default : (T)ConvertValue(value);
        }

        protected virtual object ConvertValue(object newValue) =>
            newValue is T ? newValue : Convert.ChangeType(newValue, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
    }

    public class StringValueObject : ValueObject<string>
    {
        public StringValueObject(string type, string name, string defaultValue = null) : base(type, name, defaultValue) { }

        protected override object ConvertValue(object newValue) => Convert.ToString(newValue, System.Globalization.CultureInfo.InvariantCulture);
    }

    public class IntValueObject : ValueObject<int>
    {
        public IntValueObject(string type, string name, int defaultValue) : base(type, name, defaultValue) { }

        public int? MinValue { get; set; }
        public int? MaxValue { get; set; }

        public static implicit operator int(IntValueObject valueObject) => valueObject.Value;
    }

    public class BoolValueObject : ValueObject<bool>
    {
        public BoolValueObject(string type, string name, bool defaultValue) : base(type, name, defaultValue) { }
    }

    [Flags]
    public enum DataPointAccess
    {
        None = 0,
        Read = 1,
        Write = 2,
        PartialWrite = 4,
    }

    /// <summary>A bus datapoint as the engine hands it to a DATAPOINT parameter.</summary>
    public class DataPoint
    {
        public DataPoint(string address, string portType, DataPointAccess accessType)
        {
            Address = address;
            PortType = portType;
            AccessType = accessType;
        }

        public string Address { get; }
        public string PortType { get; }
        public DataPointAccess AccessType { get; }
    }

    public class DataPointValueObject : ValueObject<DataPoint>
    {
        public DataPointValueObject(string type, string name) : base(type, name, null) { }

        public DataPointAccess AcceptedAccessTypes { get; set; } = DataPointAccess.Read | DataPointAccess.Write;
    }

    public interface ITypeService
    {
        StringValueObject CreateString(string type, string name, string defaultValue = null);
        IntValueObject CreateInt(string type, string name, int defaultValue);
        BoolValueObject CreateBool(string type, string name, bool defaultValue);
        IValueObject CreateValueObject(string type, string name, object defaultValue = null);
    }

    public interface IDataPointService
    {
        object GetValue(string address, PortType portType);
        void SetValue(string address, IValueObject value);
        void RegisterEvent(string address, IValueObject valueObject);
        void UnregisterEvent(IValueObject valueObject);
    }

    public class SchedulerToken
    {
        internal SchedulerToken(DateTime dueUtc, Action action)
        {
            DueUtc = dueUtc;
            Action = action;
        }

        public DateTime DueUtc { get; }
        internal Action Action { get; }
    }

    public interface ISchedulerService
    {
        SchedulerToken InvokeIn(TimeSpan delay, Action action);
        SchedulerToken InvokeAt(DateTime timeUtc, Action action);
        void Remove(SchedulerToken token);
    }
}
