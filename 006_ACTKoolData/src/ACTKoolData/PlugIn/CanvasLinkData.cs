/*
 * A plain holder for a link between canvases. It keeps location and effect parameters for the side
 * before the link and the side after it, plus a reference to another CanvasLinkData. It has no
 * logic of its own.
 */
namespace ACTKoolData.PlugIn
{
    public class CanvasLinkData
    {
        private LinkCanvasLocationParam linkBeforeCanvasLocationParam;
        /// <summary>
        /// The before side uses LinkBeforeCanvasEffectParam while the after side uses
        /// LinkCanvasEffectParam, so the two effect settings are different types.
        /// </summary>
        private LinkBeforeCanvasEffectParam linkBeforeCanvasEffectParam;
        private LinkCanvasLocationParam linkAfterCanvasLocationParam;
        private LinkCanvasEffectParam linkAfterCanvasEffectParam;
        /// <summary>
        /// Points to another link of the same type, so links can be chained through this field.
        /// </summary>
        private CanvasLinkData brotherCanvasLinkData;

        public LinkCanvasLocationParam LinkBeforeCanvasLocationParam {
            get { return linkBeforeCanvasLocationParam; } set { linkBeforeCanvasLocationParam = value; } }
        public LinkBeforeCanvasEffectParam LinkBeforeCanvasEffectParam {
            get { return linkBeforeCanvasEffectParam; } set { linkBeforeCanvasEffectParam = value; } }
        public LinkCanvasLocationParam LinkAfterCanvasLocationParam {
            get { return linkAfterCanvasLocationParam; } set { linkAfterCanvasLocationParam = value; } }
        public LinkCanvasEffectParam LinkAfterCanvasEffectParam {
            get { return linkAfterCanvasEffectParam; } set { linkAfterCanvasEffectParam = value; } }
        public CanvasLinkData BrotherCanvasLinkData {
            get { return brotherCanvasLinkData; } set { brotherCanvasLinkData = value; }
        }
    }
}
