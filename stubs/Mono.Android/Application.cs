// Stand-in for Mono.Android: only Application.Context.Assets.Open, which reads Assets/<name>
// beside the running program instead of the APK's assets folder.
using System;
using System.IO;
using Android.Content;
using Android.Content.Res;

namespace Android.App
{
    public class Application
    {
        public static Context Context { get; } = new Context();
    }
}

namespace Android.Content
{
    public class Context
    {
        public AssetManager Assets { get; } = new AssetManager();
    }
}

namespace Android.Content.Res
{
    public class AssetManager
    {
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
    }
}
