using System;
using System.Collections.Generic;
using System.Linq;

namespace ACTKoolData.Reader.PlugIn
{
    public class CourseGadgetLayoutContentReader : Microsoft.Xna.Framework.Content.ContentTypeReader<ACTKoolData.PlugIn.CourseGadgetLayoutData>
    {
        protected override ACTKoolData.PlugIn.CourseGadgetLayoutData Read(Microsoft.Xna.Framework.Content.ContentReader input, ACTKoolData.PlugIn.CourseGadgetLayoutData existingInstance)
        {
            //メモリ情報取得
            ProjectData rootData = (input.ContentManager as PlugInContentManager).ProjectData;
            ACTKoolData.Material.MaterialData MaterialData = rootData.MaterialData;

            ACTKoolData.PlugIn.CourseGadgetLayoutData CourseGadgetLayoutData = new ACTKoolData.PlugIn.CourseGadgetLayoutData();
            CourseGadgetLayoutData.Location = input.ReadVector2();
            CourseGadgetLayoutData.CourseType = input.ReadObject<ACTKoolData.PlugIn.CourseType>();
            CourseGadgetLayoutData.Loop = input.ReadBoolean();
            CourseGadgetLayoutData.TurnLoop = input.ReadBoolean();
            CourseGadgetLayoutData.LoopCount = input.ReadInt32();
            CourseGadgetLayoutData.MemoryName = input.ReadString();
            CourseGadgetLayoutData.MemoryItem = MaterialData.GetMemoryItem(CourseGadgetLayoutData.MemoryName);

            CourseGadgetLayoutData.CoursePointDataDic = input.ReadObject<System.Collections.Generic.Dictionary<string, ACTKoolData.PlugIn.CoursePointData>>();

            if (CourseGadgetLayoutData.CoursePointDataDic.Count < 3)
            {
                //データ数が足りないので直線にしちゃう
                CourseGadgetLayoutData.CourseType = ACTKoolData.PlugIn.CourseType.Line;
            }

            CourseGadgetLayoutData.CoursePointDatas = new ACTKoolData.PlugIn.CoursePointData[CourseGadgetLayoutData.CoursePointDataDic.Count];

            System.Collections.Generic.Dictionary<string, ACTKoolData.PlugIn.CoursePointData>.Enumerator enumCoursePointData = CourseGadgetLayoutData.CoursePointDataDic.GetEnumerator();
            float setTime = 0f;
            int cnt = 0;
            while (enumCoursePointData.MoveNext())
            {
                enumCoursePointData.Current.Value.StartTime = setTime;
                CourseGadgetLayoutData.CoursePointDatas[cnt++] = enumCoursePointData.Current.Value;
                setTime += enumCoursePointData.Current.Value.Time;
            }
            return CourseGadgetLayoutData;
        }
    }
}
