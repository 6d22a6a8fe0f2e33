/*
 * Builds a square heightmap with the diamond-square method and can render it as a greyscale
 * texture. The side is 2^scale + 1 cells. All four corners start at height, and each pass adds
 * noise whose amplitude halves. The square step wraps its samples around the edges and copies edge
 * values to the opposite side, so the map tiles, which matches the texture's Repeat wrap mode.
 */
using System;
using UnityEngine;

public class DiamondSquare {
    /// <summary>
    /// Writes each height into the red, green and blue channels. Pixel (x, y) goes to index y·size
    /// + x, in row-major order.
    /// </summary>
    public static Texture2D CreateTexture(int scale, System.Random random = null) {
        if (random == null) {
            random = new System.Random();
        }

        var pixels = Create(scale, random);

        // scale 3 gives 2^3 + 1 = 9 pixels per side, the same size Create uses.
        int size = (int) Mathf.Pow(2, scale) + 1;

        Texture2D texture = new Texture2D(size, size);
        texture.wrapMode = TextureWrapMode.Repeat;

        var colors = new Color[size * size];

        for (int y = 0; y < size; y++) {
            for (int x = 0; x < size; x++) {
                colors[(y * size) + x] = new Color(pixels[x, y], pixels[x, y], pixels[x, y]);
            }
        }

        texture.SetPixels(colors);
        texture.Apply();

        return texture;
    }

    public static float[,] Create(int scale, System.Random random = null, float height = 0.5f) {
        if (random == null) {
            random = new System.Random();
        }

        // Noise amplitude, halved at the end of every pass.
        float range = 0.5f;

        int size = (int) Mathf.Pow(2, scale) + 1;

        var pixels = new float[size, size];

        pixels[0, 0] = height;
        pixels[0, size - 1] = height;
        pixels[size - 1, 0] = height;
        pixels[size - 1, size - 1] = height;

        // Step sizes for size 9 are 8, 4 and 2. Each pass fills the midpoints at half the step.
        for (int step = size - 1; step >= 2; step /= 2) {
            int halfstep = step / 2;
            
            // Diamond Step
            for (int x = 0; x < (size - 1); x += step) {
                for (int y = 0; y < (size - 1); y += step) {

                    // Sums the four corners of the square. A negative sum is clamped to 0 before
                    // averaging.
                    float avg = pixels[x, y] + pixels[x + step, y] + pixels[x, y + step] + pixels[x + step, y + step];
                    if (avg < 0) {
                        avg = 0;
                    }
                    avg /= 4;

                    pixels[x + halfstep, y + halfstep] = avg + Range(-range, range, random);
                }
            }

            // Square Steps
            for (int x = 0; x < (size - 1); x += halfstep) {
                // Alternates columns: with step 4 and halfstep 2, x = 0 gives offset 2 (y = 2, 6)
                // and x = 2 gives offset 0 (y = 0, 4).
                int offset = (x + halfstep) % step;

                for (int y = offset; y < (size - 1); y += step) {
                    float avg = 0;
                    // The neighbour indices wrap modulo size − 1. For size 9, halfstep 2 and x =
                    // 0, the left sample reads column (0 − 2 + 8) % 8 = 6.
                    avg += pixels[(x - halfstep + size - 1) % (size - 1), y];
                    avg += pixels[(x + halfstep) % (size - 1), y];
                    avg += pixels[x, (y + halfstep) % (size - 1)];
                    avg += pixels[x, (y - halfstep + size - 1) % (size - 1)];

                    if (avg < 0) {
                        avg = 0;
                    }

                    avg /= 4;

                    avg += Range(-range, range, random);

                    pixels[x, y] = avg;

                    // Copies values on the x = 0 and y = 0 edges to the opposite edges so both
                    // sides of the seam match.
                    if (x == 0) {
                        pixels[size - 1, y] = avg;
                    }

                    if (y == 0) {
                        pixels[x, size - 1] = avg;
                    }
                }
            }

            range *= 0.5f;
        }

        return pixels;
    }

    /// <summary>
    /// Returns min plus a NextDouble fraction of the span, so the result lies in [min, max).
    /// </summary>
    private static float Range(float min, float max, System.Random random) {
        float d = max - min;
        return min + (float) (d * random.NextDouble());
    }
}
