/*
 * Reads a ButtonConditionData as the button type and then its status type. Each value goes through
 * ReadObject, so the reader registered for that type decodes it. existingInstance is ignored.
 */
using ACTKoolData.PlugIn;
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.Reader.PlugIn
{
    public class ButtonConditionContentReader : ContentTypeReader<ButtonConditionData>
    {
        protected override ButtonConditionData Read(ContentReader input, ButtonConditionData existingInstance)
        {
            ButtonConditionData buttonConditionData = new ButtonConditionData();
            buttonConditionData.Type = input.ReadObject<ButtonType>();
            buttonConditionData.StatusType = input.ReadObject<ButtonStatusType>();
            return buttonConditionData;
        }
    }
}
