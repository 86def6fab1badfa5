/*
 * A layer that always reports its type as static, initialized through the inherited Initialize
 * overloads from a name and path or from a project reader.
 */
using System;

namespace BrameRo.Utilities.Classes.Layers
{
    public class LayerStatic : LayerBase
    {
        #region public methods

        public LayerStatic() { }
        public LayerStatic(string name, string path) { Initialize(name, path); }
        public LayerStatic(IniReader project) { Initialize(project); }

        #endregion public methods

        /// <summary>
        /// Fixed for every instance, whichever constructor created it.
        /// </summary>
        public override LayerType Type
        { get { return LayerType.Static; } }
    }
}
