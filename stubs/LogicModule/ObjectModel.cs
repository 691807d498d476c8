// Stand-in for the logic engine's node SDK (LogicModule.ObjectModel): the node base class, the node context
// and the port attributes. The engine itself is not rebuilt; NodeContext in Hosting.cs plays its part.
using System;

namespace LogicModule.ObjectModel
{
    public interface INodeContext
    {
        T GetService<T>();
    }

    public abstract class LogicNodeBase
    {
        protected LogicNodeBase(INodeContext context)
        {
        }

        public virtual void Startup()
        {
        }

        public virtual void Execute()
        {
        }

        public virtual string Localize(string language, string key)
        {
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ParameterAttribute : Attribute
    {
        public int DisplayOrder { get; set; }
        public int InitOrder { get; set; }
        public bool IsDefaultShown { get; set; }
        public bool IsRequired { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class InputAttribute : Attribute
    {
        public int DisplayOrder { get; set; }
        public int InitOrder { get; set; }
        public bool IsDefaultShown { get; set; }
        public bool IsRequired { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class OutputAttribute : Attribute
    {
        public int DisplayOrder { get; set; }
        public bool IsDefaultShown { get; set; }
        public bool IsRequired { get; set; }
    }
}
