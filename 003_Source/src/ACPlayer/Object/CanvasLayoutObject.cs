/*
 * Builds and runs one menu canvas made of parts, items and cursors, all created from the canvas
 * layout data. Initialize creates the child objects and registers every cursor in a dictionary
 * passed in through the constructor. InitializeLinks then resolves references between parts, items
 * and cursors through that dictionary, so it must come after Initialize. Each frame, cursors
 * update first, and their visibility decides whether parts and items update; only a base canvas
 * draws.
 */
using ACTKoolData;
using ACTKoolData.Menu;
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ACPlayer.Object
{
    public class CanvasLayoutObject : DrawObject<CanvasLayoutData>
    {
        private MenuCanvasObject parentMenuCanvas;

        /// <summary>
        /// Lookup from cursor layout data to live cursor object; this canvas adds its own cursors,
        /// and linking hands the whole dictionary to its children, so they can reach any cursor
        /// stored in it.
        /// </summary>
        private readonly Dictionary<CursorLayoutData, CursorLayoutObject> totalCursorLayoutObjectDic;

        /// <summary>
        /// Filled in Initialize following the enumeration order of the data dictionary; until then
        /// it is null, so Update, Draw and linking all need Initialize first.
        /// </summary>
        private PartsLayoutObject[] partsLayoutObjects;
        public PartsLayoutObject[] PartsLayoutObjects
        {
            get
            {
                return partsLayoutObjects;
            }

            set
            {
                partsLayoutObjects = value;
            }
        }

        private ItemLayoutObject[] itemLayoutObjects;
        public ItemLayoutObject[] ItemLayoutObjects
        {
            get
            {
                return itemLayoutObjects;
            }

            set
            {
                itemLayoutObjects = value;
            }
        }

        private CursorLayoutObject[] cursorLayoutObjects;
        public CursorLayoutObject[] CursorLayoutObjects
        {
            get
            {
                return cursorLayoutObjects;
            }

            set
            {
                cursorLayoutObjects = value;
            }
        }

        /// <summary>
        /// When set, the canvas updates its parts and items even with no cursor shown, and it is
        /// the only kind of canvas that draws.
        /// </summary>
        private bool baseCanvas;
        public bool BaseCanvas
        {
            get
            {
                return baseCanvas;
            }

            set
            {
                baseCanvas = value;
            }
        }

        public override Vector2 Size { get { throw new NotImplementedException(); } }

        /// <summary>
        /// True after Update when at least one shown cursor has InitActionType.BaseCursor.
        /// </summary>
        private bool showCursor;
        public bool ShowCursor
        {
            get
            {
                return showCursor;
            }

            private set
            {
                showCursor = value;
            }
        }



        /// <summary>
        /// Creates no children here; that waits for Initialize, which needs the engine.
        /// </summary>
        public CanvasLayoutObject(MenuCanvasObject menuCanvasObject, CanvasLayoutData srcData, Dictionary<CursorLayoutData, CursorLayoutObject> totalCursorLayoutObjectDic)
            : base(srcData)
        {
            this.totalCursorLayoutObjectDic = totalCursorLayoutObjectDic;

            parentMenuCanvas = menuCanvasObject;
        }

        public override void Initialize(ACPlayerEngine acPlayerEngine)
        {
            PartsLayoutObjects = new PartsLayoutObject[SrcData.PartsLayoutDataDic.Count];
            var partsLayoutDataDicEnumerator = SrcData.PartsLayoutDataDic.GetEnumerator();
            for (int i = 0; partsLayoutDataDicEnumerator.MoveNext(); i++)
            {
                // Image layout entries become an ImageLayoutObject; every other parts entry
                // becomes a plain PartsLayoutObject.
                var imageLayoutData = partsLayoutDataDicEnumerator.Current.Value as ImageLayoutData;

                PartsLayoutObject partsLayoutObject;
                if (imageLayoutData == null)
                    partsLayoutObject = new PartsLayoutObject(partsLayoutDataDicEnumerator.Current.Value);
                else
                    partsLayoutObject = new ImageLayoutObject(imageLayoutData);

                // Each child is initialized right after it is created, before the next one is
                // built.
                partsLayoutObject.Initialize(acPlayerEngine);

                PartsLayoutObjects[i] = partsLayoutObject;
            }


            ItemLayoutObjects = new ItemLayoutObject[SrcData.ItemLayoutDataDic.Count];
            var itemLayoutDataDicEnumerator = SrcData.ItemLayoutDataDic.GetEnumerator();
            for (int i = 0; itemLayoutDataDicEnumerator.MoveNext(); i++)
            {
                var itemLayoutObject = new ItemLayoutObject(itemLayoutDataDicEnumerator.Current.Value);

                itemLayoutObject.Initialize(acPlayerEngine);

                ItemLayoutObjects[i] = itemLayoutObject;
            }


            // Cursors come from an array rather than a dictionary, so their order follows the data
            // array.
            CursorLayoutObjects = new CursorLayoutObject[SrcData.CursorLayoutDatas.Length];
            int cursorLayoutObjectsIndex = 0;
            foreach (var cursorLayoutData in SrcData.CursorLayoutDatas)
            {
                var cursorLayoutObject = new CursorLayoutObject(cursorLayoutData, this);

                cursorLayoutObject.Initialize(acPlayerEngine);

                CursorLayoutObjects[cursorLayoutObjectsIndex++] = cursorLayoutObject;
                // Dictionary.Add throws on a key that is already present, so the same cursor
                // layout data cannot be registered twice, for example by calling Initialize again
                // on this canvas.
                totalCursorLayoutObjectDic.Add(cursorLayoutData, cursorLayoutObject);
            }
        }

        /// <summary>
        /// Must run after Initialize, because it hands the dictionary filled there to every part,
        /// item and cursor so they can resolve their links.
        /// </summary>
        public void InitializeLayoutObjectLink()
        {
            foreach (var partsLayoutObject in PartsLayoutObjects)
                partsLayoutObject.InitializeSubCursor(totalCursorLayoutObjectDic);

            foreach (var itemLayoutObject in ItemLayoutObjects)
                itemLayoutObject.InitializeSelectCursor(totalCursorLayoutObjectDic);

            foreach (var cursorLayoutObject in CursorLayoutObjects)
                cursorLayoutObject.InitializeLink(totalCursorLayoutObjectDic);
        }

        /// <summary>
        /// Affects only this canvas's own cursors, not every cursor in the shared dictionary.
        /// </summary>
        public void LinkCursorMemory()
        {
            foreach (var cursorLayoutObject in CursorLayoutObjects)
                cursorLayoutObject.LinkMemory(false);
        }



        public override void Update(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
        {
            // Cursors are updated even when the canvas is hidden, so a cursor can become visible
            // and let parts and items update on the same frame.
            bool isShow = false;
            ShowCursor = false;

            foreach (var cursorLayoutObject in CursorLayoutObjects)
            {
                cursorLayoutObject.Update(acPlayerEngine, elapsedGameTime);

                if (cursorLayoutObject.Show)
                {
                    isShow = true;
                    if (cursorLayoutObject.SrcData.InitActionType == InitActionType.BaseCursor)
                        ShowCursor = true;
                }
            }

            // With no cursor shown, a canvas that is not a base canvas skips its parts and items,
            // which keep their last state until a cursor shows again.
            if (!isShow && !BaseCanvas)
                return;

            foreach (var partsLayoutObject in PartsLayoutObjects)
                partsLayoutObject.Update(acPlayerEngine, elapsedGameTime);

            foreach (var itemLayoutObject in ItemLayoutObjects)
                itemLayoutObject.Update(acPlayerEngine, elapsedGameTime);
        }

        public override void UpdateCollision(ACPlayerEngine acPlayerEngine) { }



        public override void Draw(SpriteBatch sb, DrawParam drawParam)
        {
            // A canvas that is not a base canvas draws nothing here, whatever its cursors'
            // visibility.
            if (!BaseCanvas)
                return;

            foreach (var partsLayoutObject in PartsLayoutObjects)
            {
                // Parts and items tied to a cursor through ParentCursorObject are skipped; the
                // canvas draws only the unattached ones.
                if (partsLayoutObject.ParentCursorObject == null)
                    partsLayoutObject.Draw(sb, drawParam);
            }

            foreach (var itemLayoutObject in ItemLayoutObjects)
            {
                if (itemLayoutObject.ParentCursorObject == null)
                    itemLayoutObject.Draw(sb, drawParam);
            }

            // Cursors are drawn after the parts and items.
            foreach (var cursorLayoutObject in CursorLayoutObjects)
                cursorLayoutObject.Draw(sb, drawParam);
        }
    }
}
