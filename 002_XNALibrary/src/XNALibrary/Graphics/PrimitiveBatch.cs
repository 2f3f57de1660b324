using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
	/// <summary>
	/// Draws lines and triangles in screen pixels: Begin with the kind of primitive, add its vertices, End.
	/// </summary>
	public class PrimitiveBatch
	{
		private GraphicsDevice device;
		private BasicEffect effect;
		private PrimitiveType primitiveType;
		private List<VertexPositionColor> vertices = new List<VertexPositionColor>();

		public PrimitiveBatch(GraphicsDevice graphicsDevice)
		{
			device = graphicsDevice;
			effect = new BasicEffect(device);
			effect.VertexColorEnabled = true;
		}

		public void Begin(PrimitiveType type)
		{
			primitiveType = type;
			vertices.Clear();
		}

		public void AddVertex(Vector2 position, Color color)
		{
			vertices.Add(new VertexPositionColor(new Vector3(position, 0), color));
		}

		/// <summary>
		/// Draws the vertices added since Begin
		/// </summary>
		public void End()
		{
			int perPrimitive = primitiveType == PrimitiveType.LineList ? 2 : 3;
			int count = vertices.Count / perPrimitive;
			if (count == 0)
				return;

			Viewport viewport = device.Viewport;
			effect.Projection = Matrix.CreateOrthographicOffCenter(0, viewport.Width, viewport.Height, 0, 0, 1);
			effect.CurrentTechnique.Passes[0].Apply();
			device.DrawUserPrimitives(primitiveType, vertices.ToArray(), 0, count);
		}
	}
}
