namespace BrameRo.Utilities.Classes.Layers
{
    /// <summary>
    /// A layer the program keeps for itself (a layer definition of type "system").
    /// </summary>
    public class LayerSystem : LayerBase
    {
        public LayerSystem(string name, string path)
        {
            Initialize(name, path);
        }

        public LayerSystem(IniReader project)
        {
            Initialize(project);
        }

        public override LayerType Type
        {
            get { return LayerType.System; }
        }
    }
}
