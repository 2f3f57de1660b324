using System;
using Microsoft.Xna.Framework;

namespace XNALibrary
{
	public static class Movement
	{
		/// <summary>
		/// Shared by all callers, and overwritten by each call to MoveTarget or IsAtTarget.
		/// </summary>
		public static float dir;

		public static float FaceTarget(Vector2 objectPos, Vector2 targetPos)
		{
			// The angle points from the target toward the object. MoveDirection negates speed to
			// head the other way. For example, object (0,0) and target (10,0) give pi, and the
			// step is +speed in X.
			float xDif = objectPos.X - targetPos.X;
			float yDif = objectPos.Y - targetPos.Y;
			
			return (float)Math.Atan2(yDif, xDif);
		}

		public static Vector2 DirToVector(float dir)
		{
			return new Vector2((float)Math.Cos(dir), (float)Math.Sin(dir));
		}
		// Turns the gameObject pos to face the target at a specific speed
		public static float TurnToTarget(Vector2 objectPos, Vector2 targetPos, float objectRot, float turnSpeed)
		{
			float xDif = objectPos.X - targetPos.X;
			float yDif = objectPos.Y - targetPos.Y;

			float dirToTarget = (float)Math.Atan2(yDif, xDif);
			
			// Wrapping makes the turn go the short way round. The clamp then limits each call to
			// turnSpeed radians.
			float aimChange = WrapAngle(dirToTarget - objectRot);

			aimChange = MathHelper.Clamp(aimChange, -turnSpeed, turnSpeed);
			return objectRot + aimChange;
		}

		// Wraps an angle between -pi and pi
		static float WrapAngle(float radians)
		{
			// Loops, so the result lands in [-pi, pi], and far-off inputs take many passes.
			while (radians < -MathHelper.Pi)
			{
				radians += MathHelper.TwoPi;
			}
			while (radians > MathHelper.Pi)
			{
				radians -= MathHelper.TwoPi;
			}
			return radians;
		}

		//Direction is in radians, speed is a float
		public static Vector2 MoveDirection(float direction, float speed)
		{
			return new Vector2((float)Math.Cos(direction) * -speed, (float)Math.Sin(direction) * -speed);
		}

		//Adds movement speed to the current position towards a target
		public static Vector2 MoveTarget(Vector2 pos, Vector2 target, float speed)
		{
			dir = FaceTarget(pos, target);
			Vector2 velocity = MoveDirection(dir, speed);

			
			pos += velocity;
			return pos;
		}

		public static bool IsAtTarget(Vector2 pos, Vector2 target, float speed)
		{
			dir = FaceTarget(pos, target);
			Vector2 velocity = MoveDirection(dir, speed);

			// The velocity length is |speed|, so this is true once the target is within one step.
			if ((pos - target).Length() > velocity.Length())
				return false;
			return true;
		}
	}
}
