using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
	public class Polygon2D
	{
		private Vector2 position;
		public Vector2 Position
		{
			get { return position; }
			set { position = value; }
		}

		private float rotation;
		public float Rotation
		{
			get { return rotation; }
			set { rotation = value; }
		}
		private Vector2 scale = Vector2.One;
		public Vector2 Scale
		{
			get { return scale; }
			set { scale = value; }
		}

		List<Vector2> points = new List<Vector2>();
		public List<Vector2> Points
		{
			get{ return points; }
		}

		/// <summary>
		/// Offset keeps the untransformed points. MovePoints rebuilds Points from it each time, so
		/// transforms never pile up.
		/// </summary>
		List<Vector2> offset = new List<Vector2>();
		public List<Vector2> Offset
		{
			get { return offset; }
		}

		private Vector2 center;
		public Vector2 Center
		{
			get { return center; }
			set { center = value; }
		}


		public void AddPoint(Vector2 point)
		{
			points.Add(point);
			offset.Add(point);
		}

		public Polygon2D(params Vector2[] points)
		{
			
			for (int i = 0; i < points.Count(); i++)
			{
				AddPoint(points[i]);
			}
			// With no points the center divides by zero and comes out NaN.
			center = ComputeCenter(); 
		}

		//Creates a circle from 'fidelity' points centered at 0,0 with the given radius
		public Polygon2D(float radius, float fidelity)
		{
			//Add points to the center's offset
			float incr = MathHelper.TwoPi / fidelity;

			// A float fidelity loops ceil(fidelity) times. For example, 8 gives an incr of pi/4
			// and 8 points. The center is left at zero, which is already the circle's middle.
			for (int i = 0; i < fidelity; i++)
			{
				AddPoint(new Vector2((float)Math.Cos(i * incr) * radius, (float)Math.Sin(i * incr) * radius));
			}
		}

		//Creates a rectangle from two opposite corners
		public Polygon2D(Vector2 start, Vector2 end)
		{
			// The corners walk the edge in order so the outline never crosses itself. For example,
			// (0,0) and (2,1) give (0,0), (2,0), (2,1), (0,1) with center (1,0.5).
			AddPoint(start);
			AddPoint(new Vector2(end.X, start.Y));
			AddPoint(end);
			AddPoint(new Vector2(start.X, end.Y));
			center = ComputeCenter();
		}

		public Vector2 ComputeCenter()
		{
			int pointsCount = 0;
			Vector2 centerPoint  = Vector2.Zero;
			
			for (int i = 0; i < points.Count; i++)
			{
				centerPoint += points[i];
				pointsCount += 1;
			}

			//Divides centerpoint by total number
			return new Vector2(centerPoint.X / pointsCount, centerPoint.Y / pointsCount);
		}

		public void Update(GameTime gameTime)
		{
			MovePoints();
		}

		public void MovePoints()
		{
			
			for (int i = 0; i < points.Count; i++)
			{
				// Applied left to right: move the center to the origin, rotate (Rotation is in
				// degrees), scale, move back, then offset by Position.
				Matrix trans = Matrix.CreateTranslation(new Vector3(-center, 0)) *
				Matrix.CreateRotationZ(MathHelper.ToRadians(rotation)) *
				Matrix.CreateScale(scale.X, scale.Y, 0) *
				Matrix.CreateTranslation(new Vector3(center, 0)) *
				Matrix.CreateTranslation(new Vector3(position, 0));
				
				points[i] = Vector2.Transform(offset[i], trans);
			}
		}

		// Adds a new point for the rect so it can draw it's self. Add all points in order for the correct draw order.
		// Add back the first point to the end to finish off the rect
		public void Draw(PrimitiveBatch batch, Vector2 positionOffset, Color color)
		{
			// Only use AddVertex to draw a closed shape
			batch.Begin(PrimitiveType.LineList);

			// LineList takes vertex pairs. Each point adds an edge to the next one and the last
			// closes back to the first, so n points give 2n vertices.
			for (int i = 0; i < points.Count; i++)
			{
				batch.AddVertex(points[i] + positionOffset, color);
				if (i + 1 >= points.Count)
				{
					
					batch.AddVertex(points[0] + positionOffset, color);
				}
				else
				{
				
					batch.AddVertex(points[i + 1] + positionOffset, color);
				}
			}
			batch.End();
		}
	}
}
