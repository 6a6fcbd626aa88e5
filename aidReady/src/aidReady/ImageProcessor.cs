/*
 * Grows a region from a seed pixel in an ARGB pixel grid, painting it in place and collecting its
 * boundary pixels, then orders those points into an outline. markSingleSegment starts a
 * layer-by-layer flood in autoSegment, which fills a shared edges list. removeOddPoints sorts that
 * list by column and builds a loop from each column's smallest and largest y. findSegment then
 * threads leftover boundary points between neighbouring loop points. The used flag on the sorted
 * iPoint array is shared by both steps, so a point taken once is not offered again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;


namespace aidReady
{
    public class ImageProcessor
    {
        /// <summary>
        /// Fill for pixels accepted into the region; it is one of the forbidden colours, so a
        /// painted pixel is not accepted again.
        /// </summary>
        static Color transparentRed = Color.LightPink;

        /// <summary>
        /// Orders iPoint values by x, then by y on ties. The column order built here is what
        /// removeOddPoints and findSegment's early break depend on. Anything that is not an iPoint
        /// throws ArgumentException.
        /// </summary>
        private struct PointComparer : IComparer
        {
            public int Compare(Object o1, Object o2)
            {
                if (o1 is iPoint && o2 is iPoint)
                {
                    iPoint p1 = (iPoint)o1, p2 = (iPoint)o2;
                    int result = p1.x.CompareTo(p2.x);
                    if (result == 0)
                    {
                        return p1.y.CompareTo(p2.y);
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    throw new ArgumentException("object is not a iPoint");
                }
            }
        }

        /// <summary>
        /// Depth-first search for a chain of unused points from a to b, each step longer than 1 and
        /// shorter than 5. It returns true once a chosen point lies within 5 of b. Example:
        /// a=(10,10), b=(16,10), p=(13,10) gives |ap|=3, |pb|=3 and a sum of 6; since 3&lt;5 the
        /// search ends with segment=[p].
        /// </summary>
        private static bool findSegment(Point a, Point b, ref iPoint[] points, ref ArrayList segment)
        {
            double dist0ab = iPoint.distance(a, b);
            ArrayList indexes = new ArrayList();
            Point middle = new Point();
            double dist0middle;
            int idx;
            bool isok;
            bool stoping;
            do
            {
                dist0middle = -1;
                idx = -1;
                isok = false;
                for (int i = 0; i < points.Length; i++)
                {
                    // A candidate must be unused, lie within 4 rows of a, and start no more than 4
                    // columns left of a.
                    if (!points[i].used && (points[i].x - a.X) > -5 && (points[i].y - a.Y) < 5 && (points[i].y - a.Y) > -5)
                    {
                        // Because points is sorted by x, the first point in the band that is 5 or
                        // more columns to the right ends the scan.
                        if ((points[i].x - a.X) >= 5)
                        {
                            break;
                        }
                        double dist0point = iPoint.distance(a, points[i]);
                        // A step must be more than 1 and under 5 long, and p must be nearer to a
                        // than b is.
                        if (dist0point != 0 &&
                            dist0point > 1 &&
                            dist0point < 5 &&
                            dist0ab > dist0point)
                        {
                            double temp = iPoint.distance(b, points[i]);
                            double dist0temp = dist0point + temp;
                            if (temp != 0)
                            {
                                // Keeps the candidate with the shortest detour |ap|+|pb|; b
                                // itself, where temp is 0, is never chosen.
                                if (dist0middle == -1 || dist0temp < dist0middle)
                                {
                                    dist0middle = dist0temp;
                                    middle = new Point(points[i].x, points[i].y);
                                    idx = i;
                                    isok = temp < 5 && dist0point < 5;
                                }
                            }
                        }
                    }
                }
                if (dist0middle != -1)
                {
                    points[idx].used = true;
                    segment.Add(middle);
                    if (isok)
                    {
                        stoping = true;
                    }
                    else
                    {
                        stoping = findSegment(middle, b, ref points, ref segment);
                    }
                    // Backtrack: the dead-end point leaves segment but stays used, so the next
                    // pass of the loop tries the next best candidate and later searches skip it.
                    if (!stoping)
                    {
                        int i1 = segment.Count;
                        segment.RemoveAt(i1 - 1);
                        indexes.Add(idx);
                    }
                }
                else
                {
                    stoping = false;
                }
            } while ((dist0middle != -1) && (!stoping));
            // False means no candidate was left from a; every point this call added has been
            // removed from segment again.
            return stoping;
        }

        /// <summary>
        /// Boundary point with a used flag, set by removeOddPoints on column-start points and by
        /// findSegment on points it tries.
        /// </summary>
        private struct iPoint
        {
            public int x;
            public int y;
            public bool used;
            public iPoint(int _x, int _y)
            {
                this.x = _x;
                this.y = _y;
                this.used = false;
            }

            /// <summary>
            /// Euclidean distance; the three overloads differ only in whether each end is a Point
            /// or an iPoint.
            /// </summary>
            public static double distance(iPoint a, iPoint b)
            {
                double difX = a.x - b.x;
                double difY = a.y - b.y;
                return Math.Sqrt(difX * difX + difY * difY);
            }

            public static double distance(Point a, Point b)
            {
                double difX = (a.X - b.X);
                double difY = (a.Y - b.Y);
                return Math.Sqrt(difX * difX + difY * difY);
            }

            public static double distance(Point a, iPoint b)
            {
                double difX = (a.X - b.x);
                double difY = (a.Y - b.y);
                return Math.Sqrt(difX * difX + difY * difY);
            }
        }

        /// <summary>
        /// Returns null when edges is empty, otherwise the outline as a list of Point values.
        /// </summary>
        private static ArrayList removeOddPoints(int x, int y, ArrayList edges)
        {
            ArrayList ret = new ArrayList();
            if (edges.Count == 0)
            {
                return null;
            }
            PointComparer iComparer = new PointComparer();
            iPoint[] iPoints = new iPoint[edges.Count];
            edges.CopyTo(iPoints);
            Array.Sort(iPoints, iComparer);
            int length = iPoints.Length;
            int currentX = iPoints[0].x;
            int edgeCounter = 0;
            ret.Add(new Point(iPoints[0].x, iPoints[0].y));
            // At each column change, the previous column's last point (largest y) goes into the
            // front block at edgeCounter, and the new column's first point (smallest y) goes just
            // before the back block. With columns 1 to 3 this yields B1, B2, B3, T3, T2, T1, where
            // B is a column's largest y and T its smallest.
            for (int i = 1; i < length; i++)
            {
                if (iPoints[i].x != currentX)
                {
                    if (!iPoints[i - 1].used)
                    {
                        ret.Insert(edgeCounter, new Point(iPoints[i - 1].x, iPoints[i - 1].y));
                        ++edgeCounter;
                    }
                    ret.Insert(ret.Count - edgeCounter, new Point(iPoints[i].x, iPoints[i].y));
                    currentX = iPoints[i].x;
                    // Marking the column's first point keeps it from being added again as that
                    // column's last point when the column has one point, and hides it from
                    // findSegment.
                    iPoints[i].used = true;
                }
            }
            // No later column change adds the final column's last point, so it is added here.
            if (!iPoints[length - 1].used)
            {
                ret.Insert(edgeCounter, new Point(iPoints[length - 1].x, iPoints[length - 1].y));
            }
            // For each adjacent pair, a found chain is inserted between them. Then i jumps to the
            // chain's end, so the next pair runs from the last chain point to the old right end.
            for (int i = 0; i < ret.Count - 1; i++)
            {
                ArrayList segment = new ArrayList();
                bool found = findSegment((Point)ret[i], (Point)ret[i + 1], ref iPoints, ref segment);
                if (found)
                {
                    ret.InsertRange(i + 1, segment);
                    i += segment.Count;
                }

            }
            return ret;
        }


        /// <summary>
        /// Floods from (x,y), using the seed's low byte as the reference value, and paints picture
        /// in place. ps holds flattened x,y pairs.
        /// </summary>
        public static ArrayList markSingleSegment(int[,] picture, int x, int y, int threshold)
        {
            ArrayList ps = new ArrayList();
            int cod = picture[x, y] & 0xFF;
            ps.Add(x);
            ps.Add(y);
            ArrayList edges = new ArrayList();
            autoSegment(ref picture, ps, cod, threshold, edges);

            ArrayList ret = removeOddPoints(x,y,edges);
            return ret;
        }


        /// <summary>
        /// True when x is in [0,width) and y is in [0,height).
        /// </summary>
        private static bool isInRectangle(int x, int y, int left, int top, int width, int height)
        {
            return y >= 0 && y < height && x >= 0 && x < width;
        }

        /// <summary>
        /// Colours the flood must not take: its own fill, the boundary red and the LightGreen edge
        /// marker, compared as full ARGB values.
        /// </summary>
        private static bool isColorForbidden(int color)
        {
            int[] colors = { transparentRed.ToArgb(), Color.Red.ToArgb(), Color.LightGreen.ToArgb() };
            foreach (int c in colors)
                if (c == color)
                    return true;
            return false;
        }

        private static bool isEdge(int color)
        {
            return Color.LightGreen.ToArgb() == color;
        }

        /// <summary>
        /// Handles one layer of the flood: ps holds x,y pairs, and the neighbours accepted here
        /// form the next layer for the recursive call, so recursion depth grows with the region's
        /// extent.
        /// </summary>
        private static void autoSegment(ref int[,] picture, ArrayList ps, int color, int threshold, ArrayList edges)
        {

            int[,] directions = { { -1, 0 }, { 1, 0 }, { 0, -1 }, { 0, 1 } };
            ArrayList aux = new ArrayList();
            int height = picture.GetLength(1);
            int width = picture.GetLength(0);

            for (int i = 0; i < ps.Count; i += 2)
            {
                int numberOfAccept = 0;
                int tx = (int)ps[i];
                int ty = (int)ps[i + 1];
                for (int j = 0; j < 4; ++j)
                {

                    int nextX = tx + directions[j, 0];
                    int nextY = ty + directions[j, 1];

                    if (isInRectangle(nextX, nextY, 0, 0, width, height))
                    {
                        int current = picture[nextX, nextY];
                        // Only the low byte is compared: a reference of 100 with threshold 10
                        // accepts low bytes from 90 to 110.
                        bool isOk = Math.Abs((current & 0x000000FF) - color) <= threshold;
                        bool isForbidden = isColorForbidden(current);
                        // A LightGreen neighbour makes the current pixel a boundary point; the
                        // same pixel can be recorded more than once.
                        if (isEdge(current))
                        {
                            picture[tx, ty] = Color.Red.ToArgb();
                            edges.Add(new iPoint(tx, ty));
                        }
                        if (isOk && !isForbidden)
                        {
                            picture[nextX, nextY] = transparentRed.ToArgb();
                            aux.Add(nextX);
                            aux.Add(nextY);
                            numberOfAccept++;
                        }
                        else if (isForbidden)
                        {
                            numberOfAccept++;
                        }

                    }
                }
                // Fewer than four accepted neighbours means the pixel touches the image border or
                // a pixel outside the threshold, so it is painted Red and recorded.
                if (numberOfAccept < 4)
                {
                    picture[tx, ty] = Color.Red.ToArgb();
                    edges.Add(new iPoint(tx, ty));
                }

            }
            if (aux.Count != 0)
            {
                autoSegment(ref picture, aux, color, threshold, edges);
            }
        }


    }
}
