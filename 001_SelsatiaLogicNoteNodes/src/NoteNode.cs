/*
 * A logic node whose only code of its own checks that its context is not null and keeps it in a
 * field.
 */
using LogicModule.Nodes.Helpers;
using LogicModule.ObjectModel;
namespace Selsatia.Logic.NoteNodes
{
    public class NoteNode : LogicNodeBase
    {
        private readonly INodeContext context;

        public NoteNode(INodeContext context)
            : base(context)
        {
            context.ThrowIfNull("context");
            this.context = context;
        }
    }
}
