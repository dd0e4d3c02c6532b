// Loads the pictures named on the command line, drops the ones that are identical
// to an earlier one and writes the rest as unique0.png, unique1.png, ...
using System;
using RedshiftCS;

namespace RedshiftExample
{
    static class Program
    {
        static void Main(string[] args)
        {
            BSImageCollection images = new BSImageCollection();
            foreach (string filename in args)
            {
                images.Add(BSImage.LoadImage(filename));
            }
            int read = images.Count;
            images.DeleteIdenticalImages();
            images.Export("unique", ".png");
            Console.WriteLine("read " + read + " images, wrote " + images.Count);
        }
    }
}
