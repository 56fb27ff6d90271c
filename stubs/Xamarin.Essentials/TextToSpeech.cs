// Stand-in for Xamarin.Essentials' TextToSpeech (the served package's netstandard build only throws):
// the voice is a line on the terminal, and speaking takes a time that grows with the words.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class TextToSpeech
    {
        public static Task SpeakAsync(string text, CancellationToken cancelToken = default)
        {
            Console.WriteLine("voz: " + text);
            int palabras = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Length;
            return Task.Delay(TimeSpan.FromMilliseconds(150 * palabras), cancelToken);
        }
    }
}
