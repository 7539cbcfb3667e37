/*
 * Reads a course gadget layout and turns its named course points into a timed array. The memory
 * item is looked up by name in the project's MaterialData, so materials must be loaded and the
 * manager must be a PlugInContentManager. Each point's StartTime is the sum of the Time values of
 * the points before it, taken in the dictionary's enumeration order.
 */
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
            ACTKoolData.Material.MaterialData materialData = rootData.MaterialData;

            ACTKoolData.PlugIn.CourseGadgetLayoutData courseGadgetLayoutData = new ACTKoolData.PlugIn.CourseGadgetLayoutData();
            courseGadgetLayoutData.Location = input.ReadVector2();
            courseGadgetLayoutData.CourseType = input.ReadObject<ACTKoolData.PlugIn.CourseType>();
            courseGadgetLayoutData.Loop = input.ReadBoolean();
            courseGadgetLayoutData.TurnLoop = input.ReadBoolean();
            courseGadgetLayoutData.LoopCount = input.ReadInt32();
            courseGadgetLayoutData.MemoryName = input.ReadString();
            courseGadgetLayoutData.MemoryItem = materialData.GetMemoryItem(courseGadgetLayoutData.MemoryName);

            courseGadgetLayoutData.CoursePointDataDic = input.ReadObject<System.Collections.Generic.Dictionary<string, ACTKoolData.PlugIn.CoursePointData>>();

            // Fewer than three points forces the Line course type whatever was read, so a course
            // stored as another type with two points becomes Line.
            if (courseGadgetLayoutData.CoursePointDataDic.Count < 3)
            {
                //データ数が足りないので直線にしちゃう
                courseGadgetLayoutData.CourseType = ACTKoolData.PlugIn.CourseType.Line;
            }

            courseGadgetLayoutData.CoursePointDatas = new ACTKoolData.PlugIn.CoursePointData[courseGadgetLayoutData.CoursePointDataDic.Count];

            System.Collections.Generic.Dictionary<string, ACTKoolData.PlugIn.CoursePointData>.Enumerator enumCoursePointData = courseGadgetLayoutData.CoursePointDataDic.GetEnumerator();
            float setTime = 0f;
            int cnt = 0;
            while (enumCoursePointData.MoveNext())
            {
                // StartTime is the running total before this point's Time is added: times 1, 2 and
                // 3 give start times 0, 1 and 3.
                enumCoursePointData.Current.Value.StartTime = setTime;
                courseGadgetLayoutData.CoursePointDatas[cnt++] = enumCoursePointData.Current.Value;
                setTime += enumCoursePointData.Current.Value.Time;
            }
            return courseGadgetLayoutData;
        }
    }
}
