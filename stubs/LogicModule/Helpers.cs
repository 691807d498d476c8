// Stand-in for the logic engine's node SDK (LogicModule.Nodes.Helpers and LogicModule.Nodes.ValueObjects):
// the helpers that nodes call to check arguments, build numbered port lists and follow datapoints.
using System;
using System.Collections.Generic;
using LogicModule.ObjectModel;
using LogicModule.ObjectModel.TypeSystem;

namespace LogicModule.Nodes.ValueObjects
{
    public class AnyValueObject : ValueObject<object>
    {
        public AnyValueObject(string type, string name, object defaultValue = null) : base(type, name, defaultValue) { }
    }
}

namespace LogicModule.Nodes.Helpers
{
    public static class ArgumentHelpers
    {
        public static void ThrowIfNull<T>(this T value, string paramName)
        {
            if (value == null)
                throw new ArgumentNullException(paramName);
        }
    }

    public static class ListHelpers
    {
        /// <summary>Creates the port for list index k, named prefix + (k + 1).</summary>
        public static Func<int, IValueObject> GetValueObjectCreator(this ITypeService typeService, string type, string namePrefix, object defaultValue = null)
        {
            return index => typeService.CreateValueObject(type, namePrefix + (index + 1), defaultValue);
        }

        /// <summary>Keeps the list as long as the counter says, now and whenever the counter is set.</summary>
        public static void ConnectListToCounter<T>(this IList<T> list, IntValueObject counter, Func<int, IValueObject> creator, EventHandler<ValueChangedEventArgs> handler = null)
        {
            void Resize(object sender, ValueChangedEventArgs e)
            {
                var count = counter.HasValue ? counter.Value : 0;
                while (list.Count > count)
                    list.RemoveAt(list.Count - 1);
                while (list.Count < count)
                    list.Add((T)creator(list.Count));
                handler?.Invoke(sender, e);
            }

            Resize(counter, new ValueChangedEventArgs(null, counter.Value));
            counter.ValueSet += Resize;
        }
    }

    public static class DatapointHelpers
    {
        /// <summary>Creates a value object that fits the port type of the datapoint.</summary>
        public static IValueObject CreateValueObjectFromDatapoint(INodeContext context, DataPointValueObject datapoint, string name)
        {
            var portType = datapoint.HasValue ? datapoint.Value.PortType : "ANY";
            return context.GetService<ITypeService>().CreateValueObject(portType, name);
        }
    }
}
