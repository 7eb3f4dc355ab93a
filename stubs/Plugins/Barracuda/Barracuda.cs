// Stand-in for Unity Barracuda (Unity.Barracuda): the model asset, its loader, tensors and a worker; no neural network is built or run here:
// the worker keeps the input it was asked to run on and answers with an all-zero output of the model's ten classes.
using System;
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

    /// <summary>A batch x height x width x channels block of floats, in that order.</summary>
    public class Tensor : IDisposable
    {
        private readonly float[] data;

        public Tensor(int n, int h, int w, int c, float[] srcData)
        {
            batch = n;
            height = h;
            width = w;
            channels = c;
            data = (float[])srcData.Clone();
        }

        public Tensor(int n, int c) : this(n, 1, 1, c, new float[n * c]) { }

        public int batch { get; }
        public int height { get; }
        public int width { get; }
        public int channels { get; }
        public int length => data.Length;

        public float this[int index] => data[index];

        public float[] ToReadOnlyArray() => (float[])data.Clone();

        public void Dispose() { }
    }

    public interface IWorker : IDisposable
    {
        void Execute(Tensor input);

        Tensor PeekOutput();
    }

    public static class WorkerFactory
    {
        public static IWorker CreateWorker(Model model) => new Worker(model);

        /// <summary>The input of the last run of any worker, for a test to look at.</summary>
        public static Tensor LastInput { get; private set; }

        private class Worker : IWorker
        {
            private readonly Model model;
            private Tensor output;

            public Worker(Model model)
            {
                this.model = model;
            }

            public void Execute(Tensor input)
            {
                LastInput = input;
                float ink = 0;
                for (int i = 0; i < input.length; i++) ink += input[i];
                Debug.Log($"Barracuda: model {model.Name} asked to run on a {input.batch}x{input.height}x{input.width}x{input.channels} input (ink {ink:0.#}; not run here)");
                output = new Tensor(1, 10);
            }

            public Tensor PeekOutput() => output;

            public void Dispose() { }
        }
    }
}
