/*
 * Extends the project content manager with the PlugInData that readers such as the canvas reader
 * take tiles from. The constructor sets ProjectData, but PlugInData must be assigned before
 * loading content that needs it.
 */
using System;

namespace ACTKoolData.Reader.PlugIn
{
    /// <summary>
    /// プラグイン情報を持たせるコンテンツマネージャー
    /// </summary>
    public class PlugInContentManager : ProjectContentManager
    {
        //プラグインデータ格納用
        private ACTKoolData.PlugIn.PlugInData plugInData;
        public ACTKoolData.PlugIn.PlugInData PlugInData
        {
            get { return plugInData; }
            set { plugInData = value; }
        }

        public PlugInContentManager(IServiceProvider serviceProvider, string rootDirectory, ProjectData projectData)
            : base(serviceProvider, rootDirectory)
        {
            this.ProjectData = projectData;
        }
    }
}
