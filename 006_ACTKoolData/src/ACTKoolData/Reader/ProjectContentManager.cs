/*
 * A ContentManager that also carries the ProjectData, so content readers can reach already loaded
 * project data through input.ContentManager.
 */
using System;

namespace ACTKoolData.Reader
{
    /// <summary>
    /// 読み込みルートのデータとセットで持つコンテンツ管理クラス
    /// </summary>
    public class ProjectContentManager : Microsoft.Xna.Framework.Content.ContentManager
    {
        ProjectData projectData;
        public ProjectData ProjectData
        {
            get { return projectData; }
            set { projectData = value; }
        }

        public ProjectContentManager(IServiceProvider serviceProvider, string rootDirectory)
            : base(serviceProvider, rootDirectory)
        {

        }
    }
}
