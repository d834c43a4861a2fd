/*
 * Hands every object's colour back to its layer by setting the colour source to the layer. Only
 * objects whose source differed are committed, the number changed is printed and the views are
 * redrawn.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;

namespace DorroNex.Commands
{
    public class Command_ResetObjectColorCommand : Command
    {
        public Command_ResetObjectColorCommand()
        {
            // Rhino 只创建每个在插件中定义的指令类的一个实例，所以在静态属性中存储引用是安全的
            Instance = this;
        }

        ///<summary>命令的唯一实例。</summary>
        public static Command_ResetObjectColorCommand Instance { get; private set; }

        ///<returns>显示在 Rhino 命令行上的指令名称。</returns>
        public override string EnglishName => "ixviren_recolor";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            var objects = doc.Objects;
            int count = 0;
            
            foreach (var obj in objects)
            {
                var attrs = obj.Attributes;
                // The check skips objects that already use the layer colour, so the count covers
                // only changed objects; the stored ObjectColor itself is left as it is.
                if (attrs.ColorSource != ObjectColorSource.ColorFromLayer)
                {
                    attrs.ColorSource = ObjectColorSource.ColorFromLayer;
                    obj.CommitChanges();
                    count++;
                }
            }
            
            RhinoApp.WriteLine($"已重置 {count} 个物件的颜色为图层默认颜色");
            
            // 刷新视图以显示更改
            doc.Views.Redraw();
            
            return Result.Success;
        }
    }
}
