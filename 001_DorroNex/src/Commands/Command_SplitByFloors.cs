/*
 * Cuts the first selected solid into horizontal floor slices that follow the storey pattern in its
 * FloorInf user string. RunCommand takes the selection, turns a Brep or Extrusion into a Brep, and
 * parses FloorInf into count and height pairs for SplitBrepByFloors. That method turns the pairs
 * into slice heights and intersects the solid with one tall box per slice, from the bottom up.
 * Each piece is added with the source's attributes plus a FloorNumber, and the source is hidden.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Input.Custom;
using System.Runtime;

namespace DorroNex.Commands
{
    public class Command_SplitByFloors : Command
    {
        public Command_SplitByFloors()
        {
            // Rhino 只创建每个在插件中定义的指令类的一个实例，所以在静态属性中存储引用是安全的
            Instance = this;
        }

        ///<summary>命令的唯一实例。</summary>
        public static Command_SplitByFloors Instance { get; private set; }

        /// <summary>
        /// The floor number of each piece that SplitBrepByFloors returns, in the same order.
        /// </summary>
        private readonly List<int> pieceFloorNumbers = new List<int>();

        ///<returns>显示在 Rhino 命令行上的指令名称。</returns>
        public override string EnglishName => "ixviren_splitbyfloors";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ObjRef[] objrefs = null;

            // 尝试使用预选对象
            GetObject go = new GetObject();
            go.SetCommandPrompt("Using pre-selected objects");
            go.EnablePreSelect(true, true);
            // GetMultiple(0, 0) accepts any number of objects, and with pre-selection enabled,
            // objects that are already selected are taken without a prompt.
            go.GetMultiple(0, 0);
            if (go.ObjectCount > 0)
            {
                objrefs = go.Objects();
            }

            // 如果没有预选对象，尝试获取选中的对象
            if ((objrefs == null || objrefs.Length == 0))
            {
                RhinoApp.WriteLine("Please select objects in Rhino or use the Select Objects button.", "No Objects Selected");
                return Result.Failure;
            }

            // 获取Brep或Extrude对象
            GeometryBase geo = objrefs[0].Geometry();
            if (geo == null) return Result.Failure;
            
            Brep brep = null;
            if (geo is Brep)
            {
                brep = geo as Brep;
            }
            else if (geo is Extrusion)
            {
                Extrusion extr = geo as Extrusion;
                // An Extrusion is turned into a Brep because the slicing works on Breps only.
                brep = extr.ToBrep();
            }
            else
            {
                RhinoApp.WriteLine("错误：所选实体不是Brep或Extrude类型");
                return Result.Failure;
            }

            // 获取FloorInf属性
            var floorInfValue = objrefs[0].Object().Attributes.GetUserString("FloorInf");
            if (string.IsNullOrEmpty(floorInfValue))
            {
                RhinoApp.WriteLine("错误：所选实体没有FloorInf自定义属性");
                return Result.Failure;
            }

            RhinoApp.WriteLine("读取到FloorInf属性值: " + floorInfValue);

            // 解析FloorInf属性
            var floorInfos = ParseFloorInf(floorInfValue);
            if (floorInfos == null || floorInfos.Count == 0)
            {
                RhinoApp.WriteLine("错误：无法解析FloorInf属性值");
                return Result.Failure;
            }

            // 按照FloorInf属性，开始平切Brep
            RhinoApp.WriteLine($"开始切分实体，实体边界框: {brep.GetBoundingBox(true)}");
            var splitBreps = SplitBrepByFloors(RhinoDoc.ActiveDoc, brep, floorInfos);
            
            if (splitBreps == null || splitBreps.Count == 0)
            {
                RhinoApp.WriteLine("错误：无法按楼层划分实体");
                return Result.Failure;
            }

            RhinoApp.WriteLine($"成功切分出 {splitBreps.Count} 个楼层");

            // 将切分后的Brep添加到Rhino文档
            int pieceIndex = 0;
            foreach (var newBrep in splitBreps)
            {
                // Each slice gets a copy of the source object's attributes, so it keeps FloorInf
                // and other user text. It then gets the FloorNumber of its level, counting from 1
                // in bottom-to-top order; the pieces of one level share it, and empty levels are
                // skipped, so the numbers count the levels that hold pieces, not planned levels.
                Guid newObjectId = doc.Objects.AddBrep(newBrep, objrefs[0].Object().Attributes);
                RhinoObject newObject = doc.Objects.Find(newObjectId);
                
                // 复制原始对象的属性
                newObject.Attributes.SetUserString("FloorNumber", pieceFloorNumbers[pieceIndex].ToString());
                newObject.CommitChanges();
                pieceIndex++;
            }

            // 隐藏原始对象
            doc.Objects.Hide(objrefs[0].Object(), false);
            doc.Views.Redraw();

            RhinoApp.WriteLine($"成功将实体划分为{splitBreps.Count}个楼层");
            return Result.Success;
        }

        // 解析FloorInf属性值
        private List<FloorInfo> ParseFloorInf(string floorInfStr)
        {
            try 
            {
                // 移除空格和中括号
                string cleanStr = floorInfStr.Replace(" ", "").Replace("[", "").Replace("]", "");
                
                // 按逗号分割
                string[] parts = cleanStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                List<FloorInfo> result = new List<FloorInfo>();
                
                foreach (string part in parts)
                {
                    // 使用正则表达式解析:格式为[数量]@[高度]
                    var match = System.Text.RegularExpressions.Regex.Match(part, @"^(\d*)@(\d+(?:\.\d+)?)$");
                    if (!match.Success)
                    {
                        RhinoApp.WriteLine("错误：无法解析部分 '" + part + "'，格式应为[数量]@[高度]");
                        return null;
                    }
                    
                    string countStr = match.Groups[1].Value;
                    string heightStr = match.Groups[2].Value;
                    
                    if (string.IsNullOrEmpty(heightStr))
                    {
                        RhinoApp.WriteLine("错误：部分 '" + part + "' 缺少高度值");
                        return null;
                    }
                    
                    // Invariant culture makes the dot the decimal separator whatever the system
                    // locale is.
                    double height = double.Parse(heightStr, System.Globalization.CultureInfo.InvariantCulture);
                    // A count too large for int throws, and the catch turns that into null.
                    int count = string.IsNullOrEmpty(countStr) ? -1 : int.Parse(countStr);
                    
                    result.Add(new FloorInfo 
                    { 
                        Count = count, 
                        Height = height 
                    });
                }

                return result;
            }
            catch (Exception ex)
            {
                RhinoApp.WriteLine("解析FloorInf时出错: " + ex.Message);
                return null;
            }
        }

        // 按楼层切分Brep
        private List<Brep> SplitBrepByFloors(RhinoDoc doc, Brep originalBrep, List<FloorInfo> floorInfos)
        {
            if (originalBrep == null || !originalBrep.IsValid) return null;

            BoundingBox bbox = originalBrep.GetBoundingBox(true);
            double entityHeight = bbox.Max.Z - bbox.Min.Z;
            double tolerance = doc.ModelAbsoluteTolerance; 

            if (entityHeight <= tolerance) return null;

            // cumulative sums the fixed storeys so that an open-ended entry fills only what is
            // left above them.
            double cumulative = 0.0;
            List<double> slicingHeights = new List<double>();
            
            for (int i = 0; i < floorInfos.Count; i++)
            {
                var floorInfo = floorInfos[i];
                // An entry with a positive count adds that many storeys of its height. Any other
                // count, 0 included, fills the rest and ends the loop, so later entries are
                // ignored.
                if (floorInfo.Count > 0)
                {
                    for (int j = 0; j < floorInfo.Count; j++)
                    {
                        slicingHeights.Add(floorInfo.Height);
                        cumulative += floorInfo.Height;
                    }
                }
                else
                {
                    double remainingAfterCumulative = entityHeight - cumulative;
                    if (slicingHeights.Count == 0) remainingAfterCumulative = entityHeight;
                    if (remainingAfterCumulative > tolerance)
                    {
                        // The fill count is the floor of the remaining height over the storey
                        // height, at least one. Example: a solid 12 high with "3@3, @2.5" leaves 3
                        // after 9, so one 2.5 storey is added, and it later stretches from 9 to
                        // 12.
                        int autoCount = (int)Math.Floor(remainingAfterCumulative / floorInfo.Height);
                        if (autoCount < 1) autoCount = 1;
                        for (int k = 0; k < autoCount; k++) slicingHeights.Add(floorInfo.Height);
                    }
                    break;
                }
            }

            if (slicingHeights.Count == 0 && floorInfos.Count == 1)
            {
                double h = floorInfos[0].Height;
                int autoCount = (int)Math.Floor(entityHeight / h);
                if (autoCount < 1) autoCount = 1;
                for (int k = 0; k < autoCount; k++) slicingHeights.Add(h);
            }

            if (slicingHeights.Count == 0) return null;

            RhinoApp.WriteLine($"计划切分 {slicingHeights.Count} 层"); 

            List<Brep> splitBreps = new List<Brep>();
            pieceFloorNumbers.Clear();
            double currentZ = bbox.Min.Z;

            for (int i = 0; i < slicingHeights.Count; i++)
            {
                // Slices stack from the bottom of the box, and the last one always ends at the top
                // of the box. Example: a solid 10 high with "3@3" gives slice tops at 3, 6 and 10.
                double levelTopZ = currentZ + slicingHeights[i];
                if (i == slicingHeights.Count - 1) levelTopZ = bbox.Max.Z; // 确保顶部不被切掉

                // 使用足够大的尺寸确保包围整个Brep
                double size = Math.Max((bbox.Max.X - bbox.Min.X), (bbox.Max.Y - bbox.Min.Y)) * 2.0;
                Point3d center = new Point3d(
                    (bbox.Min.X + bbox.Max.X) * 0.5, 
                    (bbox.Min.Y + bbox.Max.Y) * 0.5, 
                    0);

                BoundingBox sliceBox = new BoundingBox(
                    center.X - size, center.Y - size, currentZ,
                    center.X + size, center.Y + size, levelTopZ);

                Brep sliceBrep = Brep.CreateFromBox(sliceBox);
                if (sliceBrep == null) 
                { 
                    // A box that cannot be built skips the level without advancing currentZ, so
                    // the next slice starts at the same height.
                    continue; 
                }

                // Every valid intersection result is kept, so a level that cuts the solid into
                // several separate pieces (two wings, say) keeps them all under one floor number.
                Brep[] intersected = Brep.CreateBooleanIntersection(
                    new Brep[] { originalBrep }, 
                    new Brep[] { sliceBrep }, 
                    tolerance);

                if (intersected != null && intersected.Length > 0 && intersected[0].IsValid)
                {
                    Brep[] pieces = intersected.Where(b => b.IsValid).ToArray();
                    splitBreps.AddRange(pieces);
                    int floorNumber = pieceFloorNumbers.Count == 0 ? 1 : pieceFloorNumbers[pieceFloorNumbers.Count - 1] + 1;
                    pieceFloorNumbers.AddRange(Enumerable.Repeat(floorNumber, pieces.Length));
                    RhinoApp.WriteLine($"第 {i + 1} 层提取成功: Z={currentZ:F3} ~ {levelTopZ:F3}");
                }
                else
                {
                    RhinoApp.WriteLine($"第 {i + 1} 层无几何（可能该高度无实体）");
                }

                currentZ = levelTopZ;
            }

            // 保证至少有一块返回
            splitBreps = splitBreps.Where(b => b != null && b.IsValid).ToList();
            // When no slice succeeds, a copy of the whole solid is returned, so RunCommand adds
            // one piece rather than failing.
            if (splitBreps.Count == 0)
            {
                splitBreps.Add(originalBrep.DuplicateBrep());
                pieceFloorNumbers.Add(1);
            }

            return splitBreps;
        }
    }

    // 楼层信息类
    public class FloorInfo
    {
        /// <summary>
        /// Number of storeys of this height; the parser sets -1 when the count is omitted, and any
        /// value below 1 means fill the remaining height.
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// Height of one storey, in model units.
        /// </summary>
        public double Height { get; set; }
    }
}
