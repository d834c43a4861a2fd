/*
 * Document queries that the recipes' layer checks rest on. GetObjectsByLayers takes a layer's
 * full path such as "ixvirencfd::inlet" and collects the unlocked objects on that layer of the
 * active document; it reports false when the layer is missing or holds no unlocked object.
 * ObjectExistAttribute tells whether an object carries a non-empty user string under a key.
 */
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.DocObjects;

namespace DorroNex.Function
{
    public static class RhinoFunc
    {
        /// <summary>
        /// 按图层全路径获取未锁定的物件
        /// </summary>
        public static bool GetObjectsByLayers(string layerFullPath, out List<RhinoObject> rhinoObjects)
        {
            rhinoObjects = new List<RhinoObject>();
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            if (doc == null) return false;

            int layerIndex = doc.Layers.FindByFullPath(layerFullPath, -1);
            if (layerIndex < 0) return false;

            rhinoObjects.AddRange(doc.Objects.FindByLayer(doc.Layers[layerIndex]).Where(o => !o.IsLocked));
            return rhinoObjects.Count > 0;
        }

        /// <summary>
        /// 物件是否具有非空的自定义属性
        /// </summary>
        public static bool ObjectExistAttribute(string key, RhinoObject obj)
        {
            return !string.IsNullOrEmpty(obj.Attributes.GetUserString(key));
        }
    }
}
