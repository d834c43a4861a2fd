/*
 * Builds a two-level layer tree from layerDic2. Each distinct first part of a key becomes a black
 * top-level layer, and each second part becomes a coloured child under it. Parents are created in
 * a first pass so the second pass can look them up by name and set ParentLayerId. Layers that
 * already exist by name are skipped, so a second run adds nothing; the number of new layers is
 * printed.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DorroNex.Commands
{
    public class Command_QuickAddLayer : Command
    {
        // B端图层信息
        [System.Obsolete]
        public Dictionary<string, Color> layerDic = new Dictionary<string, Color>
        {
            {"window", Color.Aqua},
            {"door", Color.Gray},
            {"inlet", Color.Yellow},
            {"outlet", Color.Blue},
            {"room", Color.Gray},
            {"sunhour_context", Color.FromArgb(125, Color.Purple)},
            {"sunhour_target", Color.FromArgb(125, Color.Gray)},
            {"sunhour_ground", Color.FromArgb(125, Color.Yellow)},
            {"wall", Color.OrangeRed},
            {"shade", Color.MediumPurple},
            {"aperture", Color.FromArgb(125, Color.Blue)},
            {"face", Color.FromArgb(125, Color.Orange)},
            {"pv", Color.FromArgb(100, Color.MediumPurple)}
        };

        /// <summary>
        /// Keys are (parent, child) layer names and values are the child's colour; the FromArgb
        /// entries carry an alpha of 125 or 100 along with the named colour. Example:
        /// ("ixvirenbem", "room") yields a grey layer named room under ixvirenbem.
        /// </summary>
        public Dictionary<(string, string), Color> layerDic2 = new Dictionary<(string, string), Color>
        {
            {("ixvirencfd", "inlet"), Color.Yellow},
            {("ixvirencfd", "outlet"), Color.Blue},
            {("ixvirencfd", "wall"), Color.OrangeRed},
            {("ixvirenlbt", "context"), Color.FromArgb(125, Color.Purple)},
            {("ixvirenlbt", "target"), Color.FromArgb(125, Color.Gray)},
            {("ixvirenlbt", "ground"), Color.FromArgb(125, Color.Yellow)},
            {("ixvirenbem", "room"), Color.Gray},
            {("ixvirenbem", "window"), Color.Aqua},
            {("ixvirenbem", "door"), Color.Gray},
            {("ixvirenbem", "shade"), Color.MediumPurple},
            {("ixvirenbem", "aperture"), Color.FromArgb(125, Color.Blue)},
            {("ixvirenbem", "face"), Color.FromArgb(125, Color.Orange)},
            {("ixvirenbem", "pv"), Color.FromArgb(100, Color.MediumPurple)},
            {("ixvirendefalut", "defalut"), Color.Black}
        };

        public Command_QuickAddLayer()
        {
            // Rhino only creates one instance of each command class defined in a
            // plug-in, so it is safe to store a reference in a static property.
            Instance = this;
        }

        ///<summary>The only instance of this command.</summary>
        public static Command_QuickAddLayer Instance { get; private set; }

        public override string EnglishName => "ixviren_addlayers";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            int add = 0;
            // 获取所有唯一的父图层名称
            var parentLayers = layerDic2.Select(x => x.Key.Item1).Distinct().ToList();

            // 先创建所有父图层
            foreach (string layerName in parentLayers)
            {
                Layer layer = doc.Layers.FindName(layerName);
                if (layer != null) continue;
                
                Layer newLayer = new Layer
                {
                    Name = layerName,
                    Color = Color.Black
                };
                // Layers.Add returns the new layer's index, or -1 when it fails, so only real
                // additions are counted.
                int result = doc.Layers.Add(newLayer);
                if (result != -1)
                {
                    add++;
                }
            }

            // 再创建子图层
            foreach (var item in layerDic2)
            {
                string parentLayerName = item.Key.Item1;
                string childLayerName = item.Key.Item2;
                Color color = item.Value;

                var parentLayer = doc.Layers.FindName(parentLayerName);
                if (parentLayer == null) continue;

                string layerName = childLayerName ?? "";
                // The child is looked up by its bare name across the whole layer table, not under
                // its parent, so a layer of the same name anywhere stops it from being created.
                var layer = doc.Layers.FindName(layerName);
                if (layer != null) continue;

                Layer newLayer = new Layer
                {
                    Name = layerName,
                    Color = color,
                    ParentLayerId = parentLayer.Id
                };
                int result = doc.Layers.Add(newLayer);
                if (result != -1)
                {
                    add++;
                }
            }

            RhinoApp.WriteLine($"{add} Layers created!.");
            return Result.Success;
        }
    }
}
