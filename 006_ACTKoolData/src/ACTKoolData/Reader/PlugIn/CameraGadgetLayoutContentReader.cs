/*
 * Reads a camera gadget layout: the base GadgetLayoutContentReader fills the shared fields into a
 * new instance, ignoring existingInstance, and then one Rectangle is read into Range.
 */
using System;

using Microsoft.Xna.Framework.Content;

using ACTKoolData.Animation;
using ACTKoolData.PlugIn;

namespace ACTKoolData.Reader.PlugIn
{
    public class CameraGadgetLayoutContentReader : GadgetLayoutContentReader<CameraGadgetLayoutData>
    {
        protected override CameraGadgetLayoutData Read(ContentReader input, CameraGadgetLayoutData existingInstance)
        {
            CameraGadgetLayoutData gadgetLayoutData = base.Read(input, new CameraGadgetLayoutData());

            gadgetLayoutData.Range = input.ReadObject<Microsoft.Xna.Framework.Rectangle>();

            return gadgetLayoutData;
        }
    }
}
