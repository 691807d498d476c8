// Does the logic engine's part for one node: creates it with the in-memory context, sets its ports,
// calls Startup() and Execute(), runs what the node scheduled, and prints every output port.
// Usage: LogicNodeHost.exe <NodeClass> [Port=value ...] [@address=value ...] [Port=address:PORTTYPE ...]
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using LogicModule.ObjectModel;
using LogicModule.ObjectModel.TypeSystem;

internal static class Program
{
    /// <summary>
    /// Addresses bound to data-point ports by SetPort, with repeats kept; Main prints the context's
    /// value of each distinct one after the run.
    /// </summary>
    private static readonly System.Collections.Generic.List<string> Addresses = new System.Collections.Generic.List<string>();

    private static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: LogicNodeHost <NodeClass> [Port=value ...] [@address=value ...]");
            return 2;
        }

        // Searches the note-node assembly and then the multi-node assembly; either a full or a
        // short class name matches, and the first hit wins if two classes share a short name.
        var nodeType = new[] { typeof(Selsatia.Logic.NoteNodes.NoteNode).Assembly, typeof(Selsatia.Logic.MultiNodes.MultiBase).Assembly }
            .SelectMany(a => a.GetTypes())
            .FirstOrDefault(t => t.FullName == args[0] || t.Name == args[0]);
        if (nodeType == null)
        {
            Console.Error.WriteLine($"unknown node class '{args[0]}'");
            return 2;
        }

        var context = new NodeContext();
        var node = (LogicNodeBase)Activator.CreateInstance(nodeType, context);

        foreach (var arg in args.Skip(1))
        {
            // Splits at the first '=' only, so a value may itself contain '='; '@1/2/3=21.5'
            // stores 21.5 as a double under '1/2/3'.
            var pair = arg.Split(new[] { '=' }, 2);
            if (pair[0].StartsWith("@"))
                context.DataPoints.SetValue(pair[0].Substring(1), Parse(pair[1]));
            else
                SetPort(node, pair[0], pair[1]);
        }

        // Ports and data points are set beforehand, so Startup already sees them.
        node.Startup();
        node.Execute();
        // Runs at most ten rounds, each sleeping until the earliest pending action is due and then
        // running every due one; actions still pending after the tenth round never run.
        for (var i = 0; i < 10 && context.Scheduler.Pending.Count > 0; i++)
        {
            var wait = context.Scheduler.Pending.Min(t => t.DueUtc) - DateTime.UtcNow;
            if (wait > TimeSpan.Zero)
                Thread.Sleep(wait);
            context.Scheduler.RunDueActions(DateTime.UtcNow);
        }

        foreach (var property in nodeType.GetProperties().Where(p => p.GetCustomAttribute<OutputAttribute>() != null))
        {
            var port = (IValueObject)property.GetValue(node);
            Console.WriteLine($"{port.Name} = {(port.HasValue ? port.Value : "(no value)")}");
        }
        foreach (var address in Addresses.Distinct())
            Console.WriteLine($"@{address} = {context.DataPoints.GetValue(address, null)}");
        return 0;
    }

    private static void SetPort(LogicNodeBase node, string name, string text)
    {
        // Looks through every public property's value and the IValueObject items of any non-string
        // collection, so ports held in lists are found too; the first port with the name wins.
        var port = node.GetType().GetProperties()
            .Select(p => p.GetValue(node))
            .SelectMany(v => v is IEnumerable list && !(v is string) ? list.OfType<IValueObject>() : new[] { v as IValueObject })
            .FirstOrDefault(p => p != null && p.Name == name)
            ?? throw new ArgumentException($"no port '{name}'");

        if (port is DataPointValueObject datapoint)
        {
            // Takes 'address' or 'address:TYPE', with ANY when no type follows: 'Out=1/2/3:BOOL'
            // binds '1/2/3' as BOOL with read and write access.
            var parts = text.Split(':');
            Addresses.Add(parts[0]);
            datapoint.Value = new DataPoint(parts[0], parts.Length > 1 ? parts[1] : "ANY", DataPointAccess.Read | DataPointAccess.Write);
        }
        else
            port.Value = port.PortType.Name == "ANY" ? Parse(text) : text;
    }

    private static object Parse(string text)
    {
        // Uses invariant culture, so '1.5' is 1.5 on any machine; a number is tried before a bool,
        // and other text is returned unchanged.
        if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
            return number;
        if (bool.TryParse(text, out var flag))
            return flag;
        return text;
    }
}
