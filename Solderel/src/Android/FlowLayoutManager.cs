/*
 * Arranges RecyclerView items left to right in rows that wrap when the next item would pass the
 * view's width, and scrolls the result vertically. OnLayoutChildren places every item at its
 * unscrolled position, records the total content height, then shifts all children by the stored
 * scroll offset, while ScrollVerticallyBy uses that height and offset to bound each scroll.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Solderel.Android
{
    public class FlowLayoutManager : RecyclerView.LayoutManager
    {
        /// <summary>
        /// Pixels the content is scrolled down, kept within 0 and content height minus view height.
        /// </summary>
        private int verticalScrollOffset;
        private int totalContentHeight;

        public override RecyclerView.LayoutParams GenerateDefaultLayoutParams()
        {
            return new RecyclerView.LayoutParams(RecyclerView.LayoutParams.WrapContent, RecyclerView.LayoutParams.WrapContent);
        }

        public override bool CanScrollVertically()
        {
            return true;
        }

        public override int ScrollVerticallyBy(int dy, RecyclerView.Recycler recycler, RecyclerView.State state)
        {
            if (ChildCount == 0)
                return 0;
            int maxOffset = Math.Max(0, totalContentHeight - Height);
            // Clamps dy so the offset stays within 0..maxOffset; e.g. height 800, content 1000,
            // offset 150: dy 100 gives 50, dy -200 gives -150, and the returned delta is what
            // RecyclerView treats as consumed.
            int delta = Math.Max(-verticalScrollOffset, Math.Min(dy, maxOffset - verticalScrollOffset));
            verticalScrollOffset += delta;
            OffsetChildrenVertical(-delta);
            return delta;
        }

        public override void OnLayoutChildren(RecyclerView.Recycler recycler, RecyclerView.State state)
        {
            if (ItemCount == 0)
                return;

            try
            {
                DetachAndScrapAttachedViews(recycler);

                int offsetX = 0;
                int offsetY = 0;
                int maxHeight = 0;
                int totalWidth = Width;

                // Layout all children
                for (int i = 0; i < ItemCount; i++)
                {
                    View child = recycler.GetViewForPosition(i);
                    AddView(child);
                    MeasureChildWithMargins(child, 0, 0);

                    int childWidth = GetDecoratedMeasuredWidth(child);
                    int childHeight = GetDecoratedMeasuredHeight(child);

                    // An item that would overrun the width starts a new row below the tallest item
                    // of the current row.
                    if (offsetX + childWidth > totalWidth)
                    {
                        // Wrap to next line
                        offsetX = 0;
                        offsetY += maxHeight;
                        maxHeight = 0;
                    }

                    LayoutDecorated(child, offsetX, offsetY, offsetX + childWidth, offsetY + childHeight);
                    // The 10-pixel gap follows each item, so it counts toward the next item's wrap
                    // check.
                    offsetX += childWidth + 10;  // Add spacing between items
                    maxHeight = Math.Max(maxHeight, childHeight);
                }

                // Report the total height used
                offsetY += maxHeight;
                totalContentHeight = offsetY;
                // Children were laid out unscrolled, so the kept offset is re-clamped to the new
                // height before being applied to them.
                verticalScrollOffset = Math.Max(0, Math.Min(verticalScrollOffset, offsetY - Height));
                OffsetChildrenVertical(-verticalScrollOffset);
                SetMeasuredDimension(totalWidth, offsetY);  // Set height dynamically

                global::Android.Util.Log.Debug("FlowLayoutManager", "Total Height Used: " + offsetY);
            }
            catch(Exception ex)
            {
                Solderel.Core.Comman.MintException(this.Class.SimpleName, "OnLayoutChildren", ex);

            }
        }
    }
}
