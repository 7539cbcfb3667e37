// Stand-in for the ACTKool editor and the XACT tool: writes the sample project (shared/sample-project.md) as the
// compiled content the game reads: ProjectData.xnb, PlugIn/Type<Name>.xnb, Module/Image and Module/Font assets, and
// the XACT files Module/Audio.xgs, BGM.xsb/.xwb, SE.xsb/.xwb. The sprite fonts are built from Fonts/*.spritefont.
using System;
using System.IO;

namespace ContentWriter
{
    /// <summary>
    /// Writes the sample project into the Content folder given on the command line.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: ContentWriter <Content folder>");
                return 2;
            }
            string contentDir = args[0];
            Directory.CreateDirectory(contentDir);
            CopySpriteFonts(Path.Combine(AppContext.BaseDirectory, "Content"), contentDir);
            SampleProject.Write(contentDir);
            Xact.WriteAudio(Path.Combine(contentDir, "Module"), SampleProject.BGMCues, SampleProject.SECues);
            return 0;
        }

        /// <summary>
        /// Copies the sprite fonts built from Fonts/*.spritefont (Kootenay, Exit and the font items' fonts).
        /// </summary>
        static void CopySpriteFonts(string fontDir, string contentDir)
        {
            foreach (string file in Directory.GetFiles(fontDir, "*.xnb", SearchOption.AllDirectories))
            {
                string target = Path.Combine(contentDir, Path.GetRelativePath(fontDir, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }
    }
}
