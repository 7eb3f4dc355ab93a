/*
 * Setting Model disposes any earlier worker and builds a new one, so Model must be set before
 * Recognize runs. Recognize averages blocks of the drawing into the input grid, runs the worker
 * and takes the top-scoring output index. OnDestroy disposes the worker.
 */
using Unity.Barracuda;
using UnityEngine;

namespace TalreLin.NumberRecognitionBox.NumberRecognizer
{
    /// <summary>
    /// Reads a handwritten digit with the digit model: the drawing is shrunk to the model's 28 x 28 grey input (ink 1, paper
    /// 0, top row first) and the digit is the class the model scores highest.
    /// </summary>
    public class NumberRecognizerBarracuda : MonoBehaviour
    {
        private const int Side = 28;

        private IWorker worker;

        public Model Model
        {
            set
            {
                worker?.Dispose();
                worker = WorkerFactory.CreateWorker(value);
            }
        }

        public int Recognize(Texture2D drawing)
        {
            var pixels = new float[Side * Side];
            // Integer division: a 280-pixel side gives blocks of 10, and any pixels beyond 28
            // whole blocks are never read.
            int blockX = drawing.width / Side;
            int blockY = drawing.height / Side;
            for (int row = 0; row < Side; row++)
            {
                for (int column = 0; column < Side; column++)
                {
                    float ink = 0;
                    for (int y = 0; y < blockY; y++)
                    {
                        for (int x = 0; x < blockX; x++)
                        {
                            // Texture row 0 is the bottom, so Side - 1 - row puts the top row
                            // first.
                            Color c = drawing.GetPixel(column * blockX + x, (Side - 1 - row) * blockY + y);
                            // Luminance weights turn white into 0 ink and black into 1.
                            ink += 1f - (0.299f * c.r + 0.587f * c.g + 0.114f * c.b);
                        }
                    }
                    // The block's mean: a 10 x 10 block with 50 black and 50 white pixels gives
                    // 0.5.
                    pixels[row * Side + column] = ink / (blockX * blockY);
                }
            }

            using (var input = new Tensor(1, Side, Side, 1, pixels))
            {
                worker.Execute(input);
            }
            Tensor output = worker.PeekOutput();
            int digit = 0;
            for (int i = 1; i < output.length; i++)
            {
                // Only a strictly higher score replaces the current best, so a tie keeps the lower
                // digit.
                if (output[i] > output[digit]) digit = i;
            }
            return digit;
        }

        private void OnDestroy()
        {
            worker?.Dispose();
        }
    }
}
