/*
 * Labels each object that carries a chosen user-text attribute with a text annotation of its
 * value, placed at the centre of the object's bounding box. Labels from an earlier run are found
 * through a named group and deleted first. New labels join that group so the next run can remove
 * them. The order is: list the UDFItem members, read a number, clear old labels, check that some
 * object has the attribute, then create, group and commit one text per object.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using System;
using System.Drawing;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using static DorroNex.Common;

namespace DorroNex.Commands
{
    public class Cmd_ShowAttributeTextCommand : Command
    {
        /// <summary>
        /// Group name that links labels between runs; DeleteExistingTextAnnotations finds old
        /// labels only through it.
        /// </summary>
        private const string TextGroupName = "tgkAttributeTextGroup";

        public Cmd_ShowAttributeTextCommand()
        {
            // Rhino 只创建每个在插件中定义的指令类的一个实例，所以在静态属性中存储引用是安全的
            Instance = this;
        }

        ///<summary>命令的唯一实例。</summary>
        public static Cmd_ShowAttributeTextCommand Instance { get; private set; }

        public override string EnglishName => "ixviren_showAttributes";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // 显示可用的属性类型
            RhinoApp.WriteLine("可用的属性类型：");
            foreach (UDFItem attr in Enum.GetValues(typeof(UDFItem)))
            {
                RhinoApp.WriteLine($"{(int)attr}: {attr.ToString()}");
            }

            // 创建获取整数的Get对象
            GetInteger getInteger = new GetInteger();
            getInteger.SetCommandPrompt($"请输入属性类型编号(1-{attributeTypes.Count})");
            getInteger.SetDefaultInteger(1);
            getInteger.SetLowerLimit(1, false);
            // Accepted input runs from 1 to the number of UDFItem members.
            getInteger.SetUpperLimit(Enum.GetValues(typeof(UDFItem)).Length, false);

            // 等待用户输入
            GetResult result = getInteger.Get();
            if (result != GetResult.Number)
                return Result.Cancel;

            // 在开始显示新的属性文本前，先删除之前的文本注释
            DeleteExistingTextAnnotations(doc);

            // 获取用户的选择
            int indexAttribute = getInteger.Number();
            string selectedAttribute = ((UDFItem)indexAttribute).ToString();

            // 获取所有对象
            var objects = doc.Objects;
            bool hasAttribute = false;

            // 检查是否有具有所选属性的对象
            foreach (var obj in objects)
            {
                var attribute = obj.Attributes.GetUserString(selectedAttribute);
                if (!string.IsNullOrEmpty(attribute))
                {
                    hasAttribute = true;
                    break;
                }
            }

            if (!hasAttribute)
            {
                RhinoApp.WriteLine("没有找到具有所选属性的对象。");
                return Result.Success;
            }

            // 创建组管理
            int groupIndex = doc.Groups.Add(TextGroupName);

            // 为每个对象添加文本
            foreach (var obj in objects)
            {
                var attribute = obj.Attributes.GetUserString(selectedAttribute);
                if (!string.IsNullOrEmpty(attribute))
                {
                    // 获取对象的边界框和中心点
                    BoundingBox bbox = obj.Geometry.GetBoundingBox(true);
                    Point3d center = bbox.Center;

                    // 计算一个合理的文字高度
                    double objectSize = bbox.Diagonal.Length;
                    double textHeight = objectSize * 0.05;  // 默认为物体对角线长度的5%
                    double minHeight = doc.ModelAbsoluteTolerance * 100;  // 最小文字高度
                    double maxHeight = objectSize * 0.2;  // 最大文字高度为物体大小的20%
                    // Height is 5% of the box diagonal, kept between 100 times the absolute
                    // tolerance and 20% of the diagonal. Example: with tolerance 0.001, a diagonal
                    // of 10 gives 0.5, which lies within 0.1 to 2; a diagonal of 1 gives 0.05,
                    // which is raised to 0.1. When 20% of the diagonal is below the minimum, the
                    // outer Max lets the minimum win.
                    textHeight = Math.Max(minHeight, Math.Min(maxHeight, textHeight));

                    RhinoApp.WriteLine($"创建文字: {attribute} 在位置: {center}, 高度: {textHeight}");

                    // 创建基准面
                    Plane plane = new Plane(center, Vector3d.ZAxis);

                    // 创建文字注释
                    TextEntity textEntity = new TextEntity();
                    textEntity.PlainText = attribute;
                    textEntity.Plane = plane;
                    textEntity.TextHeight = textHeight;
                    textEntity.Justification = TextJustification.Center;
                    
                    // The white mask is drawn behind the text with a margin of a tenth of the text
                    // height, keeping the label legible over geometry.
                    textEntity.MaskEnabled = true;  // 启用背景遮罩
                    textEntity.MaskColor = Color.White;  // 设置遮罩颜色为白色
                    textEntity.MaskOffset = textHeight * 0.1;  // 设置遮罩偏移

                    // 设置文本样式
                    textEntity.FontIndex = doc.Fonts.FindOrCreate("Arial", false, false);

                    // 添加文字到文档
                    Guid textId = doc.Objects.Add(textEntity);
                    RhinoApp.WriteLine($"文字对象ID: {textId}");

                    if (textId != Guid.Empty)
                    {
                        // 确保对象已添加并获取RhinoObject
                        var textObj = doc.Objects.Find(textId);
                        if (textObj != null)
                        {
                            // 添加到组
                            textObj.Attributes.AddToGroup(groupIndex);
                            textObj.CommitChanges();
                            RhinoApp.WriteLine("文字对象已添加到组");
                        }
                        else
                        {
                            RhinoApp.WriteLine("无法找到已创建的文字对象");
                        }
                    }
                    else
                    {
                        RhinoApp.WriteLine("文字对象创建失败");
                    }
                }
            }

            // 刷新视图
            doc.Views.Redraw();
            return Result.Success;
        }

        // 删除现有的文本注释
        private void DeleteExistingTextAnnotations(RhinoDoc doc)
        {
            // 查找之前使用的组
            int groupIndex = doc.Groups.Find(TextGroupName);

            // Find returns a negative index when no group has the name, as on the first run, and
            // then nothing is deleted.
            if (groupIndex >= 0)
            {
                var groupObjects = doc.Objects.FindByGroup(groupIndex);
                if (groupObjects != null)
                {
                    // 删除组中的所有对象
                    foreach (var obj in groupObjects)
                    {
                        doc.Objects.Delete(obj, true);
                    }
                }
                doc.Groups.Delete(groupIndex);
            }

            doc.Views.Redraw();
        }
    }
}
