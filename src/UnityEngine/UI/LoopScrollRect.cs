// Stand-in for LoopScrollRect's base class (no Unity here): fills the view with pooled cells and recycles them as content moves.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // The view is this object's rect; `content` is its child holding only cells. Content is anchored at the top
    // (vertical) or left (horizontal) edge of the view, or the opposite edge with reverseDirection, and its
    // anchoredPosition along the scroll axis is how far it has scrolled. Without a layout engine, this class lays
    // the cells out itself (in lines of contentConstraintCount, sizes from GetSize) and sizes the content.
    public abstract class LoopScrollRect : UIBehaviour
    {
        public LoopScrollPrefabSource prefabSource = new LoopScrollPrefabSource();
        public int totalCount;
        public LoopScrollDataSource dataSource = LoopScrollSendIndexSource.Instance;
        /// <summary>
        /// Grows to 1.5 times the largest line added at either end and never shrinks.
        /// </summary>
        public float threshold = 100;
        public bool reverseDirection;
        public RectTransform content;
        public int needUpdateItmeCount;

        /// <summary>
        /// itemTypeStart and itemTypeEnd bound the data indices [start, end) of the live cells; a
        /// negative totalCount means no upper or lower bound is checked.
        /// </summary>
        protected int itemTypeStart;
        protected int itemTypeEnd;
        /// <summary>
        /// The class treats directionSign == -1 as vertical scrolling and anything else as
        /// horizontal.
        /// </summary>
        protected int directionSign;
        protected GridLayoutGroup m_GridLayout;

        float m_ContentSpacing = -1;
        int m_ContentConstraintCount;
        /// <summary>
        /// Counts of children at the front and back of content that are logically removed but still
        /// parented, kept for reuse until ClearTempPool hands them back to prefabSource.
        /// </summary>
        int deletedItemTypeStart, deletedItemTypeEnd;

        protected abstract float GetSize(RectTransform item);
        protected abstract float GetDimension(Vector2 vector);
        protected abstract Vector2 GetVector(float value);

        protected virtual bool UpdateItems(Bounds viewBounds, Bounds contentBounds) { return false; }

        protected float contentSpacing
        {
            get
            {
                // Cached after the first read; -1 marks not yet computed. A grid's spacing along
                // the scroll axis overrides a line layout group's spacing.
                if (m_ContentSpacing >= 0) return m_ContentSpacing;
                m_ContentSpacing = 0;
                if (content == null) return m_ContentSpacing;
                var line = content.GetComponent<HorizontalOrVerticalLayoutGroup>();
                if (line != null) m_ContentSpacing = line.spacing;
                m_GridLayout = content.GetComponent<GridLayoutGroup>();
                if (m_GridLayout != null) m_ContentSpacing = Mathf.Abs(GetDimension(m_GridLayout.spacing));
                return m_ContentSpacing;
            }
        }

        protected int contentConstraintCount
        {
            get
            {
                // Cached once above 0; without a grid each line holds one cell.
                if (m_ContentConstraintCount > 0) return m_ContentConstraintCount;
                m_ContentConstraintCount = 1;
                var grid = content != null ? content.GetComponent<GridLayoutGroup>() : null;
                if (grid != null)
                {
                    if (grid.constraint == GridLayoutGroup.Constraint.Flexible) Debug.LogWarning("[LoopScrollRect] Flexible not supported yet");
                    m_ContentConstraintCount = grid.constraintCount;
                }
                return m_ContentConstraintCount;
            }
        }

        /// <summary>
        /// Example: 7 live cells at 3 per line give ceil(7/3) = 3 lines.
        /// </summary>
        protected int CurrentLines => Mathf.CeilToInt((float)(itemTypeEnd - itemTypeStart) / contentConstraintCount);

        RectTransform viewRect => (RectTransform)transform;

        bool vertical => directionSign == -1;

        public void RefillCells(int offset = 0)
        {
            if (content == null) return;
            itemTypeStart = offset;
            // The start is rounded down to a line boundary: offset 7 at 3 per line starts at 6.
            if (totalCount >= 0 && itemTypeStart % contentConstraintCount != 0)
                itemTypeStart = itemTypeStart / contentConstraintCount * contentConstraintCount;
            itemTypeEnd = itemTypeStart;
            deletedItemTypeStart = 0;
            // All current children count as back leftovers, so GetFromTempPool reuses them before
            // asking prefabSource for new copies.
            deletedItemTypeEnd = content.childCount;
            float sizeToFill = Mathf.Abs(GetDimension(viewRect.rect.size)), sizeFilled = 0;
            // Adds whole lines until their sizes cover the view's length, stopping early when the
            // data runs out and 0 comes back.
            while (sizeToFill > sizeFilled)
            {
                float size = reverseDirection ? NewItemAtStart() : NewItemAtEnd();
                if (size <= 0) break;
                sizeFilled += size;
            }
            Vector2 pos = content.anchoredPosition;
            // The scroll along the axis restarts at 0, undoing the shifts the NewItem calls made.
            if (vertical) pos.y = 0; else pos.x = 0;
            content.anchoredPosition = pos;
            // Children left over after filling go back to prefabSource before the cells are
            // placed.
            ClearTempPool();
            Layout();
        }

        protected virtual void LateUpdate()
        {
            if (content == null) return;
            // Each pass lets UpdateItems add or remove lines against fresh bounds; at most 20
            // passes run per frame.
            for (int pass = 0; pass < 20 && UpdateItems(ViewBounds(), ContentBounds()); pass++) Layout();
        }

        protected float NewItemAtStart()
        {
            // Needs a whole line before the start: start 3 at 3 per line adds cells 2, 1, 0; start
            // 2 adds nothing.
            if (totalCount >= 0 && itemTypeStart - contentConstraintCount < 0) return 0;
            float size = 0;
            for (int i = 0; i < contentConstraintCount; i++)
            {
                itemTypeStart--;
                RectTransform newItem = GetFromTempPool(itemTypeStart);
                // Each new cell goes just after the front leftovers, so it becomes the first live
                // cell.
                newItem.SetSiblingIndex(deletedItemTypeStart);
                size = Mathf.Max(GetSize(newItem), size);
            }
            threshold = Mathf.Max(threshold, size * 1.5f);
            // Shifts the content by the new line's size so the cells already shown keep their
            // place.
            if (!reverseDirection) content.anchoredPosition += GetVector(size);
            return size;
        }

        protected float DeleteItemAtStart()
        {
            int available = content.childCount - deletedItemTypeStart - deletedItemTypeEnd;
            if (available <= 0) return 0;
            float size = 0;
            for (int i = 0; i < contentConstraintCount; i++)
            {
                // Reads the first live child; ReturnToTempPool only moves the counter, so the next
                // loop reads the next child.
                var oldItem = (RectTransform)content.GetChild(deletedItemTypeStart);
                size = Mathf.Max(GetSize(oldItem), size);
                ReturnToTempPool(true);
                available--;
                itemTypeStart++;
                if (available == 0) break;
            }
            if (!reverseDirection) content.anchoredPosition -= GetVector(size);
            return size;
        }

        protected float NewItemAtEnd()
        {
            if (totalCount >= 0 && itemTypeEnd >= totalCount) return 0;
            float size = 0;
            int available = content.childCount - deletedItemTypeStart - deletedItemTypeEnd;
            // Tops up a partial last line: at 3 per line, 7 live cells get 2 new ones, 6 live
            // cells get a full line of 3.
            int count = contentConstraintCount - (available % contentConstraintCount);
            for (int i = 0; i < count; i++)
            {
                RectTransform newItem = GetFromTempPool(itemTypeEnd);
                // Each new cell goes just before the back leftovers, after the last live cell.
                newItem.SetSiblingIndex(content.childCount - deletedItemTypeEnd - 1);
                size = Mathf.Max(GetSize(newItem), size);
                itemTypeEnd++;
                if (totalCount >= 0 && itemTypeEnd >= totalCount) break;
            }
            threshold = Mathf.Max(threshold, size * 1.5f);
            if (reverseDirection) content.anchoredPosition -= GetVector(size);
            return size;
        }

        protected float DeleteItemAtEnd()
        {
            int available = content.childCount - deletedItemTypeStart - deletedItemTypeEnd;
            if (available <= 0) return 0;
            float size = 0;
            for (int i = 0; i < contentConstraintCount; i++)
            {
                var oldItem = (RectTransform)content.GetChild(content.childCount - deletedItemTypeEnd - 1);
                size = Mathf.Max(GetSize(oldItem), size);
                ReturnToTempPool(false);
                available--;
                itemTypeEnd--;
                // Removes back to a line boundary: with itemTypeEnd 8 at 3 per line, cells 7 and 6
                // go and the end becomes 6.
                if (itemTypeEnd % contentConstraintCount == 0 || available == 0) break;
            }
            if (reverseDirection) content.anchoredPosition += GetVector(size);
            return size;
        }

        protected void ReturnToTempPool(bool fromStart, int count = 1)
        {
            // Only counters change; the children stay in content until reused or cleared.
            if (fromStart) deletedItemTypeStart += count; else deletedItemTypeEnd += count;
        }

        protected void ClearTempPool()
        {
            // Front leftovers are the first children and back leftovers the last, so each is taken
            // from its own end.
            while (deletedItemTypeStart > 0) { deletedItemTypeStart--; prefabSource.ReturnObject(content.GetChild(0)); }
            while (deletedItemTypeEnd > 0) { deletedItemTypeEnd--; prefabSource.ReturnObject(content.GetChild(content.childCount - 1)); }
        }

        /// <summary>
        /// Prefers a front leftover, then a back one, and only then a new copy from prefabSource,
        /// which is parented and activated; in every case dataSource fills it for itemIdx.
        /// </summary>
        RectTransform GetFromTempPool(int itemIdx)
        {
            RectTransform next;
            if (deletedItemTypeStart > 0)
            {
                deletedItemTypeStart--;
                next = (RectTransform)content.GetChild(0);
                next.SetSiblingIndex(itemIdx - itemTypeStart + deletedItemTypeStart);
            }
            else if (deletedItemTypeEnd > 0)
            {
                deletedItemTypeEnd--;
                next = (RectTransform)content.GetChild(content.childCount - 1);
                next.SetSiblingIndex(itemIdx - itemTypeStart + deletedItemTypeStart);
            }
            else
            {
                next = (RectTransform)prefabSource.GetObject().transform;
                next.SetParent(content, false);
                next.gameObject.SetActive(true);
            }
            dataSource.ProvideData(next, itemIdx);
            return next;
        }

        // Places the cells line by line from the content's start edge (as the layout group would) and returns the
        // content's length along the scroll axis.
        float Layout()
        {
            int n = content.childCount, per = contentConstraintCount;
            float spacing = contentSpacing;
            // Cell plus spacing, used as the step between cells within a line; without a grid it
            // is zero and a line's cells share one position across.
            Vector2 pitch = m_GridLayout != null ? m_GridLayout.cellSize + m_GridLayout.spacing : Vector2.zero;
            float offset = 0;
            for (int first = 0; first < n; first += per)
            {
                float line = 0;
                for (int j = first; j < n && j < first + per; j++) line = Mathf.Max(line, GetSize((RectTransform)content.GetChild(j)));
                for (int j = first; j < n && j < first + per; j++)
                {
                    var item = (RectTransform)content.GetChild(j);
                    Vector2 size = item.rect.size;
                    // Anchored at content's top-left and offset by the pivot: a vertical 100x40
                    // cell with pivot (0.5, 0.5) at offset 80 lands at (across + 50, -100).
                    item.anchorMin = item.anchorMax = new Vector2(0, 1);
                    float across = (j - first) * (vertical ? pitch.x : pitch.y);
                    item.anchoredPosition = vertical
                        ? new Vector2(across + size.x * item.pivot.x, -offset - size.y * (1 - item.pivot.y))
                        : new Vector2(offset + size.x * item.pivot.x, -across - size.y * (1 - item.pivot.y));
                }
                offset += line;
            }
            // One spacing is taken off the summed line sizes, clamped at 0, and the result becomes
            // the content's size on the scroll axis.
            float length = Mathf.Max(0, offset - spacing);
            Vector2 sd = content.sizeDelta;
            if (vertical) sd.y = length; else sd.x = length;
            content.sizeDelta = sd;
            return length;
        }

        Bounds ViewBounds() => new Bounds(viewRect.rect.center, viewRect.rect.size);

        // The content's extent in the view's space, at least as long as the view (as LoopScrollRect pads it).
        Bounds ContentBounds()
        {
            Rect v = viewRect.rect;
            float length = Layout();
            if (vertical)
            {
                // Example: view y from -200 to 200, length 1000, anchoredPosition.y 150 give a top
                // at 350 and a center at -150.
                float len = Mathf.Max(length, v.height);
                float top = reverseDirection ? v.yMin + content.anchoredPosition.y + len : v.yMax + content.anchoredPosition.y;
                return new Bounds(new Vector3(v.center.x, top - len / 2), new Vector3(v.width, len));
            }
            float wid = Mathf.Max(length, v.width);
            // The horizontal case mirrors it, measuring from the left edge, or back from the right
            // edge when reversed.
            float left = reverseDirection ? v.xMax + content.anchoredPosition.x - wid : v.xMin + content.anchoredPosition.x;
            return new Bounds(new Vector3(left + wid / 2, v.center.y), new Vector3(wid, v.height));
        }
    }
}
