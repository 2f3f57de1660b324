using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace XNALibrary
{
    /// <summary>
    /// A static class which holds methods to check for different
    /// collision types
    /// </summary>
    public static class Collision
    {
        //Temp variables
        static Matrix spriteAMatrix;
        static Matrix spriteBMatrix;
        static Matrix transformAtoB;

        /// <summary>
        /// Check for per pixel collision between two sprites
        /// </summary>
        /// <param name="spriteA">
        /// The first sprite to check for collision
        /// </param>
        /// <param name="spriteB">
        /// The second sprite to check for collision
        /// </param>
        public static bool PerPixelCollision(Sprite spriteA, Sprite spriteB)
        {
            //If the bounding rectangles intersect
            if (spriteA.SpriteRect.Intersects(spriteB.SpriteRect))
            {
                //Get the colour data for the overlapping pixels
                Color[] dataA = new Color[spriteA.texture.Width * spriteA.texture.Height];
                // GetData copies the whole texture on every call, not just the frame, so the cost
                // grows with texture size.
                spriteA.texture.GetData(dataA);
                Color[] dataB = new Color[spriteB.texture.Width * spriteB.texture.Height];
                spriteB.texture.GetData(dataB);

                //Check the sprite effects of the sprite and then apply the
                //correpsonding transformation
                if (spriteA.Effect == SpriteEffects.None)
                {
                    // Uses the same order as SpriteBatch: shift by origin, scale, rotate, then
                    // move to position. Flips negate the scale, which mirrors about the origin.
                    spriteAMatrix = Matrix.CreateTranslation(new Vector3(-spriteA.Origin, 0.0f))
                        * Matrix.CreateScale(spriteA.Scale.X, spriteA.Scale.Y, 1)
                        * Matrix.CreateRotationZ(spriteA.Rotation)
                        * Matrix.CreateTranslation(new Vector3(spriteA.Position, 0.0f));

                }
                if (spriteA.Effect == SpriteEffects.FlipHorizontally)
                {
                    spriteAMatrix = Matrix.CreateTranslation(new Vector3(-spriteA.Origin, 0.0f))
                        * Matrix.CreateScale(spriteA.Scale.X * -1, spriteA.Scale.Y, 1)
                        * Matrix.CreateRotationZ(spriteA.Rotation)
                        * Matrix.CreateTranslation(new Vector3(spriteA.Position, 0.0f));
                }
                if (spriteA.Effect == SpriteEffects.FlipVertically)
                {
                    spriteAMatrix = Matrix.CreateTranslation(new Vector3(-spriteA.Origin, 0.0f))
                        * Matrix.CreateScale(spriteA.Scale.X, spriteA.Scale.Y * -1, 1)
                        * Matrix.CreateRotationZ(spriteA.Rotation)
                        * Matrix.CreateTranslation(new Vector3(spriteA.Position, 0.0f));
                }
                if (spriteA.Effect == (SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically))
                {
                    spriteAMatrix = Matrix.CreateTranslation(new Vector3(-spriteA.Origin, 0.0f))
                        * Matrix.CreateScale(spriteA.Scale.X * -1, spriteA.Scale.Y * -1, 1)
                        * Matrix.CreateRotationZ(spriteA.Rotation)
                        * Matrix.CreateTranslation(new Vector3(spriteA.Position, 0.0f));
                }

                if (spriteB.Effect == SpriteEffects.None)
                {
                    spriteBMatrix = Matrix.CreateTranslation(new Vector3(-spriteB.Origin, 0.0f))
                        * Matrix.CreateScale(spriteB.Scale.X, spriteB.Scale.Y, 1)
                        * Matrix.CreateRotationZ(spriteB.Rotation)
                        * Matrix.CreateTranslation(new Vector3(spriteB.Position, 0.0f));
                }
                if (spriteB.Effect == SpriteEffects.FlipHorizontally)
                {
                    spriteBMatrix = Matrix.CreateTranslation(new Vector3(-spriteB.Origin, 0.0f))
                        * Matrix.CreateScale(spriteB.Scale.X * -1, spriteB.Scale.Y, 1)
                        * Matrix.CreateRotationZ(spriteB.Rotation)
                        * Matrix.CreateTranslation(new Vector3(spriteB.Position, 0.0f));
                }
                if (spriteB.Effect == SpriteEffects.FlipVertically)
                {
                    spriteBMatrix = Matrix.CreateTranslation(new Vector3(-spriteB.Origin, 0.0f))
                        * Matrix.CreateScale(spriteB.Scale.X, spriteB.Scale.Y * -1, 1)
                        * Matrix.CreateRotationZ(spriteB.Rotation)
                        * Matrix.CreateTranslation(new Vector3(spriteB.Position, 0.0f));
                }
                if (spriteB.Effect == (SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically))
                {
                    spriteBMatrix = Matrix.CreateTranslation(new Vector3(-spriteB.Origin, 0.0f))
                        * Matrix.CreateScale(spriteB.Scale.X * -1, spriteB.Scale.Y * -1, 1)
                        * Matrix.CreateRotationZ(spriteB.Rotation)
                        * Matrix.CreateTranslation(new Vector3(spriteB.Position, 0.0f));
                }
                // Maps a point in A's frame space into B's frame space, going through world space
                // and back out with B's inverse. With row vectors the left matrix applies first.
                transformAtoB = spriteAMatrix * Matrix.Invert(spriteBMatrix);

                // Visits every pixel of A's frame, so a 32×32 frame costs 1024 transforms even
                // when the overlap is small.
                for (int y = 0; y < spriteA.FrameRect.Height; y++)
                {
                    for (int x = 0; x < spriteA.FrameRect.Width; x++)
                    {
                        Vector2 transformedPoint = Vector2.Transform(new Vector2(x, y), transformAtoB);
                        // Rounds to the nearest texel in B.
                        int intTransformedPointX = (int)Math.Round(transformedPoint.X);
                        int intTransformedPointY = (int)Math.Round(transformedPoint.Y);
                        // Points that land outside B's frame cannot collide.
                        if (0 <= intTransformedPointX && intTransformedPointX < spriteB.FrameRect.Width
                            && 0 <= intTransformedPointY && intTransformedPointY < spriteB.FrameRect.Height)
                        {
                            // Frame coordinates are offset into the full texture. With Left 64,
                            // Top 32 and width 256, pixel (3, 2) gives 67 + 34 × 256 = 8771.
                            Color colourA = dataA[spriteA.FrameRect.Left + x + (spriteA.FrameRect.Top + y) * spriteA.texture.Width];
                            Color colourB = dataB[spriteB.FrameRect.Left + intTransformedPointX + (spriteB.FrameRect.Top + intTransformedPointY) * spriteB.texture.Width];
                            // Any nonzero alpha counts as solid, and the first overlap returns at
                            // once.
                            if (colourA.A > 0 && colourB.A > 0)
                            {
                                return true;
                            }
                        }                                               
                    }
                }
            }
            // Also reached when the bounding rectangles do not meet.
            return false;
        }

        /// <summary>
        /// Check if the edges of one convex polygon is colliding with 
        /// another convex polygon
        /// </summary>
        /// <param name="polyA">
        /// The first polygon to check for collision
        /// </param>
        /// <param name="polyB">
        /// The second polygon to check for collision
        /// </param>
        public static bool PolygonCollision(Polygon2D polyA, Polygon2D polyB)
        {
            //Loop through every point in polyA
            for (int i = 0; i < polyA.Points.Count; i++)
            {
                //Loop through every point in polyB
                for (int j = 0; j < polyB.Points.Count; j++)
                {
                    //Get the current position of the points
                    //so we have the edges of the polygon
                    Vector2 polyBP1 = polyB.Points[j];
                    // Every edge of B is tested against every edge of A, so polygons with 4 and 5
                    // points need 20 tests. Only crossing edges count, so a polygon lying wholly
                    // inside the other gives false.
                    Vector2 polyBP2;
                    Vector2 polyAP1 = polyA.Points[i];
                    Vector2 polyAP2;

                    //If j + 1 is greater than the total number
                    //of points, then make polyBP2 the start of 
                    //the polygon otherwise set the next point
                    if (j + 1 >= polyB.Points.Count)
                    {
                        // Wraps to point 0 so that the last edge closes the polygon.
                        polyBP2 = polyB.Points[0];
                    }
                    else
                    {
                        polyBP2 = polyB.Points[j + 1];
                    }

                    //If i + 1 is greater than the total number
                    //of points, then make polyAP2 the start of 
                    //the polygon otherwise set the next point
                    if (i + 1 >= polyA.Points.Count)
                    {
                        polyAP2 = polyA.Points[0];
                    }
                    else
                    {
                        polyAP2 = polyA.Points[i + 1];
                    }

                    //Check for collision
                    if (LineCross(polyBP1.X, polyBP1.Y, polyBP2.X, polyBP2.Y,
                        polyAP1.X, polyAP1.Y, polyAP2.X, polyAP2.Y))
                    {
                        //Return true if colliding
                        return true;
                    }
                }
            }
            //Return false if not colliding
            return false;
        }

        /// <summary>
        /// Check if the edges of one convex polygon will colliding with 
        /// another convex polygon when the polygon is moved
        /// by the value of velocity
        /// </summary>
        /// <param name="stationaryPoly">
        /// The polygon that will NOT be moved
        /// </param>
        /// <param name="movingPoly">
        /// The polygon that will be moved by the velocity
        /// </param>
        /// <param name="velocity">
        /// The velocity that the movingPoly will be moved by
        /// </param>
        public static bool PolygonFutureCollison(Polygon2D stationaryPoly, Polygon2D movingPoly, Vector2 velocity)
        {
            //Create temp polygons
            Polygon2D moved = new Polygon2D(movingPoly.Points.ToArray());
            // Built from copies of the point lists, so moving these does not move the caller's
            // polygons.
            Polygon2D stationary = new Polygon2D(stationaryPoly.Points.ToArray());

            //Move the polygon by the velocity and update the
            //points of the polygon
            moved.Position += velocity;
            moved.MovePoints();

            //Check for collison
            if (PolygonCollision(stationary, moved))
                return true;
            return false;
        }

        /// <summary>
        /// Check if the edges of one convex polygon will colliding with 
        /// another convex polygon when the polygon is moved
        /// by the value of velocity
        /// </summary>
        /// <param name="movingPoly">
        /// The first polygon that will be moved
        /// </param>
        /// <param name="movingPoly2">
        /// The second polygon that will be moved
        /// </param>
        /// <param name="velocity">
        /// The velocity that the movingPoly will be moved by
        /// </param>
        /// <param name="velocity2">
        /// The velocity that the movingPoly2 will be moved by
        /// </param>
        public static bool PolygonFutureCollison(Polygon2D movingPoly, Polygon2D movingPoly2,
            Vector2 velocity, Vector2 velocity2)
        {
            //Create temp polygons
            Polygon2D moved1 = new Polygon2D(movingPoly.Points.ToArray());
            Polygon2D moved2 = new Polygon2D(movingPoly2.Points.ToArray());

            //Move the polygon by the velocity and update the
            //points of the polygon
            moved1.Position += velocity;
            moved1.MovePoints();
            moved2.Position += velocity2;
            moved2.MovePoints();

            //Check for collison
            if (PolygonCollision(moved2, moved1))
                return true;
            return false;
        }

        /// <summary>
        /// Move the one convex polygon towards another
        /// convex polygon from the velocity, get the distance
        /// the polygon will moved into the polygon
        /// </summary>
        /// <param name="stationaryPoly">
        /// The polygon that will be moved towards
        /// </param>
        /// <param name="movingPoly">
        /// The polygon that will be moved
        /// </param>
        /// <param name="velocity">
        /// The speed and direction that the movingPoly
        /// will be moved
        /// </param>
        /// <param name="collisionPadding">
        /// The distance apart from the two polygons
        /// </param>
        public static Vector2 PolygonGoToCollision(Polygon2D stationaryPoly, Polygon2D movingPoly,
            Vector2 velocity, float collisionPadding)
        {
            Polygon2D moved = new Polygon2D(movingPoly.Points.ToArray());
            Polygon2D stationary = new Polygon2D(stationaryPoly.Points.ToArray());

            // Velocity is split into 100 steps and 1000 steps are tried, so contact is searched up
            // to 10 × velocity. For velocity (50, 0) the step is 0.5 and the search reaches 500.
            Vector2 movement = velocity / 100f;

            for (int i = 0; i < 1000; i++)
            {
                // Position is set, not added, so step 0 tests the start position.
                moved.Position = movement * i;
                moved.MovePoints();

                if (PolygonCollision(stationary, moved))
                {
                    Vector2 theVelocity = velocity;
                    // Normalizing a zero vector would give NaN.
                    if (theVelocity != Vector2.Zero)
                        theVelocity.Normalize();
                    // Returns the offset one step before contact, pulled back by the padding along
                    // the velocity direction. Velocity (50, 0), contact at step 7 and padding 2
                    // give (3 - 2, 0) = (1, 0). Contact at step 0 gives a step backwards.
                    return movement * (i - 1) - theVelocity * collisionPadding;
                }
            }
            // No contact was found within 10 × velocity.
            return Vector2.Zero;
        }

        /// <summary>
        /// Move the one convex polygon towards another
        /// convex polygon from the velocity, get the distance
        /// the polygon will moved into the polygon
        /// </summary>
        /// <param name="movingPoly">
        /// The first polygon that will be moved
        /// </param>
        /// <param name="movingPoly2">
        /// The second polygon that will be moved
        /// </param>
        /// <param name="velocity">
        /// The speed and direction that the movingPoly
        /// will be moved
        /// </param>
        /// <param name="velocity2">
        /// The speed and direction that the movingPoly2
        /// will be moved
        /// </param>
        /// <param name="collisionPadding">
        /// The distance apart from the two polygons
        /// </param>
        public static Vector2 PolygonGoToCollision(Polygon2D movingPoly,
            Polygon2D movingPoly2, Vector2 velocity, Vector2 velocity2, float collisionPadding)
        {
            Polygon2D moved1 = new Polygon2D(movingPoly.Points.ToArray());
            Polygon2D moved2 = new Polygon2D(movingPoly2.Points.ToArray());

            Vector2 movement = velocity / 100f;
            Vector2 movement2 = velocity2 / 100f;

            for (int i = 0; i < 1000; i++)
            {
                moved1.Position = movement * i;
                moved1.MovePoints();
                moved2.Position = movement2 * i;
                moved2.MovePoints();

                if (PolygonCollision(moved2, moved1))
                {
                    Vector2 theVelocity = velocity;
                    if (theVelocity != Vector2.Zero)
                        theVelocity.Normalize();
                    // Only movingPoly's steps and direction form the result, so movingPoly2's
                    // travel is not included.
                    return movement * (i - 1) - theVelocity * collisionPadding;
                }
            }
            return Vector2.Zero;
        }

        /// <summary>
        /// Checks for collision between two lines
        /// </summary>
        /// <param name="x1">
        /// The first X value of line one
        /// </param>
        /// <param name="y1">
        /// The first Y value of line one
        /// </param>
        /// <param name="x2">
        /// The second X value of line one
        /// </param>
        /// <param name="y2">
        /// The second Y value of line one
        /// </param>
        /// <param name="x3">
        /// The first X value of line two
        /// </param>
        /// <param name="y3">
        /// The first Y value of line two
        /// </param>
        /// <param name="x4">
        /// The second X value of line two
        /// </param>
        /// <param name="y4">
        /// The second Y value of line two
        /// </param>
        public static bool LineCross(float x1, float y1, float x2, float y2,
            float x3, float y3, float x4, float y4)
        {
            float m1;
            float m2;

            // Vertical and horizontal segments are tilted by 1 unit at each end so slopes stay
            // finite. The two lines tilt opposite ways, so two vertical or two horizontal lines do
            // not end up parallel. (5, 0)-(5, 10) becomes (6, 0)-(4, 10), with slope -5.
            if (x1 == x2)
            {
                x1 += 1;
                x2 -= 1;
            }
            if (x3 == x4)
            {
                x3 -= 1;
                x4 += 1;
            }

            if (y1 == y2)
            {
                y1 -= 1;
                y2 += 1;
            }
            if (y3 == y4)
            {
                y3 += 1;
                y4 -= 1;
            }

            if (x2 > x1)
            {
                m1 = (y2 - y1) / (x2 - x1);
            }
            else
            {
                m1 = (y1 - y2) / (x1 - x2);
            }

            if (x4 > x3)
            {
                m2 = (y4 - y3) / (x4 - x3);
            }
            else
            {
                m2 = (y3 - y4) / (x3 - x4);
            }

            // These are the y-intercepts b of y = m·x + b.
            float y_int1 = y1 - m1 * x1;
            float y_int2 = y3 - m2 * x3;

            //find the intersection coordinates
            float ix = (y_int2 - y_int1) / (m1 - m2);
            // Parallel lines make m1 - m2 zero, so ix is infinite or NaN and the bound tests below
            // fail. Parallel or overlapping segments never count as crossing.
            float iy = m1 * ix + y_int1;

            //find the most extreme points (end points)
            float endx1 = Math.Max(x1, x2);
            // The bounds are strict, so an intersection exactly at an endpoint, or two edges
            // sharing a vertex, is not a crossing.
            float begx1 = Math.Min(x1, x2);
            float endx2 = Math.Max(x3, x4);
            float begx2 = Math.Min(x3, x4);

            //check if the intersection is within these end points
            if (ix < endx1 && ix > begx1 && ix < endx2 && ix > begx2)
            {
                //same check with y positions
                endx1 = Math.Max(y1, y2);
                // The x bound variables are reused for y.
                begx1 = Math.Min(y1, y2);
                endx2 = Math.Max(y3, y4);
                begx2 = Math.Min(y3, y4);
                if (iy < endx1 && iy > begx1 && iy < endx2 && iy > begx2)
                {
                    //If we've passed both tests then return true
                    return true;
                }
            }

            //Failure
            return false;
        }

        /// <summary>
        /// Check if a point is on the inside of a convex polygon
        /// </summary>
        /// <param name="point">
        /// The position to find if it's inside the polygon
        /// </param>
        /// <param name="poly">
        /// The convex polygon to check to see if the point is
        /// inside
        /// </param>
        public static bool PointInPolygon(Vector2 point, Polygon2D poly)
        {
            Point jp;
            Point kp;

            bool collide = false;

            // Fewer than 3 points enclose no area.
            if (poly.Points.Count < 3)
            {
                return collide;
            }

            // Vertices are truncated to int, so 2.9 becomes 2, while the point stays float.
            // Starting from the last vertex makes the closing edge the first one tested.
            Point oldPoint = new Point((int)poly.Points[poly.Points.Count - 1].X, (int)poly.Points[poly.Points.Count - 1].Y);

            for (int i = 0; i < poly.Points.Count; i++)
            {
                Point newPoint = new Point((int)poly.Points[i].X, (int)poly.Points[i].Y);

                // Orders the edge by X so the side test below has a fixed sign.
                if (newPoint.X > oldPoint.X)
                {
                    jp = oldPoint;
                    kp = newPoint;
                }
                else
                {
                    jp = newPoint;
                    kp = oldPoint;
                }
                // Counts the edges crossed by a ray from the point toward +Y, and an odd count
                // means inside. The half-open X test counts a shared vertex once and skips
                // vertical edges.
                if ((newPoint.X < point.X) == (point.X <= oldPoint.X)
                    && (point.Y - jp.Y) * (kp.X - jp.X) < (kp.Y - jp.Y) * (point.X - jp.X))
                {
                    collide = !collide;
                }

                oldPoint = newPoint;
            }
            return collide;
        }
    }   
}
