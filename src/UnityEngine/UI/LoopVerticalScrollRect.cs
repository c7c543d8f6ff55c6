/*
 * Vertical form of LoopScrollRect: supplies the y axis, item height and an UpdateItems pass that
 * fits items to the view. A pass first jumps whole lines when the view has left the content
 * entirely. It then trims items past a threshold at either end and adds items at either end until
 * the view is covered. The temporary pool is cleared only when something changed.
 */
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Infinity ScrollView.
    /// </summary>
    [AddComponentMenu("UI/Loop Vertical Scroll Rect", 51)]
    [DisallowMultipleComponent]
    public class LoopVerticalScrollRect : LoopScrollRect
    {
        protected override float GetSize(RectTransform item)
        {
            // Height plus spacing; with a GridLayoutGroup every row uses the fixed cell height
            // instead of the preferred height.
            float size = contentSpacing;
            if (m_GridLayout != null)
            {
                size += m_GridLayout.cellSize.y;
            }
            else
            {
                size += LayoutUtility.GetPreferredHeight(item);
            }
            return size;
        }

        protected override float GetDimension(Vector2 vector)
        {
            return vector.y;
        }

        protected override Vector2 GetVector(float value)
        {
            return new Vector2(0, value);
        }

        protected override void Awake()
        {
            base.Awake();

            directionSign = -1;
        }

        protected override void Start()
        {
            base.Start();

            // Only a GridLayoutGroup with a fixed column count is accepted without an error log.
            GridLayoutGroup layout = content.GetComponent<GridLayoutGroup>();
            if (layout != null && layout.constraint != GridLayoutGroup.Constraint.FixedColumnCount)
            {
                Debug.LogError("[LoopHorizontalScrollRect] unsupported GridLayoutGroup constraint");
            }
        }

        protected override bool UpdateItems(Bounds viewBounds, Bounds contentBounds)
        {
            // While a pending item count is set, the pass does nothing unless totalCount exceeds
            // it.
            if (needUpdateItmeCount > 0)
            {
                if (totalCount <= needUpdateItmeCount)
                {
                    return false;
                }
            }

            bool changed = false;
            // The view lies wholly below the content, so all current items are returned and the
            // start index jumps by whole lines instead of building every item in between.
            if (viewBounds.max.y < contentBounds.min.y)
            {
                if (itemTypeEnd > itemTypeStart)
                {
                    int offsetCount = -1;
                    if (totalCount >= 0)
                    {
                        // Upper bound for the new start, leaving room for as many items as are now
                        // shown; a negative totalCount leaves it unbounded.
                        offsetCount = Mathf.Max(0, totalCount - (itemTypeEnd - itemTypeStart));
                    }

                    float size = contentBounds.size.y;
                    // Average line height, e.g. content 330 high with 3 lines and spacing 15 gives
                    // (330 − 30) / 3 = 100.
                    float eachSize = (size - contentSpacing * (CurrentLines - 1)) / CurrentLines;
                    // move items from head to tail
                    ReturnToTempPool(true, itemTypeEnd - itemTypeStart);
                    itemTypeStart = itemTypeEnd;

                    int addCount = Mathf.FloorToInt((contentBounds.min.y - viewBounds.max.y) / (eachSize + contentSpacing));
                    if (offsetCount >= 0)
                    {
                        if (itemTypeStart + addCount * contentConstraintCount > offsetCount)
                        {
                            addCount = Mathf.FloorToInt((float)(offsetCount - itemTypeStart) / contentConstraintCount); ;
                        }
                    }

                    itemTypeStart = itemTypeStart + addCount * contentConstraintCount;
                    itemTypeEnd = itemTypeStart;

                    float tailOffset = addCount * (eachSize + contentSpacing);

                    // Moves content and bounds past the skipped lines, collapsing the bounds to
                    // zero size so the add loops below refill from there.
                    content.anchoredPosition -= new Vector2(0, tailOffset + (reverseDirection ? 0 : size));
                    contentBounds.center -= new Vector3(0, tailOffset + size / 2, 0);
                    contentBounds.size = Vector3.zero;
                    changed = true;
                }
            }
            if (viewBounds.min.y > contentBounds.max.y)
            {
                if (itemTypeEnd > itemTypeStart)
                {
                    float size = contentBounds.size.y;
                    float eachSize = (size - contentSpacing * (CurrentLines - 1)) / CurrentLines;
                    // move items from tail to head
                    ReturnToTempPool(false, itemTypeEnd - itemTypeStart);
                    itemTypeEnd = itemTypeStart;

                    int addCount = Mathf.FloorToInt((viewBounds.min.y - contentBounds.max.y) / (eachSize + contentSpacing));
                    if (totalCount >= 0)
                    {
                        // Going back is clamped so the start index stays at or above zero.
                        if (itemTypeStart - addCount * contentConstraintCount < 0)
                        {
                            addCount = Mathf.FloorToInt((float)itemTypeStart / contentConstraintCount); ;
                        }
                    }

                    itemTypeStart = itemTypeStart - addCount * contentConstraintCount;
                    itemTypeEnd = itemTypeStart;

                    float headOffset = addCount * (eachSize + contentSpacing);
                    content.anchoredPosition += new Vector2(0, headOffset + (reverseDirection ? size : 0));
                    contentBounds.center += new Vector3(0, headOffset + size / 2, 0);
                    contentBounds.size = Vector3.zero;
                    changed = true;
                }
            }

            // Don't `else if` because tail and head might both need to be trimmed due to large transition.
            // delete items at tail
            if (viewBounds.min.y > contentBounds.min.y + threshold)
            {
                // Deletion needs the view to pass the content edge by more than threshold, which
                // keeps a margin of off-screen items. Each call returns the size removed, and 0
                // ends the loop.
                float newSize = DeleteItemAtEnd();
                float totalSize = newSize;
                while (newSize>0f && viewBounds.min.y > contentBounds.min.y + threshold + totalSize)
                {
                    newSize = DeleteItemAtEnd();
                    totalSize += newSize;
                }
                if (totalSize > 0)
                {
                    changed = true;
                }
            }
            // delete items at head
            if (viewBounds.max.y < contentBounds.max.y - threshold)
            {
                float newSize = DeleteItemAtStart();
                float totalSize = newSize;
                while (newSize>0f && viewBounds.max.y < contentBounds.max.y - threshold - totalSize)
                {
                    newSize = DeleteItemAtStart();
                    totalSize += newSize;
                }

                if (totalSize > 0)
                {
                    changed = true;
                }
            }

            // Adds at the end until the content reaches the bottom of the view or no item is
            // returned.
            if (viewBounds.min.y < contentBounds.min.y)
            {
                float newSize = NewItemAtEnd();
                float totalSize = newSize;
                while (newSize>0f && viewBounds.min.y < contentBounds.min.y - totalSize) // add positive, remove negative
                {
                    newSize = NewItemAtEnd();
                    totalSize += newSize;
                }

                if (totalSize > 0)
                {
                    changed = true;
                }
            }

            if (viewBounds.max.y > contentBounds.max.y)
            {
                float newSize = NewItemAtStart();
                float totalSize = newSize;
                while (newSize>0f && viewBounds.max.y > contentBounds.max.y + totalSize) // add positive, remove negative
                {
                    newSize = NewItemAtStart();
                    totalSize += newSize;
                }

                if (totalSize > 0)
                {
                    changed = true;
                }
            }

            if (changed)
            {
                ClearTempPool();
            }

            return changed;
        }
    }
}
