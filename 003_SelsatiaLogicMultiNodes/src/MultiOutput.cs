/*
 * Passes the string received on its single input straight through as the node's configuration
 * text, returning an empty string while no value has arrived.
 */
using LogicModule.ObjectModel;
using LogicModule.ObjectModel.TypeSystem;
using System;

namespace Selsatia.Logic.MultiNodes
{
     public class MultiOutput : OutputBase
     {
          [Input(DisplayOrder = 1, InitOrder = 1, IsDefaultShown = true, IsRequired = true)]
          public StringValueObject Input { get; }

          public MultiOutput(INodeContext context) : base(context)
          {
               Input = typeService.CreateString("STRING", "Input", default(string));
          }
          /// <summary>
          /// Exceptions from base.Execute are logged and swallowed here, so a failed run does not
          /// reach the caller.
          /// </summary>
          public override void Execute()
          {
               try
               {
                    base.Execute();
               }
               catch (Exception ex)
               {
                    Console.WriteLine($"Exception in Execute() '{ex.Message}'.");
                    Console.WriteLine(ex.ToString());
               }
          }

          public override string GetConfig()
          {
               if (Input.HasValue)
                    return Input.Value;

               return string.Empty;
          }
     }
}
