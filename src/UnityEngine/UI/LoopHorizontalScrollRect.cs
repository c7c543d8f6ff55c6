/*
 * Specializes LoopScrollRect for horizontal scrolling. The base class's scalar axis is mapped to
 * negative x, and each item is measured by its cell or preferred width plus spacing. UpdateItems
 * runs in a fixed order. First, if the content has moved wholly out of view on one side, all live
 * items go to the temp pool and the index range and content position jump by whole lines. Next,
 * items that lie beyond the threshold are deleted. Then new items are added until the view is
 * covered. The temp pool is cleared only when some step changed the layout.
 */
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Loop Horizontal Scroll Rect", 50), DisallowMultipleComponent]
    public class LoopHorizontalScrollRect : LoopScrollRect
    {
        /// <summary>
        /// Width of one line: contentSpacing plus either the grid cell width or the item's
        /// preferred width, e.g. spacing 10 with cell width 100 gives 110.
        /// </summary>
        protected override float GetSize(RectTransform item)
        {
            float size = contentSpacing;
            if (m_GridLayout != null)
                size += m_GridLayout.cellSize.x;
            else
                size += LayoutUtility.GetPreferredWidth(item);
            return size;
        }

        /// <summary>
        /// The base class's axis value is negated x; GetVector below is its inverse, so
        /// GetVector(GetDimension(v)) gives (v.x, 0).
        /// </summary>
        protected override float GetDimension(Vector2 vector)
        {
            return -vector.x;
        }

        protected override Vector2 GetVector(float value)
        {
            return new Vector2(-value, 0);
        }

        protected override void Awake()
        {
            base.Awake();

            directionSign = 1;

            GridLayoutGroup layout = content.GetComponent<GridLayoutGroup>();
            // Only the FixedRowCount grid constraint fits this horizontal layout; any other is
            // logged as an error, but Awake still completes.
            if (layout != null && layout.constraint != GridLayoutGroup.Constraint.FixedRowCount)
            {
                Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
            }
        }

        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            bool changed = false;
            // The view's right edge is left of the content's left edge, so every live item is
            // off-screen and the content must jump back toward lower indices.
            if (viewBounds.max.x < contentBounds.min.x && itemTypeEnd > itemTypeStart)
            {
                float size = contentBounds.size.x;
                // Width of a single line with spacing removed, e.g. content width 330, spacing 10
                // and 3 lines give (330 - 20) / 3 = 100.
                float dist = (size - contentSpacing * (CurrentLines - 1)) / CurrentLines;
                // content is too small in current view, need add item to top/bottom
                // special case: when move fast, currently items are all deleted.
                // so we need add them back. We add directly to bottom to avoid twitch
                // because they will be checked below
                ReturnToTempPool(false, itemTypeEnd - itemTypeStart);
                itemTypeEnd = itemTypeStart;

                // Counts whole lines that fit in the gap, e.g. a 250 gap with dist 100 and spacing
                // 10 gives floor(250 / 110) = 2.
                int offset = Mathf.FloorToInt((contentBounds.min.x - viewBounds.max.x) / (dist + contentSpacing));

                // With a finite count, the jump is clamped so itemTypeStart never goes below zero,
                // e.g. start 3 with constraint 3 allows an offset of at most 1.
                if (totalCount >= 0 && itemTypeStart - offset * contentConstraintCount < 0)
                {
                    offset = Mathf.FloorToInt((float)itemTypeStart / contentConstraintCount);
                }
                itemTypeStart -= offset * contentConstraintCount;
                itemTypeEnd = itemTypeStart;
                float addedSize = offset * (dist + contentSpacing);
                // Moves content left by the skipped lines; reversed layouts also remove the old
                // content width.
                content.anchoredPosition -= new Vector2(addedSize + (reverseDirection ? size : 0), 0);
                // Collapses the bounds to zero size at the new edge, so the later add steps refill
                // from there.
                contentBounds.center -= new Vector3(addedSize + size / 2, 0, 0);
                contentBounds.size = Vector3.zero;
                changed = true;
            }

            // Mirror case: the content lies wholly left of the view, so the jump goes toward
            // higher indices.
            if (viewBounds.min.x > contentBounds.max.x && itemTypeEnd > itemTypeStart)
            {
                int currentTotalCount = -1;
                if (totalCount >= 0)
                {
                    // Highest start index that still leaves room for the current items, rounded
                    // down to a full line, e.g. total 50, 6 items and constraint 3 give 44 and
                    // then 42.
                    currentTotalCount = Mathf.Max(0, totalCount - (itemTypeEnd - itemTypeStart));
                    currentTotalCount = (currentTotalCount / contentConstraintCount) * contentConstraintCount;
                }
                float size = contentBounds.size.x;
                float dist = (size - contentSpacing * (CurrentLines - 1)) / CurrentLines;
                ReturnToTempPool(true, itemTypeEnd - itemTypeStart);
                itemTypeStart = itemTypeEnd;

                int offset = Mathf.FloorToInt((viewBounds.min.x - contentBounds.max.x) / (dist + contentSpacing));
                if (currentTotalCount >= 0 && itemTypeStart + offset * contentConstraintCount > currentTotalCount)
                {
                    offset = Mathf.FloorToInt((float)(currentTotalCount - itemTypeStart) / contentConstraintCount);
                }
                itemTypeStart += offset * contentConstraintCount;
                if (totalCount >= 0)
                {
                    itemTypeStart = Mathf.Max(itemTypeStart, 0);
                }
                itemTypeEnd = itemTypeStart;
                float addedSize = offset * (dist + contentSpacing);
                content.anchoredPosition += new Vector2(addedSize + (reverseDirection ? 0 : size), 0);
                contentBounds.center += new Vector3(addedSize + size / 2, 0, 0);
                contentBounds.size = Vector3.zero;
                changed = true;
            }

            // Trims items at the far end while they stay beyond the threshold; the loop stops as
            // soon as DeleteItemAtEnd reports size 0.
            if (viewBounds.max.x < contentBounds.max.x - threshold)
            {
                float size = DeleteItemAtEnd();
                float totalSize = size;
                while (size > 0 && viewBounds.max.x < contentBounds.max.x - threshold - totalSize)
                {
                    size = DeleteItemAtEnd();
                    totalSize += size;
                }
                if (totalSize > 0) changed = true;
            }

            if (viewBounds.min.x > contentBounds.min.x + threshold)
            {
                float size = DeleteItemAtStart();
                float totalSize = size;
                while (size > 0 && viewBounds.min.x > contentBounds.min.x + threshold + totalSize)
                {
                    size = DeleteItemAtStart();
                    totalSize += size;
                }
                if (totalSize > 0) changed = true;
            }

            // Adds items until the view's right edge is covered; a zero size from NewItemAtEnd
            // ends the loop, for example when no more items exist.
            if (viewBounds.max.x > contentBounds.max.x)
            {
                float size = NewItemAtEnd();
                float totalSize = size;
                while (size > 0 && viewBounds.max.x > contentBounds.max.x + totalSize)
                {
                    size = NewItemAtEnd();
                    totalSize += size;
                }
                if (totalSize > 0) changed = true;
            }

            if (viewBounds.min.x < contentBounds.min.x)
            {
                float size = NewItemAtStart();
                float totalSize = size;
                while (size > 0 && viewBounds.min.x < contentBounds.min.x - totalSize)
                {
                    size = NewItemAtStart();
                    totalSize += size;
                }
                if (totalSize > 0) changed = true;
            }

            // The temp pool is cleared only after a pass that jumped, deleted or added something;
            // the return value reports that.
            if (changed)
            {
                ClearTempPool();
            }

            return changed;
        }
    }
}
