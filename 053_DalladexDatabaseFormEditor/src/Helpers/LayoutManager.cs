/*
 * Static layout operations for a form canvas that move and resize IBox objects in place: equalise
 * widths, widen, narrow, close or even out horizontal and vertical gaps, align a group to the
 * canvas or to a reference item, stretch one box over the canvas, and lay boxes out in a row or
 * column. Most methods read the boxes' X, Y, Width and Height, compute new values and write them
 * straight back through the setters, so nothing is returned and no state is kept between calls.
 * The eight spacing methods share one pattern: collect the starting coordinates, sort them, then
 * walk the sorted values and adjust every box currently sitting at each value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalladex.Database.FormEditor.Interfaces;

namespace Dalladex.Database.FormEditor.Helpers
{
    internal static class LayoutManager
    {
        /// <summary>
        /// Shrinks every box to the narrowest width in the set. minWidth starts at the canvas's
        /// right edge (X + Width) as an upper bound, so widths 80, 120 and 100 on a canvas ending
        /// at 500 all become 80. If every box is wider than that edge, the edge value itself
        /// becomes the common width.
        /// </summary>
        public static void MakeSameWidth(IBox canvasArea, IEnumerable<IBox> boxes)
        {
            // A null or empty selection is a no-op; most methods below open with the same guard.
            if (boxes == null || !boxes.Any())
            {
                return;
            }
            double minWidth = canvasArea.X + canvasArea.Width;

            foreach (IBox itm in boxes)
            {
                minWidth = Math.Min(minWidth, itm.Width);
            }

            foreach (IBox itm in boxes)
            {
                if (itm.Width == minWidth)
                {
                    continue;
                }
                itm.Width = minWidth;
            }
        }

        /// <summary>
        /// Pushes every box except the leftmost further right by a growing step. For example, boxes
        /// at X 50, 150 and 250 give sorted values 50, 150, 250; 150 becomes 150+10+0 = 160 and 250
        /// becomes 250+10+10 = 270, so the gaps grow by 10 and then 20.
        /// </summary>
        public static void IncreaseHorizontalSpacing(IBox canvasArea, IEnumerable<IBox> boxes)
        {
            if (boxes == null || !boxes.Any())
            {
                return;
            }
            // Set when a box's X equals the running minimum at the moment it is read, which is how
            // two boxes sharing the smallest X so far are detected.
            var xValueExists = false;
            // First used as the tie-breaking nudge (30, 31, 32… in enumeration order), then reset
            // and reused as the growing spacing step.
            var i = 30;
            double xMin = canvasArea.X + canvasArea.Width;
            var xList = new List<double>();
            foreach (IBox itm in boxes)
            {
                xList.Add(itm.X);

                if (xMin == itm.X)
                {
                    xValueExists = true;
                }
                xMin = Math.Min(xMin, itm.X);
            }

            if (xValueExists)
            {
                // Gives the boxes distinct X values; their new positions are appended while the
                // earlier values stay in the list.
                foreach (IBox itm in boxes)
                {
                    itm.X = itm.X + i;
                    i++;
                    xList.Add(itm.X);
                }
            }
            xList.Sort();
            // After sorting, the first entry is the smallest X, and boxes at that value are left
            // in place.
            xMin = xList[0];
            i = 0;


            // Boxes move while this loop runs, so a box is matched by its current X, not by the
            // value it had when the list was built.
            foreach (double xValue in xList)
            {
                foreach (IBox itm in boxes)
                {
                    if (itm.X == xValue && itm.X != xMin)
                    {
                        itm.X += 10 + i;
                        i += 10;
                    }
                }
            }
        }

        /// <summary>
        /// Pulls boxes left by a tenth of their own X plus a growing step, keeping the leftmost in
        /// place. For X 100, 200 and 300: 100 is within 5 of xmin and stays; 200 becomes 200−20−5 =
        /// 175; 300 becomes 300−30−10 = 260.
        /// </summary>
        public static void DecreaseHorizontalSpacing(IBox canvasArea, IEnumerable<IBox> boxes)
        {
            if (boxes == null || !boxes.Any())
            {
                return;
            }
            var xlist = new List<double>();
            double xmin = canvasArea.X + canvasArea.Width;
            double xMax = 0;

            foreach (IBox itm in boxes)
            {
                xmin = Math.Min(xmin, itm.X);
                xMax = Math.Max(xMax, itm.X);
                xlist.Add(itm.X);
            }
            xlist.Sort();

            int i = 0;
            foreach (double xValue in xlist)
            {
                foreach (IBox itm in boxes)
                {
                    if (itm.X != xValue)
                    {
                        continue;
                    }
                    // Boxes within 5 units of the leftmost X are not reduced, but they still
                    // advance the step counter.
                    if (itm.X >= xmin + 5)
                    {
                        itm.X = itm.X - itm.X / 10 - i;
                    }
                    i += 5;
                    // Clamps any box that would cross the leftmost edge. For example, 105 with i =
                    // 5 gives 105−10.5−5 = 89.5, which is below 100, so it becomes 100+1+10/10 =
                    // 102. i is an int, so i/10 grows by 1 only every second matched box.
                    if (itm.X < xmin)
                    {
                        itm.X = xmin + 1 + i / 10;
                    }
                }
            }
        }

        /// <summary>
        /// Closes horizontal gaps by placing boxes edge to edge from the leftmost. With X 10 (W
        /// 50), 100 (W 40) and 200 (W 30), the boxes end up at 10, 60 and 100.
        /// </summary>
        public static void RemoveHorizontalSpacing(IBox canvasArea, IEnumerable<IBox> boxes)
        {
            if (boxes == null || !boxes.Any())
            {
                return;
            }
            var xValueExists = false;
            double xMin = canvasArea.X + canvasArea.Width;
            double widthadd = 0;
            var xList = new List<double>();

            foreach (IBox itm in boxes)
            {
                xList.Add(itm.X);
                if (xMin == itm.X)
                {
                    xValueExists = true;
                }
                xMin = Math.Min(xMin, itm.X);
            }

            // Tied X values are separated by nudges of 1, 2, 3… in enumeration order, so each box
            // matches its own sorted value. xMin keeps the pre-nudge minimum.
            if (xValueExists)
            {
                var offset = 0;
                foreach (IBox itm in boxes)
                {
                    offset++;
                    itm.X += offset;
                    xList.Add(itm.X);
                }
            }
            widthadd = 0;

            xList.Sort();

            foreach (double xValue in xList)
            {
                foreach (IBox itm in boxes)
                {
                    if (itm.X != xValue)
                    {
                        continue;
                    }
                    // Each box starts where the previously placed box ends: xMin holds the
                    // previous box's X and widthadd its width.
                    itm.X = xMin + widthadd;
                    widthadd = itm.Width;
                    xMin = itm.X;
                }
            }
        }

        /// <summary>
        /// Keeps the leftmost and rightmost boxes fixed and spaces the others so that every gap
        /// between neighbours is the same. The gap is the free span (xmax − xMin minus the widths
        /// of all boxes except the one at xmax) divided by count − 1.
        /// </summary>
        public static void MakeHorizontalSpacingEqual(IBox canvasArea, IEnumerable<IBox> boxes)
        {
            if (boxes == null || !boxes.Any())
            {
                return;
            }
            double xMin = canvasArea.X + canvasArea.Width;
            double xmax = 0;
            double widthadd = 0;
            double widthStartValue = 0;
            int total = 0;
            var xList = new List<double>();

            foreach (IBox itm in boxes)
            {
                total += 1;
                xMin = Math.Min(xMin, itm.X);
                xmax = Math.Max(xmax, itm.X);
                xList.Add(itm.X);
            }

            // widthStartValue takes the width of the box at xMin; if several boxes share xMin, the
            // last one enumerated wins.
            foreach (IBox itm in boxes)
            {
                if (itm.X != xmax)
                {
                    widthadd += itm.Width;
                }
                if (itm.X == xMin)
                {
                    widthStartValue = itm.Width;
                }
            }

            xList.Sort();

            // Example: boxes at X 0, 50, 60 and 200, each 20 wide, give (200−0−60)/3 = 46.67. The
            // inner boxes move to 66.67 and 133.33, leaving gaps of 46.67 throughout. With a
            // single box it is both the leftmost and rightmost, so nothing moves.
            var horizontalspace = (xmax - xMin - widthadd) / (total - 1);
            var adder = horizontalspace;

            foreach (double xValue in xList)
            {
                foreach (IBox itm in boxes)
                {
                    if (itm.X != xValue)
                    {
                        continue;
                    }
                    if (itm.X == xMin || itm.X == xmax)
                    {
                        continue;
                    }
                    // Places the box after the widths of the boxes already laid out plus the
                    // number of gaps so far; adder and widthStartValue then grow for the next box.
                    itm.X = xMin + widthStartValue + adder;
                    adder += horizontalspace;
                    widthStartValue += itm.Width;
                }
            }
        }

        /// <summary>
        /// Vertical counterpart of IncreaseHorizontalSpacing with a step of 5 + ii. For example, Y
        /// 10, 60 and 110 become 10, 65 and 120.
        /// </summary>
        public static void IncreaseVerticalSpacing(IBox canvasArea, IEnumerable<IBox> boxes)
        {
            if (boxes == null || !boxes.Any())
            {
                return;
            }
            var yValueExists = false;
            double yMin = canvasArea.Y + canvasArea.Height;
            var yList = new List<double>();

            foreach (IBox itm in boxes)
            {
                yList.Add(itm.Y);

                if (yMin == itm.Y)
                {
                    yValueExists = true;
                }
                yMin = Math.Min(yMin, itm.Y);
            }

            // Tie nudges here start at 0, so the first box enumerated keeps its Y. The list is
            // rebuilt from the nudged values only.
            if (yValueExists)
            {
                yList.Clear();
                var offset = 0;
                foreach (IBox itm in boxes)
                {
                    itm.Y += offset;
                    offset++;
                    yList.Add(itm.Y);
                }
            }
            yList.Sort();
            yMin = yList[0];

            var ii = 0;
            foreach (double yValue in yList)
            {
                foreach (IBox itm in boxes)
                {
                    if (itm.Y != yValue || itm.Y == yMin)
                    {
                        continue;
                    }
                    itm.Y += 5 + ii;
                    ii += 5;
                }
            }
        }

        /// <summary>
        /// Vertical counterpart of DecreaseHorizontalSpacing. Y values 100, 200 and 300 become 100,
        /// 175 and 260.
        /// </summary>
        public static void DecreaseVerticalSpacing(IBox canvasArea, IEnumerable<IBox> boxes)
        {
            if (boxes == null || !boxes.Any())
            {
                return;
            }
            var yValueExists = false;
            double yMin = canvasArea.Y + canvasArea.Height;
            var yList = new List<double>();

            foreach (IBox itm in boxes)
            {
                yList.Add(itm.Y);

                if (yMin == itm.Y)
                {
                    yValueExists = true;
                }
                yMin = Math.Min(yMin, itm.Y);
            }

            if (yValueExists)
            {
                yList.Clear();
                var offset = 0;
                foreach (IBox itm in boxes)
                {
                    itm.Y += offset;
                    offset++;
                    yList.Add(itm.Y);
                }
            }
            yList.Sort();

            yMin = yList[0];

            var ii = 0;
            foreach (double yValue in yList)
            {
                foreach (IBox itm in boxes)
                {
                    if (itm.Y != yValue)
                    {
                        continue;
                    }
                    if (itm.Y >= yMin + 5)
                    {
                        itm.Y = itm.Y - itm.Y / 10 - ii;
                    }
                    ii += 5;
                    // The clamp puts the box at yMin + ii/10 (integer division), without the +1
                    // used horizontally.
                    if (itm.Y < yMin)
                    {
                        itm.Y = yMin + ii / 10;
                    }
                }
            }
        }

        /// <summary>
        /// Stacks boxes top to bottom with no gaps, each at the previous box's Y plus its height.
        /// The bottom edge of the active item's ColumnData is only the starting bound for the tie
        /// check; minY is reset from the sorted list before placement.
        /// </summary>
        public static void RemoveVerticalSpacing(ISelectableAndVisible activeItem, IEnumerable<IBox> boxes)
        {
            if (boxes == null || !boxes.Any())
            {
                return;
            }
            double minY = activeItem.ColumnData.Y + activeItem.ColumnData.Height;

            var heightValueExists = false;
            double heightadd = 0;
            var yList = new List<double>();
            foreach (IBox itm in boxes)
            {
                yList.Add(itm.Y);
                if (itm.Y == minY)
                {
                    heightValueExists = true;
                }
                minY = Math.Min(minY, itm.Y);
            }

            if (heightValueExists)
            {
                yList.Clear();

                var k = 0;
                foreach (IBox itm in boxes)
                {
                    itm.Y += k;
                    k++;
                    yList.Add(itm.Y);
                }
            }

            yList.Sort();

            minY = yList[0];

            foreach (double yValue in yList)
            {
                foreach (IBox itm in boxes)
                {
                    if (itm.Y != yValue)
                    {
                        continue;
                    }
                    itm.Y = minY + heightadd;
                    heightadd = itm.Height;
                    minY = itm.Y;
                }
            }
        }

        /// <summary>
        /// Vertical counterpart of MakeHorizontalSpacingEqual: the top and bottom boxes stay fixed
        /// and each inner box gets an equal share of the free height.
        /// </summary>
        public static void MakeVerticalSpacingEqual(IBox canvasArea, IEnumerable<IBox> boxes)
        {
            if (boxes == null || !boxes.Any())
            {
                return;
            }
            double minimumY = canvasArea.Y + canvasArea.Height;
            double maximumY = 0;
            double heightAdd = 0;
            double heightStartValue = 0;
            var numberOfBoxes = 0;
            var yList = new List<double>();

            foreach (IBox itm in boxes)
            {
                numberOfBoxes++;
                minimumY = Math.Min(minimumY, itm.Y);
                maximumY = Math.Max(maximumY, itm.Y);
                yList.Add(itm.Y);
            }

            foreach (IBox itm in boxes)
            {
                if (itm.Y != maximumY)
                {
                    heightAdd += itm.Height;
                }

                if (itm.Y == minimumY)
                {
                    heightStartValue = itm.Height;
                }
            }

            yList.Sort();
            var vertical = (maximumY - minimumY - heightAdd) / (numberOfBoxes - 1);
            double adder = vertical;

            foreach (double yValue in yList)
            {
                foreach (IBox itm in boxes)
                {
                    if (itm.Y != yValue)
                    {
                        continue;
                    }

                    if (itm.Y == minimumY || itm.Y == maximumY)
                    {
                        continue;
                    }
                    itm.Y = minimumY + heightStartValue + adder;
                    adder += vertical;
                    heightStartValue += itm.Height;
                }
            }
        }

        public static void AlignToLeft(IBox canvasArea, IEnumerable<IBox> boxes)
        {
            if (boxes == null || !boxes.Any())
            {
                return;
            }
        }

        public static void AlignToRight(IBox canvasArea, IEnumerable<IBox> boxes)
        {
        }

        public static void AlignToBottom(IBox canvasArea, IEnumerable<IBox> boxes)
        {
            if (boxes == null || !boxes.Any())
            {
                return;
            }
            // Shifts the whole group so that the lowest bottom edge meets the canvas bottom,
            // keeping relative positions. With a canvas at Y 0, height 600, and a lowest bottom
            // edge of 450, every box moves down by 150.
            double difference = canvasArea.Y + canvasArea.Height -
                                boxes.OrderBy(item => (item.Y + item.Height)).Last().Y -
                                boxes.OrderBy(item => (item.Y + item.Height)).Last().Height;
            foreach (IBox itm in boxes)
            {
                itm.Y += difference;
            }
        }

        public static void AlignToTop(IBox canvasArea, IEnumerable<IBox> boxes)
        {
            if (boxes == null || !boxes.Any())
            {
                return;
            }
            // Shifts the group so that its topmost box sits at the canvas's Y.
            double difference = canvasArea.Y - boxes.OrderBy(item => item.Y).First().Y;
            foreach (IBox itm in boxes)
            {
                itm.Y += difference;
            }
        }

        public static void AlignToMiddle(IBox canvasArea, IEnumerable<IBox> boxes)
        {
            if (boxes == null || !boxes.Any())
            {
                return;
            }
            // Centres the group's bounding box vertically: canvas centre minus top minus half the
            // group's extent. For example, a canvas centre of 300 and a group spanning 100 to 250
            // gives 300−100−75 = 125, so the group spans 225 to 375.
            double difference = canvasArea.Y + canvasArea.Height / 2 - boxes.OrderBy(item => item.Y).First().Y -
                                (boxes.OrderBy(item => (item.Y + item.Height)).Last().Height +
                                 boxes.OrderBy(item => (item.Y + item.Height)).Last().Y -
                                 boxes.OrderBy(item => item.Y).First().Y) / 2;
            foreach (IBox itm in boxes)
            {
                itm.Y += difference;
            }
        }

        public static void AlignToCenter(IBox canvasArea, IEnumerable<IBox> boxes)
        {
            if (boxes == null || !boxes.Any())
            {
                return;
            }
            // Horizontal counterpart of AlignToMiddle, using the leftmost X and the largest right
            // edge.
            double diff = canvasArea.X + canvasArea.Width / 2 - boxes.OrderBy(item => item.X).First().X -
                          (boxes.OrderBy(item => (item.X + item.Width)).Last().Width +
                           boxes.OrderBy(item => (item.X + item.Width)).Last().X -
                           boxes.OrderBy(item => item.X).First().X) / 2;
            foreach (IBox itm in boxes)
            {
                itm.X += diff;
            }
        }

        /// <summary>
        /// Needs at least two boxes. Adding left − X sets each box's X to the reference's
        /// ColumnData.X.
        /// </summary>
        public static void AlignLefts(ISelectableAndVisible referenceBox, IEnumerable<IBox> boxes)
        {
            if (boxes == null || boxes.Count() <= 1)
            {
                return;
            }
            double left = referenceBox.ColumnData.X;
            foreach (IBox item in boxes)
            {
                double difference = left - item.X;
                item.X += difference;
            }
        }

        public static void AlignRights(ISelectableAndVisible referenceBox, IEnumerable<IBox> boxes)
        {
            if (boxes == null || boxes.Count() <= 1)
            {
                return;
            }
            double right = referenceBox.ColumnData.X + referenceBox.ColumnData.Width;
            foreach (IBox item in boxes)
            {
                // Moves each box so that its right edge (X + Width) equals the reference's right
                // edge.
                double difference = right - item.X - item.Width;
                item.X += difference;
            }
        }

        public static void AlignBottoms(ISelectableAndVisible referenceBox, IEnumerable<IBox> boxes)
        {
            if (boxes == null || boxes.Count() <= 1)
            {
                return;
            }
            double bottom = referenceBox.ColumnData.Y + referenceBox.ColumnData.Height;
            foreach (IBox item in boxes)
            {
                // Moves each box so that its bottom edge (Y + Height) equals the reference's
                // bottom edge.
                double difference = bottom - item.Y - item.Height;
                item.Y += difference;
            }
        }

        public static void AlignTops(ISelectableAndVisible referenceBox, IEnumerable<IBox> boxes)
        {
            if (boxes == null || boxes.Count() <= 1)
            {
                return;
            }
            double top = referenceBox.ColumnData.Y;
            foreach (IBox item in boxes)
            {
                double difference = top - item.Y;
                item.Y += difference;
            }
        }

        public static void AlignMiddles(ISelectableAndVisible referenceBox, IEnumerable<IBox> boxes)
        {
            if (boxes == null || boxes.Count() <= 1)
            {
                return;
            }
            double middle = referenceBox.ColumnData.Y + referenceBox.ColumnData.Height / 2;
            foreach (IBox item in boxes)
            {
                // Matches vertical centres. For example, a reference at Y 100, height 40 has its
                // middle at 120; a box at Y 0, height 20 moves by 110 to Y 110.
                double difference = middle - item.Y - item.Height / 2;
                item.Y += difference;
            }
        }

        public static void AlignCenters(ISelectableAndVisible referenceBox, IEnumerable<IBox> boxes)
        {
            if (boxes == null || boxes.Count() <= 1)
            {
                return;
            }
            double middle = referenceBox.ColumnData.X + referenceBox.ColumnData.Width / 2;
            foreach (IBox item in boxes)
            {
                // Matches horizontal centres in the same way as AlignMiddles.
                double difference = middle - item.X - item.Width / 2;
                item.X += difference;
            }
        }

        public static void StretchToWidth(IBox canvasArea, IBox box)
        {
            if (box == null)
            {
                return;
            }
            // Moves the box to the canvas's left edge and gives it the canvas width; Y and Height
            // are untouched.
            double difference = canvasArea.X - box.X;
            box.X += difference;
            box.Width = canvasArea.Width;
        }

        public static void StretchToHeight(IBox canvasArea, IBox box)
        {
            if (box == null)
            {
                return;
            }
            // Moves the box to the canvas's top and gives it the canvas height; X and Width are
            // untouched.
            double difference = canvasArea.Y - box.Y;
            box.Y += difference;
            box.Height = canvasArea.Height;
        }

        public static void StretchToBoth(IBox canvasArea, IBox box)
        {
            if (box == null)
            {
                return;
            }
            // Combines StretchToWidth and StretchToHeight so that the box covers the canvas
            // exactly.
            double differenceX = canvasArea.X - box.X;
            double differenceY = canvasArea.Y - box.Y;
            box.X += differenceX;
            box.Width = canvasArea.Width;
            box.Y += differenceY;
            box.Height = canvasArea.Height;
        }

        public static void SpaceObjectsHorizontal(IEnumerable<IBox> boxes, double spacing)
        {
            if (boxes == null || !boxes.Any())
            {
                return;
            }
            // The first box in enumeration order (not the leftmost) stays put and anchors the row.
            // With that box at X 10, width 50, and spacing 5, the next box goes to 65 and a
            // 30-wide box after it to 100.
            double placeX = spacing + boxes.FirstOrDefault().X + boxes.FirstOrDefault().Width;
            foreach (IBox item in boxes)
            {
                // IBox is an interface, so == compares references, and the first element is
                // skipped by identity.
                if (item == boxes.FirstOrDefault())
                {
                    continue;
                }
                item.X = placeX;
                placeX += item.Width;
                placeX += spacing;
            }
        }

        public static void SpaceObjectsVertical(IEnumerable<IBox> boxes, double spacing)
        {
            if (boxes == null || !boxes.Any())
            {
                return;
            }
            // Vertical counterpart: the first enumerated box anchors a column, and each following
            // box starts spacing below the previous box's bottom.
            double placeY = spacing + boxes.FirstOrDefault().Y + boxes.FirstOrDefault().Height;
            foreach (IBox item in boxes)
            {
                if (item == boxes.FirstOrDefault())
                {
                    continue;
                }
                item.Y = placeY;
                placeY += item.Height;
                placeY += spacing;
            }
        }
    }
}
