// Stand-in for Unity Barracuda (Unity.Barracuda): the model asset and its loader; no neural network is built or run here.
using UnityEngine;

namespace Unity.Barracuda
{
    public class NNModel : ScriptableObject
    {
    }

    public class Model
    {
        public Model(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public static class ModelLoader
    {
        public static Model Load(NNModel model)
        {
            var name = model != null ? model.name : "(none)";
            Debug.Log($"Barracuda: model {name} loaded (not run here)");
            return new Model(name);
        }
    }
}
