/*
 * Colours every object that carries a chosen user-text attribute, so that objects sharing a value
 * share a colour. The command lists the UDFItem members and reads a number from the user. It turns
 * that number into a member name and uses the name as the user-string key. Two passes run over the
 * document objects. The first collects the distinct non-empty values; the second gives each object
 * its value's colour and commits it, so the colour table is complete before any object changes.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;
using System;
using static DorroNex.Common;
using System.Collections.Generic;
using System.Drawing;
using Rhino.DocObjects.Tables;
using DorroNex.Views;
using DorroNex;

namespace DorroNex.Commands
{
    public class Cmd_ColorByAttributeCommand : Command
    {
        public Cmd_ColorByAttributeCommand()
        {
            // Rhino只允许一个指令实例
            Instance = this;
        }

        ///<summary>The only instance of this command.</summary>
        public static Cmd_ColorByAttributeCommand Instance { get; private set; }

        public override string EnglishName => "ixviren_display_color";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // 显示可用的属性类型
            RhinoApp.WriteLine("可用的属性类型：");
            // Each name is parsed back to its member, so the printed number is the member's
            // underlying value, which is what the user types below.
            foreach (string attr in Enum.GetNames(typeof(UDFItem)))
            {
                UDFItem udf = (UDFItem)Enum.Parse(typeof(UDFItem), attr);
                RhinoApp.WriteLine($"{(int)udf}: {attr}");
            }

            // 创建获取整数的Get对象
            GetInteger getInteger = new GetInteger();
            getInteger.SetCommandPrompt($"请输入属性类型编号(1-{Enum.GetValues(typeof(UDFItem)).Length})");
            getInteger.SetDefaultInteger(1);
            getInteger.SetLowerLimit(1, false);
            // Input is limited to 1 through Common.attributeTypes.Count; GetInteger refuses values
            // outside that range before Number is read.
            getInteger.SetUpperLimit(Common.attributeTypes.Count, false);

            // 等待用户输入
            GetResult result = getInteger.Get();
            if (result != GetResult.Number)
                return Result.Cancel;

            // 获取用户的选择
            int indexAttribute = getInteger.Number();
            // A number that matches no member becomes its own digits as a string, and that string
            // then serves as the user-string key.
            string selectedAttribute = ((UDFItem)indexAttribute).ToString();
            
            // 获取所有对象
            var objects = doc.Objects;
            HashSet<string> uniqueValues = new HashSet<string>();
            
            // 收集选中属性的所有可能值
            foreach (var obj in objects)
            {
                string value = obj.Attributes.GetUserString(selectedAttribute);
                if (!string.IsNullOrEmpty(value))
                {
                    uniqueValues.Add(value);
                }
            }
            
            // 为每个唯一属性值生成随机颜色
            Dictionary<string, Color> valueToColor = new Dictionary<string, Color>();
            Random random = new Random();
            
            foreach (string value in uniqueValues)
            {
                // The upper bound of Next is exclusive, so each channel lies between 50 and 199
                // and alpha is 255; two values can still draw the same colour.
                Color randomColor = Color.FromArgb(
                    random.Next(50, 200),  // 避免太暗或太亮
                    random.Next(50, 200),
                    random.Next(50, 200)
                );
                valueToColor[value] = randomColor;
            }
            
            // 应用颜色
            int count = 0;
            foreach (var obj in objects)
            {
                string value = obj.Attributes.GetUserString(selectedAttribute);
                if (!string.IsNullOrEmpty(value) && valueToColor.ContainsKey(value))
                {
                    var attrs = obj.Attributes;
                    // Switching the colour source to the object is what makes ObjectColor show;
                    // without it the layer colour would still be drawn.
                    attrs.ColorSource = ObjectColorSource.ColorFromObject;
                    attrs.ObjectColor = valueToColor[value];
                    obj.CommitChanges();
                    count++;
                }
            }
            
            // 显示颜色对应关系
            RhinoApp.WriteLine("\n属性值与颜色对应关系：");
            foreach (var pair in valueToColor)
            {
                Color color = pair.Value;
                RhinoApp.WriteLine($"属性值: {pair.Key} => 颜色: R:{color.R} G:{color.G} B:{color.B}");
            }
            
            RhinoApp.WriteLine($"\n已为{count}个物件上色");
            
            // 刷新视图
            doc.Views.Redraw();
            
            return Result.Success;
        }
    }
}
